using System.Collections.Generic;
using System.IO;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// テキストを表すクラスです。
    /// </summary>
    public interface IText
    {
        /// <summary>
        /// 文字列。
        /// </summary>
        string Text { get; set; }
    
        /// <summary>
        /// 画像ストリーム
        /// </summary>
        IEnumerable<Stream> GetImages();
    }
}
