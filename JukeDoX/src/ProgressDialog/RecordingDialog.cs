/*
 * Shows a modal, always-on-top progress window that drives one recorder run and logs each stage as
 * a line of text. Start hands the recorder to the dialog, whose constructor subscribes to its
 * progress event. The recording itself starts only once the window is shown. Progress handlers
 * marshal their updates onto the UI thread with Invoke, and the Finished and Cancelled flags they
 * set decide what the single button does and whether the timer closes the window. Both the dialog
 * and the recorder are disposed when ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cydevex.JukeDoX.Recording;

namespace Cydevex.JukeDoX.ProgressDialog
{
    public class RecordingDialog : Form
    {
        #region メソッド
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) ) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windowsフォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent( )
        {
            this.components = new System.ComponentModel.Container( );
            this.buttonCancel = new System.Windows.Forms.Button( );
            this.textBoxProgress = new System.Windows.Forms.TextBox( );
            this.timerClose = new System.Windows.Forms.Timer( this.components );
            this.SuspendLayout( );
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Bottom ) );
            this.buttonCancel.Location = new System.Drawing.Point( 60, 170 );
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size( 100, 30 );
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "キャンセル(&C)";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // textBoxProgress
            // 
            this.textBoxProgress.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.textBoxProgress.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxProgress.Location = new System.Drawing.Point( 10, 10 );
            this.textBoxProgress.Multiline = true;
            this.textBoxProgress.Name = "textBoxProgress";
            this.textBoxProgress.ReadOnly = true;
            this.textBoxProgress.Size = new System.Drawing.Size( 200, 150 );
            this.textBoxProgress.TabIndex = 0;
            // 
            // timerClose
            // 
            this.timerClose.Enabled = true;
            this.timerClose.Interval = 5000;
            this.timerClose.Tick += new System.EventHandler( this.timerClose_Tick );
            // 
            // RecordingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 12F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size( 224, 201 );
            this.ControlBox = false;
            this.Controls.Add( this.textBoxProgress );
            this.Controls.Add( this.buttonCancel );
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 240, 240 );
            this.Name = "RecordingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "録音処理進捗";
            this.TopMost = true;
            this.Shown += new System.EventHandler( this.RecordingDialog_Shown );
            this.ResumeLayout( false );
            this.PerformLayout( );
        }


        #endregion

        #endregion

        #region EventInvoker


        /// <summary>
        /// Fires every 5000 ms; once Finished is set, assigning DialogResult closes the modal
        /// window with OK, so a finished run closes itself within about five seconds without a
        /// click.
        /// </summary>
        private void timerClose_Tick( object sender, EventArgs e )
        {
            if ( Finished ) {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// One button serves three roles: it closes with OK after completion, closes with Cancel
        /// after a cancel or error, and otherwise requests cancellation. Finished is checked first,
        /// so if both flags are set the result is OK.
        /// </summary>
        private void buttonCancel_Click( object sender, EventArgs e )
        {
            if ( this.Finished ) //終了した場合
            {
                //閉じる
                DialogResult = DialogResult.OK;
            } else if ( this.Cancelled ) //キャンセルした場合
            {
                //閉じる
                DialogResult = DialogResult.Cancel;
            } else {
                //キャンセル
                OnCancel( );

            }
        }

        /// <summary>
        /// Recording starts here rather than in the constructor, so the window is already visible
        /// when progress lines begin to be appended.
        /// </summary>
        private void RecordingDialog_Shown( object sender, EventArgs e )
        {
            Rec.Start( );
        }
        /// <summary>
        /// イベントに呼び出される
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rec_RecordingProgressing(
            object sender, RecordingProgressingEventArgs e )
        {
            // Any state not listed falls to default and is ignored.
            switch ( e.State ) {
                case RecordingState.Error:
                    OnError( );
                    break;
                case RecordingState.ParseStarted:
                    OnParseStarted( );
                    break;
                case RecordingState.RecordStarted:
                    OnRecoredStarted( );
                    break;
                case RecordingState.RecordProgressing:
                    OnRecordPProgressing( e.Current, e.Max );
                    break;
                case RecordingState.EncodeStarted:
                    OnEncodeStarted( );
                    break;
                case RecordingState.Finished:
                    OnFinished( );
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 内部メソッド

        /// <summary>
        /// Runs from the button click, already on the UI thread, so it updates controls directly
        /// without Invoke. Setting Cancelled makes the next click close the dialog with Cancel.
        /// </summary>
        private void OnCancel( )
        {
            Rec.Stop( );
            string text = "処理を中止しました。" + Environment.NewLine;
            textBoxProgress.AppendText( text );
            buttonCancel.Text = "閉じる";
            Cancelled = true;
        }

        private void OnEncodeStarted( )
        {
            string text = "音声の変換を開始しました。" + Environment.NewLine;
            // Invoke is synchronous, so the thread raising the event waits until the line has been
            // appended before it continues.
            Action actionDelegate = ( ) =>
              {
                  textBoxProgress.AppendText( text );
              };
            this.Invoke( actionDelegate );
        }

        private void OnFinished( )
        {
            string text = "全ての処理を終了しました。" + Environment.NewLine;
            Action actionDelegate = ( ) =>
            {
                textBoxProgress.AppendText( text );
                buttonCancel.Text = "閉じる";
                // Finished is set on the UI thread, where timerClose_Tick and buttonCancel_Click
                // read it.
                Finished = true;
            };
            this.Invoke( actionDelegate );

        }

        private void OnParseStarted( )
        {
            string text = "文書の解析を開始しました。" + Environment.NewLine;
            Action actionDelegate = ( ) =>
            {
                textBoxProgress.AppendText( text );
            };
            this.Invoke( actionDelegate );


        }

        private void OnRecordPProgressing( int current, int max )
        {
            // For example, current 3 and max 10 appends "録音完了 3/10".
            string text = string.Format(
                "録音完了 {0}/{1}" + Environment.NewLine,
                current, max );
            Action actionDelegate = ( ) =>
            {
                textBoxProgress.AppendText( text );
            };
            this.Invoke( actionDelegate );
        }

        private void OnRecoredStarted( )
        {
            string text = "音声の録音を開始しました。" + Environment.NewLine;
            Action actionDelegate = ( ) =>
            {
                textBoxProgress.AppendText( text );
            };
            this.Invoke( actionDelegate );

        }

        private void OnError( )
        {

            string text = "処理中にエラーが発生しました。" + Environment.NewLine;
            Action actionDelegate = ( ) =>
            {
                textBoxProgress.AppendText( text );
                buttonCancel.Text = "閉じる";
                // An error is treated like a cancellation, so the next button click closes the
                // dialog with Cancel rather than OK.
                Cancelled = true;
            };
            this.Invoke( actionDelegate );

        }
        #endregion

        /// <summary>
        /// 録音処理を開始し、進捗ダイアログを表示する
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        internal static DialogResult Start( IRecorder r )
        {
            // The inner using disposes the dialog first and the outer one then disposes the
            // recorder. The recorder therefore lives for the whole modal session and is released
            // however the dialog ends, including by an exception.
            using ( r ) { using ( RecordingDialog dialog = new RecordingDialog( r ) ) { return dialog.ShowDialog( ); } }
        }

        #region ctors
        private RecordingDialog( ) => this.InitializeComponent( );
        /// <summary>
        /// Chains to the parameterless constructor, so the controls exist before the progress
        /// handler is attached.
        /// </summary>
        private RecordingDialog( IRecorder recorder ) : this( ) {
            this.Finished = false;
            this.Cancelled = false;
            this.Rec = recorder;
            this.Rec.RecordingProgressing += this.Rec_RecordingProgressing;
        }
        #endregion
        /// <summary>
        /// Used by the dialog for its whole lifetime; Start disposes it after the dialog closes.
        /// </summary>
        private readonly IRecorder Rec;
        #region プロパティ
        public bool Cancelled
        {
            get;
            private set;
        }
        public bool Finished
        {
            get;
            private set;
        }
        #endregion
        private IContainer components;
        private Button buttonCancel;
        private TextBox textBoxProgress;
        private Timer timerClose;
    }
}
