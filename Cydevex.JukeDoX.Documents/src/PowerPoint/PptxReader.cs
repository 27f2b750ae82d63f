/*
 * Lists a presentation's slides in the order of its slide id list and wraps each one as a chapter
 * along with its zero-based position. Slide parts are resolved once, in the constructor, and
 * GetChapters builds new Slide objects each time it is enumerated.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    class PptxReader
    {
        readonly private PresentationDocument doc;

        readonly List<SlidePart> SlideParts;

        private string path;
        private ReaderSetting setting;


        public PptxReader(PresentationDocument _doc, string _path, ReaderSetting setting)
        {
            this.doc = _doc;
            this.path = _path;
            this.setting = setting;

            this.SlideParts = this.InitSlideList().ToList();
            
        }

        public IEnumerable<Slide> GetChapters()
        {
            var sps = this.SlideParts.Select((sp, i) => new { sp, i });

            foreach (var item in sps)
            {
                var s = new Slide(item.sp, item.i);

                yield return s;
            }
        }

        IEnumerable<SlidePart> InitSlideList()
        {
            // A missing link anywhere from document to slide id list yields no slides instead of
            // an error.
            var listOfSlideId = this.doc?.PresentationPart?.Presentation?.SlideIdList?.Elements<SlideId>();

            if (listOfSlideId == null)
            {
                return Enumerable.Empty<SlidePart>();
            }

            var relationIds = listOfSlideId.Select(i => i.RelationshipId);
            // Each slide id points to its part through a relationship id; parts that are not slide
            // parts are dropped by OfType.
            var parts = relationIds.Select(r => this.doc.PresentationPart.GetPartById(r));

            var ps = parts.OfType<SlidePart>();

            return ps;
        }
    }
}
