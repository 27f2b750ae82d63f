/*
 * Lists the line-ending styles: system default, CR, LF or CR+LF.
 */
namespace Cydevex.Shared
{
    internal enum NewLine
    {
        System=0,
        Cr=1,
        Lf=2,
        Crlf=3,
    }
}
