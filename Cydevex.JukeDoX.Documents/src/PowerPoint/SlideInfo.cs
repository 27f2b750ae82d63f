/*
 * Holds a PowerPoint slide part with its index. Its text starts empty, its level is fixed at zero
 * and it returns no images.
 */
using System.IO;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;


namespace Cydevex.JukeDoX.Documents.PowerPoint
{
    /// <summary>
    /// パワポのスライドを表すクラスです。
    /// </summary>
    internal class SlideInfo : IText
    {
        SlidePart sp;
        int index;
        public SlideInfo(SlidePart _sp , int _index)
        {
            this.sp = _sp;
            this.index = _index;
            this.Text = "";
        }

        /// <summary>
        /// Returns zero in every case.
        /// </summary>
        public int Level
        {
            get
            {
                return 0;
            }
        }

        public string Text
        {
            get ;set;
        }


        public IEnumerable<Stream> GetImages()
        {
            yield break;
        }
    }
}
