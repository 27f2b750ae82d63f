/*
 * Extracts PDF text with PDFBox's text stripper and, when line breaks make up much of the result,
 * removes every CRLF pair.
 */
using java.io;
using java.util;
using org.apache.pdfbox.cos;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using org.apache.pdfbox.text;
using Serilog;
using Serilog.Events;
using System;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Documents.PDF
{
    class DerivPDFTextStripper : PDFTextStripper
    {
        public override string getText(PDDocument doc)
        {
            var s = base.getText(doc);

            try
            {
                var s2 = s.Replace("\r\n", "");
                // Joins only when the original is more than 1.7 times the joined length. For
                // example, 180 chars losing 40 pairs leaves 100, and since 1800 > 1700 the text is
                // joined.
                if (s.Length * 10 > s2.Length * 17)
                {
                    return s2;
                }
            }
            catch(Exception e)
            {
                // On any error the unaltered text is returned.
                Log.Logger.Here().Error(e, "");
            }

            return s;
        }

    }
}
