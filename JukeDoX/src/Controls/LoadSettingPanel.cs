/*
 * Edits a ReaderSetting through controls bound two-way to a BindingSource, so each change is
 * written into the assigned object as soon as a control's value changes.
 */
using Cydevex.JukeDoX.Documents;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydevex.JukeDoX.Controls
{
    public partial class LoadSettingPanel : UserControl
    {
        public LoadSettingPanel()
        {
            InitializeComponent();
        }

        private ReaderSetting _Setting;
        [Category("JukeDoX"), Description("設定")]
        public ReaderSetting Setting
        {
            get
            {
                return _Setting;
            }
            set
            {
                // Assigning the same instance again returns early and skips rebinding.
                if (_Setting == value) return;

                if (value != null)
                {
                    bindingSource.DataSource = value;
                }
                else
                {
                    // Null falls back to the type, as the designer does, so the bindings keep
                    // resolving their property names while there is no object to edit.
                    bindingSource.DataSource = typeof(ReaderSetting);
                }

                _Setting = value;
            }
        }

    }
}
