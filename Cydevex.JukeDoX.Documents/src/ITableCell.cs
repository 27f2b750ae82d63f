namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// A text piece with its position within the table.
    /// </summary>
    public interface ITableCell:IText
    {

        /// <summary>
        /// 列番号
        /// </summary>
        int ColumnIndex { get; }
        /// <summary>
        /// 行番号
        /// </summary>
        int RowIndex { get; }
    }
}
