/*
 * A column whose cell template is a JDDataGridViewCell, so every row it adds holds
 * DocumentTableCell values edited through that cell type.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls {
    // DataGridViewColumn を拡張したクラス。
    public class JDDataGridViewColumn: DataGridViewColumn {
        private System.ComponentModel.IContainer components;

        public JDDataGridViewColumn() : base(new JDDataGridViewCell()) { }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) { components.Dispose(); }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
