using System;
using System.Windows.Forms;
using Cydevex.Activation;
using Serilog;

namespace Cydevex.JukeDoX.Activation
{
    /// <summary>
    /// The licence check at start-up, over Cydevex.Activation's ActivationManager.
    /// </summary>
    public class JukeDoXActivator
    {
        private readonly IActivationConfig conf;
        private readonly ActivationManager manager;

        public JukeDoXActivator(IActivationConfig conf)
        {
            this.conf = conf;
            manager = new ActivationManager(conf);
        }

        /// <summary>
        /// True while the program runs on the trial (an initialization record); set by
        /// StarttimeCheck.
        /// </summary>
        public bool IsTrial { get; private set; }

        /// <summary>
        /// Whole days left of the trial, counting the day begun.
        /// </summary>
        public int RemainDays { get; private set; }

        /// <summary>
        /// No record: the initialization record is written and the trial starts. Trial running:
        /// go on. Trial over, or a full record whose code or system data is invalid: the
        /// registration dialog, which goes on only with a record that activation gave.
        /// False ends the program.
        /// </summary>
        public bool StarttimeCheck()
        {
            var log = Log.Logger.Here();
            var info = manager.GetInfo();
            log.Information("Activation state {State}, remain {Remain}.", info.State, info.Remain);
            switch (info.State)
            {
                case ActivationState.NoData:
                    manager.SaveActivationData(ActivationData.GetInitializeData());
                    SetTrial(conf.ActivationLimit);
                    return true;
                case ActivationState.Initialized:
                    // A record dated ahead of today counts as over, as one whose time has run out.
                    if (info.Remain > TimeSpan.Zero && info.Remain <= conf.ActivationLimit)
                    {
                        SetTrial(info.Remain);
                        return true;
                    }
                    return Register(Properties.Resources.Evaluation + Environment.NewLine + MessageResource.UserRegNeedReg);
                default:
                    if (!manager.CheckInvalidCode(info.Data) && !manager.CheckInvalidSystemData(info.Data))
                        return true;
                    return Register(MessageResource.UserRegNeedReg);
            }
        }

        /// <summary>
        /// The text after the main window's title: the evaluation note while on trial.
        /// </summary>
        public string GetTitlePostfix()
        {
            return IsTrial ? string.Format(Properties.Resources.EvaluationPostfix, (int)conf.ActivationLimit.TotalDays) : string.Empty;
        }

        /// <summary>
        /// The days left while on trial, else empty.
        /// </summary>
        public string GetRemainText()
        {
            return IsTrial ? string.Format(MessageResource.UserRegReamainSource, RemainDays) : string.Empty;
        }

        private void SetTrial(TimeSpan remain)
        {
            IsTrial = true;
            RemainDays = (int)Math.Ceiling(remain.TotalDays);
        }

        private bool Register(string reason)
        {
            using (var form = new RegistrationForm(manager, reason))
            {
                var ok = form.ShowDialog() == DialogResult.OK && form.Result != null;
                if (ok)
                {
                    manager.SaveActivationData(form.Result);
                    IsTrial = false;
                }
                Log.Logger.Here().Information("Registration {Result}.", ok ? "done" : "cancelled");
                return ok;
            }
        }
    }
}
