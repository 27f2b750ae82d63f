/*
 * Names two orders for reading a spreadsheet: rows first or columns first.
 */
namespace Cydevex.JukeDoX.Playback
{
    public enum XlsxReadmode
    {
        RowFirst,
        ColumnFirst
    }
}
