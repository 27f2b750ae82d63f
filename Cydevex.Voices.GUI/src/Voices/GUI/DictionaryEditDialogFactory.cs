/*
 * Opens the modal user-dictionary edit dialog and the file pickers used to export and import
 * dictionary files, and filters imported entries against the dictionary. All three OpenEdit
 * overloads go through Open, which differs only in the callback that fills the dialog before it
 * shows. The dialog is given this factory along with the dictionary. SelectImport asks the user
 * once per conflicting entry.
 */
using Cydevex.Voices.Dictionary;
using Cydevex.Voices.Hitachi.Winforms.Properties;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Cydevex.Voices.GUI
{
    /// <summary>
    /// ユーザー辞書の編集ダイアログと、その読み込み・書き出しのファイル選択を開く
    /// </summary>
    public class DictionaryEditDialogFactory : IDictionaryEditDialogFactory
    {
        public void OpenEdit(IVoiceDictionary d)
        {
            Open(d, null);
        }

        /// <summary>
        /// 単語 (本文で選んだ語など) を入力した状態で開く。登録済みならその語を選ぶ。
        /// </summary>
        public void OpenEdit(IVoiceDictionary d, string word)
        {
            Open(d, dialog => dialog.SetEntry(word, null));
        }

        public void OpenEdit(IVoiceDictionary d, VoiceDictionaryEntry entry)
        {
            // entry must not be null. Only its Word and Reading reach the dialog, not Kind or
            // Option.
            Open(d, dialog => dialog.SetEntry(entry.Word, entry.Reading));
        }

        private void Open(IVoiceDictionary d, Action<DictionaryEditDialog> init)
        {
            using (var dialog = new DictionaryEditDialog(this, d))
            {
                // init has to run before ShowDialog, which blocks until the dialog closes. It is
                // null for the overload without a word. The using block disposes the dialog
                // afterwards.
                init?.Invoke(dialog);
                dialog.ShowDialog();
            }
        }

        /// <returns>選ばれたパス。取り消されたら null</returns>
        public virtual string OpenSaveFileDialog(string defFilename)
        {
            using (var dialog = new SaveFileDialog { FileName = defFilename, Filter = HitachiResources.DictionaryFileFilter })
            {
                return (dialog.ShowDialog() == DialogResult.OK) ? dialog.FileName : null;
            }
        }

        /// <returns>選ばれたパス。取り消されたら null</returns>
        public virtual string OpenLoadFileDialog()
        {
            using (var dialog = new OpenFileDialog { Filter = HitachiResources.DictionaryFileFilter })
            {
                return (dialog.ShowDialog() == DialogResult.OK) ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// 辞書にない語と、登録済みの語と違う読みのうち置き換えると答えた語を返す。同じ読みの語は除く。
        /// </summary>
        public IEnumerable<VoiceDictionaryEntry> SelectImport(IEnumerable<VoiceDictionaryEntry> entries, IVoiceDictionary dict)
        {
            var selected = new List<VoiceDictionaryEntry>();
            foreach (var e in entries)
            {
                var old = dict.Get(e.Word);
                if (old == null)
                {
                    selected.Add(e);
                }
                else if (old.Reading != e.Reading || old.Kind != e.Kind)
                {
                    var text = string.Format(HitachiResources.ImportConflict, e.Word, old.Reading, e.Reading);
                    if (MessageBox.Show(text, HitachiResources.ImportConflictCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        selected.Add(e);
                    }
                }
            }
            // The list is filled eagerly, so every prompt appears before the caller gets any
            // entry. The dictionary itself is not changed here.
            return selected;
        }
    }
}
