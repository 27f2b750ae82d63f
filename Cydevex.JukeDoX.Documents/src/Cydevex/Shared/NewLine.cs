namespace Cydevex.Shared
{
    /// <summary>
    /// System is 0 so an unset value means the platform line ending.
    /// </summary>
    internal enum NewLine
    {
        // 0 is default value
        System = 0,
        Cr,
        Lf,
        Crlf
    }
}
