/*
 * Holds a table cell's text and images, as handled by the base class, together with its
 * zero-based-or-otherwise column and row position, which are fixed at construction.
 */
using System.Collections.Generic;

namespace Cydevex.JukeDoX.Documents
{
    /// <summary>
    /// テーブルのセル。
    /// </summary>
    public class DocumentTableCell : DocumentText
    {
        /// <summary>
        /// 列のインデックスを取得。
        /// </summary>
        public int ColumnIndex { get; }

        /// <summary>
        /// 行のインデックスを取得。
        /// </summary>
        public int RowIndex { get; }

        /// <summary>
        /// Stores the cell's column and row indexes after the base class takes the text and image
        /// providers.
        /// </summary>
        public DocumentTableCell(string text, IList<IImageProvider> imageProviders, int columnIndex, int rowIndex)
            : base(text, imageProviders)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }

        /// <summary>
        /// Cell with no images: it passes the shared empty provider list to the main constructor.
        /// </summary>
        public DocumentTableCell(string text, int columnIndex, int rowIndex)
            : this(text, Cydevex.JukeDoX.Documents.ImageProviders.Empty, columnIndex, rowIndex)
        {
        }

        /// <summary>
        /// テキストに対する初期化
        /// XDocumentを作る際に使用する。
        /// </summary>
        private DocumentTableCell()
            : base("")
        { }
    }
}
