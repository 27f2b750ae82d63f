using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;

namespace Cydevex.JukeDoX
{
    /// <summary>
    /// The main window: product and version in the title (with the evaluation note while on
    /// trial), the days left of the trial in the status bar. The settings are saved when it
    /// closes.
    /// </summary>
    internal class MainForm : Form
    {
        private readonly JukeDoXLogic logic;
        private readonly StatusStrip statusStrip = new StatusStrip { Name = "statusStrip" };
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel { Name = "statusLabel" };

        public MainForm(JukeDoXLogic logic)
        {
            this.logic = logic;

            var postfix = logic.Activator.GetTitlePostfix();
            Text = string.IsNullOrEmpty(postfix) ? BaseTitle : $"{BaseTitle} {postfix}";
            Icon = Properties.Resources.icon;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(1000, 680);

            statusLabel.Text = logic.Activator.GetRemainText();
            statusStrip.Items.Add(statusLabel);
            Controls.Add(statusStrip);
        }

        /// <summary>
        /// The start of every main window title: product and version. A second copy of the
        /// program finds the running one's window by it.
        /// </summary>
        public static string BaseTitle
        {
            get { return $"{AppInfo.GetAppProduct()} {AppInfo.GetAppVer().ToString(3)}"; }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Log.Logger.Here().Information("Main window shown: {Title}.", Text);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            try
            {
                logic.Setting.SaveAll();
            }
            catch (Exception x)
            {
                Log.Logger.Here().Error(x, "Settings not saved.");
            }
        }
    }
}
