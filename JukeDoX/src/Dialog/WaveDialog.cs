/*
 * Wraps the standard WinForms folder, open and save dialogs so callers get the chosen path as a
 * string, or null when the user dismisses the dialog, and routes error, information and OK/Cancel
 * prompts to message boxes. CommonDialog builds its playlist filter once in the constructor from
 * the configured playlist extension. The recording filter is instead read from the encoder's
 * current codec each time that save dialog opens. Each dialog is created and disposed inside its
 * own method, so no dialog state is kept between calls.
 */
using System.IO;
using System.Windows.Forms;
using Cydevex.Audio;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Dialog
{
    /// <summary>
    /// Every method shows a modal dialog and blocks until the user closes it, so calls belong on
    /// the UI thread.
    /// </summary>
    internal class CommonDialog
    {

        private readonly FileListConfig config;
        /// <summary>
        /// Fallback names shown as the initial file name in save dialogs when the caller supplies
        /// no usable default.
        /// </summary>
        private readonly string defRecName = "新しい録音ファイル";
        private readonly string defDocSaveName = "新しいドキュメント";
        private readonly string defFilelistName = "新しいJukeDoXプレイリストファイル";
        /// <summary>
        /// Built once in the constructor and shared by the playlist open and save dialogs; for
        /// example, an extension of ".jdx" gives the pattern "*.jdx".
        /// </summary>
        private readonly string filelistFilter;
        /// <summary>
        /// Uses the single pattern "*", so no particular extension is imposed on the chosen
        /// multi-record path.
        /// </summary>
        private readonly string multiFilter = "出力フォルダー|*";
        private readonly VoiceEncoder voiceEncoder;

        /// <summary>
        /// 録音フォルダーの選択
        /// </summary>
        /// <returns></returns>
        public string GetRecordFolderPath( )
        {
            using ( var fbd = new FolderBrowserDialog( ) ) {
                if ( fbd.ShowDialog( ) == DialogResult.OK ) {
                    return fbd.SelectedPath;
                }
                return null;
            }
        }

        /// <summary>
        /// 対応する文書のみロード出来る。
        /// </summary>
        /// <returns></returns>
        public string OpenDocumentFile( )
        {
            using ( var dialog = new OpenFileDialog( ) ) {
                dialog.Filter = DocumentTypes.GetLoadFilter( );

                if ( dialog.ShowDialog( ) == DialogResult.OK ) {
                    return dialog.FileName;
                }
                return null;
            }
        }

        public string OpenDocumentFolder( )
        {
            using ( var fbd = new FolderBrowserDialog( ) ) {
                if ( fbd.ShowDialog( ) == DialogResult.OK ) {
                    return fbd.SelectedPath;
                }
                return null;
            }
        }

        public string OpenFilelistFile( )
        {
            using ( var dialog = new OpenFileDialog( ) ) {
                dialog.Filter = filelistFilter;

                if ( dialog.ShowDialog( ) == DialogResult.OK ) {
                    return dialog.FileName;
                }
                return null;
            }

        }

        /// <summary>
        /// Filterはエンコード設定に基づく。
        /// </summary>
        /// <returns></returns>
        public string GetRecordPath( string defFileName )
        {
            // A null, empty or whitespace-only argument falls back to defRecName; any other name
            // is shown unchanged.
            var defName = string.IsNullOrWhiteSpace( defFileName ) ? this.defRecName : defFileName;
            using ( var sfd = new SaveFileDialog( ) ) {
                // The filter is recomputed on every call from the encoder's current codec, so the
                // offered extension matches the setting at the moment the dialog opens.
                sfd.Filter = CodecExtension.GetFilter( voiceEncoder.Setting.Codec );
                sfd.FileName = defName;
                if ( sfd.ShowDialog( ) == DialogResult.OK ) {
                    return sfd.FileName;
                }
                return null;
            }
        }

        public string GetMultiRecordPath( string defFileName )
        {
            var defName = string.IsNullOrWhiteSpace( defFileName ) ? this.defRecName : defFileName;
            using ( var sfd = new SaveFileDialog( ) ) {
                sfd.Filter = multiFilter;
                sfd.FileName = defName;
                if ( sfd.ShowDialog( ) == DialogResult.OK ) {
                    return sfd.FileName;
                }
                return null;
            }
        }

        public string GetDocSavePath( string defFile )
        {
            // Only the bare name is kept as the default, so "C:\docs\memo.txt" becomes "memo" and
            // the save filter supplies the extension. A null argument, or a path ending in a
            // separator, yields no name and falls back to defDocSaveName.
            var fileName = Path.GetFileNameWithoutExtension( defFile );
            var defName = string.IsNullOrWhiteSpace( fileName ) ? this.defDocSaveName : fileName;
            using ( var sfd = new SaveFileDialog( ) ) {
                sfd.Filter = DocumentTypes.GetSaveFillter( );
                sfd.FileName = defName;
                if ( sfd.ShowDialog( ) == DialogResult.OK ) {
                    return sfd.FileName;
                }
                return null;
            }
        }

        public string GetFilelistSavePath( )
        {
            using ( var sfd = new SaveFileDialog( ) ) {
                sfd.Filter = filelistFilter;
                sfd.FileName = defFilelistName; ;
                if ( sfd.ShowDialog( ) == DialogResult.OK ) {
                    return sfd.FileName;
                }
                return null;
            }
        }

        public CommonDialog( FileListConfig conf, VoiceEncoder ve )
        {
            config = conf;
            // Both filters interpolate the same extension, so it must include its leading dot if
            // the pattern is to read "*.ext".
            filelistFilter = $"JukedoX プレイリストファイル (*{conf.PlaylistExtension})|*{conf.PlaylistExtension}";
            voiceEncoder = ve;
        }
    }

    public class UserSelectionService : IUserSelectionService
    {
        public void ShowError( string text, string caption )
        {
            MessageBoxWrapper.ShowError( text, caption );
        }

        public void ShowInfomation( string text, string caption )
        {
            MessageBoxWrapper.ShowInfomation( text, caption );
        }

        /// <summary>
        /// Returns true only when OK is pressed; Cancel, or closing the box, gives false.
        /// </summary>
        public bool GetUserSelection( string text, string caption )
        {
            return MessageBox.Show( text, caption,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question ) == DialogResult.OK;
        }
    }
}
