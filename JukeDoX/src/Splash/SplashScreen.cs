using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;

namespace Cydevex.JukeDoX.Splash
{
    /// <summary>
    /// The start-up picture (Resources.splash), borderless in the middle of the screen. AfterShown
    /// is raised once, after the picture has been painted, so what it starts runs behind it.
    /// </summary>
    internal class SplashScreen : Form
    {
        private bool shown;

        public SplashScreen()
        {
            var image = Properties.Resources.splash;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackgroundImage = image;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = image.Size;
            Text = string.Empty;
        }

        public event EventHandler AfterShown;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The product and version over the picture.
            using (var big = new Font(Font.FontFamily, 24F, FontStyle.Bold))
            {
                e.Graphics.DrawString(AppInfo.GetAppProduct(), big, Brushes.Black, 24, ClientSize.Height / 2 - 48);
            }
            e.Graphics.DrawString($"Version {AppInfo.GetAppVer()}  {AppInfo.GetAppCopyright()}", Font, Brushes.Black, 28, ClientSize.Height / 2);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (shown)
                return;
            shown = true;
            // Refresh, not Update: Mono's Update paints nothing before the window's first expose.
            Refresh();
            Log.Logger.Here().Information("Splash shown.");
            // Raised from the message loop, once the first paint is done.
            BeginInvoke(new Action(() => AfterShown?.Invoke(this, EventArgs.Empty)));
        }
    }
}
