/*
 * Lets C# foreach walk a Java Iterable by handing out an IKVM enumerator over it; items come out
 * as untyped objects.
 */
using System.Collections;
using java.io;
using java.util;
using org.apache.pdfbox.cos;
using org.apache.pdfbox.pdmodel;
using org.apache.pdfbox.pdmodel.interactive.documentnavigation.outline;
using org.apache.pdfbox.text;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Documents.PDF
{
    class IterableWrapper : IEnumerable
    {
        readonly java.lang.Iterable i;

        public IterableWrapper(java.lang.Iterable _i)
        {
            this.i = _i;
        }

        public IEnumerator GetEnumerator()
        {
            return new ikvm.lang.IterableEnumerator(i);
        }
    }
}
