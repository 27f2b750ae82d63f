/*
 * Collects the embedded images of pictures inside a PowerPoint shape tree. It resolves each
 * picture's blip relationship id against the slide part to open the image stream. Enumeration is
 * lazy, so streams are opened only as the caller iterates.
 */
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    /// <summary>
    /// 画像を取得するクラスです。
    /// </summary>
    internal class ImageGetter
    {
        private ShapeTree shape;
        private SlidePart sp;

        public ImageGetter(ShapeTree _s ,SlidePart _sp)
        {
            this.shape = _s;
            this.sp = _sp;
        }

        public IEnumerable<Stream> GetImages()
        {
            return GetPP();
        }

        /// <summary>
        /// Returns null instead of throwing when the id does not resolve or points to a part that
        /// is not an image. GetPP filters these out.
        /// </summary>
        private Stream GetImage (string s )
        {
            try { 
                var p = sp.GetPartById(s);

                if(p is ImagePart)
                {
                    return p.GetStream();
                }
                else
                {
                    return null;
                }
            }catch(System.Exception)
            {
                return null;
            }
        }

        private IEnumerable<Stream> GetPP()
        {
            var pics = shape.Descendants<Picture>();
            foreach (var p in pics) {
                // The null-conditional chain skips pictures that lack a blip fill, a blip or an
                // embed id.
                var s = p.BlipFill?.Blip?.Embed?.Value;
                if (!string.IsNullOrWhiteSpace(s))
                {
                    var st = GetImage(s);
                    if (st != null) {
                        yield return st;
                    }
                }
            }
        }
        

    }
}
