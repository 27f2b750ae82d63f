using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// 文書のチャプターの一覧。
    /// </summary>
    public interface IChapters : IList<IChapter>
    {
    }
}
