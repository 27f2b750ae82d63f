/*
 * Runs start-up and shutdown of the application. The constructor loads settings and builds the
 * activation and voice-engine checks. Init runs both checks and, only if they pass, makes a splash
 * screen the main form. Once the splash is shown, the program logic and main window are built and
 * the window takes over as the main form. When the user closes the window, they are first offered
 * a way to deal with unsaved files. A false result from Init means no form was set up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cydevex.JukeDoX.Activation;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.Exiting;
using Cydevex.JukeDoX.FileList;
using Cydevex.JukeDoX.Splash;
using Cydevex.Voices.Hitachi;

namespace Cydevex.JukeDoX
{
    internal class JukeDoXApplicationContext : ApplicationContext
    {
        #region Constructors and Destructors

        public JukeDoXApplicationContext()
        {
            set = new SettingManager();
            acter = new JukeDoXActivator(set.ActivateConfig);
            voiceCheck = new HitVoiceStartChecker(set.VoiceSetting);
        }

        ~JukeDoXApplicationContext()
        {
            Dispose(false);
        }

        #endregion Constructors and Destructors

        #region Public Methods

        /// <summary>
        /// The activation check runs first, and the splash is created only after both checks pass.
        /// </summary>
        public bool Init()
        {
            if (acter.StarttimeCheck() == false)
            {
                return false;
            }
            if (voiceCheck.IsOK() == false)
            {
                MessageBox.Show(Properties.Resources.VoiceEngineNotAvailable, Properties.Resources.VoiceEngineNotAvailableCaption, MessageBoxButtons.OK);
                return false;
            }
            splash = new SplashScreen();
            splash.AfterShown += Splash_AfterShown;
            splash.FormClosed += Splash_FormClosed;
            MainForm = splash;
            return true;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// The disposedValue guard makes later calls do nothing. The logic and forms are disposed
        /// only on the disposing path, not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (logic != null)
                    {
                        logic.Dispose();
                    }
                    if (splash != null)
                    {
                        splash.Dispose();
                    }
                    if (mainForm != null)
                    {
                        mainForm.Dispose();
                    }
                }
                disposedValue = true;
                base.Dispose(disposing);
            }
        }

        protected override void ExitThreadCore()
        {
            base.ExitThreadCore();
            // Mono's base ends the loop only while this context is current, which a dialog's loop broken off by an error leaves it not.
            if (Type.GetType("Mono.Runtime") != null)
                Application.ExitThread();
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// MainForm must switch to the new window before the splash closes. ApplicationContext ends
        /// the message loop when its current main form closes, so closing the splash first would
        /// end the application.
        /// </summary>
        private void Splash_AfterShown(object sender, EventArgs e)
        {
            logic = new JukeDoXLogic(set, acter);
            mainForm = new MainForm(this.logic);
            mainForm.FormClosing += MainFormOnFormClosing;
            MainForm = mainForm;
            splash.Close();
        }

        private void MainFormOnFormClosing(object sender, FormClosingEventArgs e)
        {
            // A close for any other reason, such as Windows shutdown or Application.Exit, skips
            // the unsaved-file prompt.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            // 入力あり未保存ファイル確認
            var mod = logic.Document.GetModifiedItems().ToList();
            if (mod.Any())
            {
                // 有
                // 入力あり未保存ファイル一覧
                var items = logic.Document.FileList
                    .Select(x => new ExitingFileListItem(x, mod.Contains(x)))
                    .OrderByDescending(x => x.IsModified)
                    .ThenBy(x => x.IsEditing)
                    .ToList();
                using (var f = new ExitingConfirmForm(items, logic))
                {
                    var drs = f.ShowDialog();
                    // Only Cancel keeps the window open; any other result lets the close go on.
                    e.Cancel = (drs == DialogResult.Cancel);
                }
            }
        }

        private void Splash_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The main window was already made the main form before the splash closed, so it only
            // has to be shown here.
            mainForm.Show();
        }

        #endregion Private Methods

        #region Variables

        private readonly SettingManager set;

        private readonly JukeDoXActivator acter;

        private readonly HitVoiceStartChecker voiceCheck;

        private MainForm mainForm;

        private SplashScreen splash;

        private JukeDoXLogic logic;

        private bool disposedValue;
        #endregion Variables
    }
}
