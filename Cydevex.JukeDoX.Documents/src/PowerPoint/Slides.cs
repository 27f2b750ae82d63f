/*
 * Turns a slide into a text block whose body is the text of its speaker-notes shapes and whose
 * images are the pictures on the slide itself. Slides gathers these blocks into the chapter list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Cydevex.JukeDoX.Documents.OpenXML;

namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    class Slide : ITextBlock
    {

        private readonly int index;
        private readonly SlidePart sp;

        public Slide(SlidePart _sp, int _index)
        {
            this.sp = _sp;
            this.index = _index;

            var i = index + 1;

            // Names count from one: index 0 gives スライド1.
            Name = "スライド" + i.ToString();

            this.Heading = new DocumentText("");

            var noteShapes = this.sp.NotesSlidePart?.NotesSlide?.CommonSlideData?.ShapeTree;
            var slideShapes = this.sp.Slide.CommonSlideData.ShapeTree;

            // Only notes shapes with a text body count. A slide without notes gives an empty
            // sequence, and text on the slide body is not read.
            var txts = from item in (noteShapes?.Elements<Shape>() ?? Enumerable.Empty<Shape>())
                       let txtBody = item.TextBody
                       where txtBody != null
                       select txtBody.InnerText;

            var textUtil = new TextUtil();

            var sentence = textUtil.Join(txts);

            // ToList resolves all image parts now, during construction.
            Texts = new DocumentText(sentence, ImageProviders(slideShapes).ToList());
        }

        public string Name { get; }
        public ChapterType Type => ChapterType.TextBlock;
        public DocumentText Heading { get; }
        public int Level => 0;

        public DocumentText Texts { get; }

        private static IEnumerable<IImageProvider> ImageProviders(ShapeTree shapeTree)
        {

            // Climbs to the outermost Slide element to reach its part; a tree that is not inside a
            // slide yields no images.
            var slide = shapeTree.Ancestors<global::DocumentFormat.OpenXml.Presentation.Slide>().LastOrDefault();
            if (slide == null) yield break;

            SlidePart slidePart = slide.SlidePart;
            // Descendants also finds pictures nested inside group shapes.
            var pictures = shapeTree.Descendants<global::DocumentFormat.OpenXml.Presentation.Picture>();

            foreach (var pic in pictures)
            {
                var imageRelationshipId = pic.BlipFill?.Blip?.Embed?.Value;
                // Pictures with no embed id, or whose id does not resolve to an image part, are
                // skipped.
                if (!string.IsNullOrWhiteSpace(imageRelationshipId))
                {
                    var imagePart = slidePart.GetPartById(imageRelationshipId) as ImagePart;

                    if (imagePart != null)
                    {
                        yield return new OxmlImageProvider(imagePart);
                    }
                }
            }
        }
    }

    class Slides : Collection<IChapter>, IChapters
    {
        /// <summary>
        /// Copies the slides into a list once, at construction.
        /// </summary>
        public Slides(IEnumerable<Slide> e) : base(e.ToList<IChapter>())
        {
        }
    }
}
