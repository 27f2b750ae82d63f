namespace Cydevex.Voices.Hitachi.Expert
{
    /// <summary>
    /// 発音記号辞書の 1 語: 語と、その発音記号列
    /// </summary>
    public class SymEntry
    {
        public string Word { get; set; }
        public string Sym { get; set; }
    }
}
