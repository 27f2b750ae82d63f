using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Exiting
{
    /// <summary>
    /// Asks, on closing with unsaved edits, what becomes of them. It lists every file, the
    /// modified ones ticked: 保存 saves the ticked ones, each to the path the user chooses, and
    /// closes (Yes); 保存しない closes without saving (No); キャンセル keeps the program open
    /// (Cancel). A save that is cancelled or fails keeps the dialog open.
    /// </summary>
    internal class ExitingConfirmForm : Form
    {
        private readonly List<ExitingFileListItem> items;
        private readonly JukeDoXLogic logic;
        private readonly CheckedListBox list = new CheckedListBox { Name = "listFiles", Dock = DockStyle.Fill, CheckOnClick = true };

        public ExitingConfirmForm(List<ExitingFileListItem> items, JukeDoXLogic logic)
        {
            this.items = items;
            this.logic = logic;

            Text = "終了の確認";
            Icon = Properties.Resources.icon;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(520, 300);

            foreach (var i in items)
                list.Items.Add(i, i.IsEditing);
            list.ItemCheck += (s, e) =>
            {
                // Only a modified file can be ticked for saving.
                var i = (ExitingFileListItem)list.Items[e.Index];
                if (!i.IsModified)
                    e.NewValue = CheckState.Unchecked;
                i.IsEditing = e.NewValue == CheckState.Checked;
            };

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Name = "buttonCancel", Text = "キャンセル", DialogResult = DialogResult.Cancel, AutoSize = true };
            var discard = new Button { Name = "buttonDiscard", Text = "保存しない(&N)", DialogResult = DialogResult.No, AutoSize = true };
            var save = new Button { Name = "buttonSave", Text = "保存(&S)", AutoSize = true };
            save.Click += (s, e) => Save();
            buttons.Controls.AddRange(new Control[] { cancel, discard, save });
            CancelButton = cancel;

            Controls.Add(list);
            Controls.Add(new Label { Text = "保存されていない変更があります。チェックしたファイルを保存しますか？", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) });
            Controls.Add(buttons);
        }

        private void Save()
        {
            var dialog = new Dialog.CommonDialog(new FileListConfig(), logic.Encoder);
            var writer = new DocumentWriter();
            foreach (var i in items.Where(x => x.IsModified && x.IsEditing))
            {
                var path = dialog.GetDocSavePath(i.Item.FilePath);
                if (path == null)
                    return;
                if (!writer.Save(path, logic.Document.GetDocument(i.Item)))
                {
                    MessageBoxWrapper.ShowError($"保存できませんでした: {path}", MessageResource.Error);
                    return;
                }
                i.IsEditing = false;
                list.SetItemChecked(items.IndexOf(i), false);
            }
            DialogResult = DialogResult.Yes;
        }
    }
}
