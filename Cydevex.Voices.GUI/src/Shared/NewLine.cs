namespace Cydevex.Shared
{
    internal enum NewLine
    {
        /// <summary>
        /// Zero, so an unset NewLine value means System.
        /// </summary>
        System = 0,
        Cr,
        Lf,
        Crlf
    }
}
