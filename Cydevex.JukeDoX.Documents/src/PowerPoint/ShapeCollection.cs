/*
 * Represents a slide's shapes at one level. Text comes from the note shape tree and images from
 * the slide shape tree. The text is built once at construction by joining each note shape's text
 * body with TextUtil.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Packaging;


namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    /// <summary>
    /// 同レベルのシェイプをまとめたもの
    /// </summary>
    internal class ShapeCollection : IText
    {
        ShapeTree noteshapeTree;
        ShapeTree shapeTree;
        public ShapeCollection(ShapeTree noteshapeTree, ShapeTree shapeTree)
        {
            this.noteshapeTree = noteshapeTree;
            this.shapeTree = shapeTree;
            // Shapes without a text body are dropped before joining, so they add no empty entries.
            var lst = noteshapeTree.Elements<Shape>().Select((s) => s.TextBody).Where((t) => t != null).Select((t) => t.InnerText);
            var util = new TextUtil();
            this.Text = util.Join(lst);
        }

        public int Level
        {
            get
            {
                return 0;
            }
        }

        public string Text
        {
            get;set;
        }

        public IEnumerable<Stream> GetImages()
        {
            // The outermost Slide ancestor supplies the SlidePart. A shape tree that is not inside
            // any slide returns an empty sequence instead of images.
            var sl = this.shapeTree.Ancestors<global::DocumentFormat.OpenXml.Presentation.Slide>().LastOrDefault();
            if (sl == null)
            {
                return Enumerable.Empty<Stream>();
            }
            else
            {                
                ImageGetter getter = new ImageGetter(this.shapeTree, sl.SlidePart);
                return getter.GetImages();
                
            }
        }
    }
}
