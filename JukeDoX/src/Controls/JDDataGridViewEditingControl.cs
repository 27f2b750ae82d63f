/*
 * A text-box editor named by JDDataGridViewCell.EditType. It keeps the base editing behaviour, and
 * its OnPaint only calls the base.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls
{
    // DataGridViewTextBoxEditingControl を拡張したクラス。
    public class JDDataGridViewEditingControl : DataGridViewTextBoxEditingControl
    {
        private IContainer components;

        public JDDataGridViewEditingControl()
        {
            // Only creates the components container, which Dispose later frees.
            InitializeComponent();
        }

        protected override void OnPaint( PaintEventArgs pe ) {
            base.OnPaint( pe );
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && (components != null) ) components.Dispose();
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
