using System.Runtime.InteropServices;

namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// Word options of a user dictionary entry, passed by reference to HVDicRegWordEx and
    /// HVDicListWordEx in this field order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WordOption
    {
        public int futsuOpt1;
        public int futsuOpt2;
    }
}
