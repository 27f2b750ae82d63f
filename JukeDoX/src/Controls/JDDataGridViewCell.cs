/*
 * A grid cell whose value is a DocumentTableCell object rather than a string. It paints and edits
 * that object's Text, and on commit it writes the new text into the same object and returns it.
 * Cells whose Value is not a DocumentTableCell fall back to the base text-box behaviour for
 * painting and editing, and keep their old value on commit.
 */
using System;
using Cydevex.JukeDoX.Documents;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls {
    public class JDDataGridViewCell: DataGridViewTextBoxCell {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Edits go through JDDataGridViewEditingControl, which is a text box.
        /// </summary>
        public override System.Type EditType {
            get { return typeof(JDDataGridViewEditingControl); }
        }

        public override System.Type ValueType {
            get { return typeof(DocumentTableCell); }
        }

        public override void
            InitializeEditingControl(Int32 rowIndex, Object
                                         initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle) {
            DocumentTableCell cell = this.Value as DocumentTableCell;
            // The editor starts from the wrapped cell's Text; the formatted value passed in is used
            // only for a cell that wraps none (Value null, as in a row shorter than the table).
            base.InitializeEditingControl(rowIndex, cell != null ? cell.Text : initialFormattedValue, dataGridViewCellStyle);
        }

        /// <summary>
        /// Parsing works in place: the edited string goes into the wrapped cell's Text and the
        /// object itself is returned, so the document sees the edit while the grid's value
        /// reference stays the same. A formatted value that is not a string sets Text to null.
        /// </summary>
        public override Object
            ParseFormattedValue(Object formattedValue, DataGridViewCellStyle cellStyle,
                                TypeConverter formattedValueTypeConverter, TypeConverter
                                    valueTypeConverter) {
            DocumentTableCell cell = this.Value as DocumentTableCell;
            if (cell != null) {
                cell.Text = formattedValue as string;
                return cell;
            }
            return this.Value;
        }

        /// <summary>
        /// Paints the wrapped Text in place of the formatted value, while value is still passed
        /// through unchanged.
        /// </summary>
        protected override void
            Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
                  DataGridViewElementStates cellState, object value, object formattedValue,
                  string errorText, DataGridViewCellStyle cellStyle,
                  DataGridViewAdvancedBorderStyle advancedBorderStyle,
                  DataGridViewPaintParts paintParts) {
            object txt = formattedValue;
            DocumentTableCell cell = this.Value as DocumentTableCell;
            if (cell != null) {
                txt = cell.Text;
            }
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, txt,
                       errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
