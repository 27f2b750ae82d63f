/*
 * Four named choices of line ending, with no explicit values set.
 */
namespace Cydevex.Shared
{
    enum NewLine
    {
        System,
        Cr,
        Lf,
        Crlf
    }
}
