/*
 * Finds the image parts that a Word paragraph's pictures point to and wraps each one in an
 * OxmlImageProvider. ImageProviders is a lazy iterator, so the null check and every lookup run
 * only as the caller enumerates. It walks DrawingML pictures first and reads the relationship id
 * from each blip's embed attribute. It then walks legacy VML pictures and reads the id from each
 * nested imagedata element, so providers come grouped by kind, not in document order. Each id is
 * resolved against the main document part reached through the paragraph's enclosing Document.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Vml;
using DocumentFormat.OpenXml.Wordprocessing;
using Cydevex.JukeDoX.Documents.Word;
using System;
using System.Collections.Generic;
using DM = DocumentFormat.OpenXml.Packaging;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DP = DocumentFormat.OpenXml.Drawing.Pictures;
using M = DocumentFormat.OpenXml.Math;

namespace Cydevex.JukeDoX.Documents.Word
{
    static class ImageGetter
    {

        public static IEnumerable<IImageProvider> ImageProviders(Paragraph p)
        {
            // ブランクの場合は終了
            if (p == null)
            {
                yield break;
            }

            var mdp = p.GetMainDocumentPart();

            // 図形を取得
            var pictures = p.Descendants<DP.Picture>();
            foreach (var target in pictures)
            {

                var rId = target.BlipFill?.Blip?.Embed?.Value;
                if (!string.IsNullOrWhiteSpace(rId))
                {
                    // Relationships to parts that are not images are skipped, and two pictures
                    // with the same id yield two providers over one part.
                    var imagePart = mdp.GetPartById(rId) as DM.ImagePart;
                    if (imagePart != null)
                    {
                        yield return new OpenXML.OxmlImageProvider(imagePart);
                    }

                }


            }


            // wordprocessingのPictureを取得
            var pictures2 = p.Descendants<Picture>();
            foreach (var target in pictures2)
            {
                // 図形はvmlのImageDataで取得できるため
                // 図形はdescendantで取得する
                var image_datas = target.Descendants<ImageData>();
                foreach (var image_data in image_datas)
                {


                    var r_Id = image_data.RelationshipId;
                    if (!string.IsNullOrWhiteSpace(r_Id))
                    {
                        var imagePart = mdp.GetPartById(r_Id) as DM.ImagePart;
                        if (imagePart != null)
                        {
                            yield return new OpenXML.OxmlImageProvider(imagePart);
                        }
                    }

                }
            }




            yield break;
        }


    }
}
