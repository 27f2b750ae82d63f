/*
 * Shows the chapters of the DocumentManager's current document in a one-column, read-only grid,
 * and turns context-menu choices into events that carry the selected chapters. InitData has to run
 * before the grid gets a selection. It stores the manager and listens to its PropertyChanged: the
 * grid is rebound when CurrentDocument changes, and the matching row is selected when
 * CurrentChapter changes. In the other direction, a selection made while the grid has focus is
 * passed to DocumentManager.SetChapter. Right-clicks are handled in MouseDown and the menu is
 * shown in a deferred call. The record items raise a single event or a multi event, depending on
 * how many rows are selected.
 */
#define EVALUATION

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cydevex.JukeDoX.Documents;
using Cydevex.JukeDoX.FileList;

namespace Cydevex.JukeDoX.Controls {
    internal class ChapterListPanel: UserControl {

        /// <summary>
        /// Set only by InitData; it is read for the chapter list and written through SetChapter.
        /// </summary>
        private DocumentManager document;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnChapterName;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripCell;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPlayChapter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRecordChapter;
        private System.Windows.Forms.Label labelChapter;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.ToolStripMenuItem recordSplitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem recordTablePerCellToolStripMenuItem;

        public ChapterListPanel() {
            InitializeComponent();
        }

        /// <summary>
        /// Raised with the first row in SelectedRows; unlike the record items, play ignores any
        /// other selected rows.
        /// </summary>
        [Category("JukeDoX")]
        [Description("チャプター単位での再生が要求された。")]
        public event EventHandler<ChapterEventArgs> ChapterPlay;

        /// <summary>
        /// Raised when exactly one row is selected; with two or more, ChapterRecordMulti gets them
        /// all instead.
        /// </summary>
        [Category("JukeDoX")]
        [Description("チャプター単位での録音が要求された。")]
        public event EventHandler<ChapterEventArgs> ChapterRecord;

        /// <summary>
        /// Follows the same one-or-many rule as ChapterRecord, paired with ChapterRecordSplitMulti.
        /// </summary>
        [Category("JukeDoX")]
        [Description("チャプター単位での区切り録音が要求された。")]
        public event EventHandler<ChapterEventArgs> ChapterRecordSplit;

        /// <summary>
        /// Raised from the per-cell item, which the menu shows only when the first selected chapter
        /// is an ITable.
        /// </summary>
        [Category("JukeDoX")]
        [Description("チャプター単位での区切り録音が要求された。")]
        public event EventHandler<ChapterEventArgs> ChapterRecordPerCell;

        [Category("JukeDoX")]
        [Description("複数チャプターでの録音が要求された。")]
        public event EventHandler<ChapterMultiEventArgs> ChapterRecordMulti;

        [Category("JukeDoX")]
        [Description("複数チャプター区切り録音が要求された。")]
        public event EventHandler<ChapterMultiEventArgs> ChapterRecordSplitMulti;

        /// <summary>
        /// The menu items are disabled after the base load, by which time InitializeComponent has
        /// created them.
        /// </summary>
        protected override void OnLoad( EventArgs e ) {
            base.OnLoad( e );

            EnableEvaluationMode();
        }

        /// <summary>
        /// Each call adds another handler, so two calls would rebind and reselect twice on every
        /// change.
        /// </summary>
        internal void InitData( DocumentManager doc ) {
            this.document = doc;
            this.document.PropertyChanged += Document_PropertyChanged;
        }

        /// <summary>
        /// Because EVALUATION is defined at the top of the file, the call from OnLoad is compiled
        /// in; CompilerOptions.IsEvaluation() then decides at run time.
        /// </summary>
        [System.Diagnostics.Conditional("EVALUATION")]
        private void EnableEvaluationMode() {
            if (!CompilerOptions.IsEvaluation()) {
                return;
            }
            // The per-cell item stays enabled here; all three record items are also refused in
            // their Click handlers while IsEvaluation() is true.
            this.toolStripMenuItemRecordChapter.Enabled = false;
            this.recordSplitToolStripMenuItem.Enabled = false;
        }

        private void Document_PropertyChanged( object sender, PropertyChangedEventArgs e ) {

            if (e.PropertyName == "CurrentDocument") {
                // Null when there is no current document, which leads to the empty branch below.
                var chapters = this.document.CurrentDocument?.Chapters;

                // Mono maps the Name column to a property of the list's schema by position, once:
                // the grid is bound again to the new list, which maps the column by name.
                this.dataGridView.DataSource = null;
                if (chapters != null) {
                    // Mono takes an untyped list's row type from its first item: a list typed by
                    // IChapter reads every row through IChapter.
                    this.bindingSource.DataSource = chapters.ToArray();
                } else {
                    // A Type as data source gives an empty list with IChapter's properties, so the
                    // Name column still resolves and no rows are shown.
                    this.bindingSource.DataSource = typeof(IChapter);
                }
                this.dataGridView.DataSource = this.bindingSource;
            } else if (e.PropertyName == "CurrentChapter") {
                this.SyncChapterSelection(this.document.CurrentChapter);
            }

        }

        /// <summary>
        /// Hovering focuses the grid, so the next click's selection passes the focus check in
        /// SelectionChanged.
        /// </summary>
        private void dataGridView_MouseEnter( object sender, EventArgs e ) {
            this.dataGridView.Focus();
        }

        private void dataGridView_SelectionChanged( object sender, EventArgs e ) {

            // Focus separates the user's picks from selections made by code, such as a rebind or
            // SyncChapterSelection. Only the user's picks go to SetChapter; without focus, the
            // selection is cleared instead.
            if (this.dataGridView.Focused) {
                // With no row selected, GetCurrentChapter returns null, and that null is passed
                // on.
                this.document.SetChapter(GetCurrentChapter());
            } else {
                this.dataGridView.ClearSelection();
            }
        }

        /// <summary>
        /// Called from dataGridView_MouseDown. A header hit has index -1 and gets no menu, which
        /// leaves e.ContextMenuStrip null.
        /// </summary>
        private void dataGridView_CellContextMenuStripNeeded( object sender, DataGridViewCellContextMenuStripNeededEventArgs e ) {
            if (e.RowIndex < 0) {
                return;
            }

            if (e.ColumnIndex < 0) {
                return;
            }

            // With FullRowSelect, this selects the whole clicked row and keeps the rows that were
            // selected before it.
            this.dataGridView[e.ColumnIndex, e.RowIndex].Selected = true;

            e.ContextMenuStrip = this.contextMenuStripCell;
        }

        private void dataGridView_MouseDown( object sender, MouseEventArgs e ) {
            if (e.Button != MouseButtons.Right) {
                return;
            }

            // Mono never raises CellContextMenuStripNeeded, and after MouseDown selects the clicked
            // row alone: the menu is asked for here and shown once the click is handled, with the
            // rows selected before it.
            var hit = this.dataGridView.HitTest(e.X, e.Y);
            // Copied to an array so that the deferred reselection works on this snapshot, not on
            // the live collection.
            var rows = this.dataGridView.SelectedRows.OfType<DataGridViewRow>().ToArray();
            // Outside any cell, HitTest gives -1 indices, so the handler returns early and no menu
            // is shown.
            var args = new DataGridViewCellContextMenuStripNeededEventArgs(hit.ColumnIndex, hit.RowIndex);

            this.BeginInvoke((Action)(() => {
                foreach (var row in rows) {
                    row.Selected = true;
                }
                this.dataGridView_CellContextMenuStripNeeded(this.dataGridView, args);
                // e.Location is in grid coordinates, which is the frame Show expects when it is
                // given the grid.
                args.ContextMenuStrip?.Show(this.dataGridView, e.Location);
            }));
        }

        private void contextMenuStripCell_Opening( object sender, CancelEventArgs e ) {
            var cc = this.GetCurrentChapter();

            // Checks only the first selected row, so when several rows are selected the item's
            // visibility follows that one chapter.
            if (cc is ITable) {
                this.recordTablePerCellToolStripMenuItem.Visible = true;
            } else {
                this.recordTablePerCellToolStripMenuItem.Visible = false;
            }
        }

        private void toolStripMenuItemPlayChapter_Click( object sender, EventArgs e ) {
            var cc = GetCurrentChapter();

            if (cc != null) {
                ChapterPlay?.Invoke(this, new ChapterEventArgs(cc));
            }
        }

        private void toolStripMenuItemRecordChapter_Click( object sender, EventArgs e ) {
            if (CompilerOptions.IsEvaluation()) {
                return;
            }

            // Holds one entry per selected row; rows whose item is not an IChapter give null
            // entries, and these still count.
            var cc = this.GetCurrentChapterMulti();

            if (!cc.Any()) {
                return;
            }

            // Example: three selected rows raise only ChapterRecordMulti, with a three-item array
            // in the order SelectedRows gives.
            if (cc.Length == 1) {
                this.ChapterRecord?.Invoke(this, new ChapterEventArgs(cc.Single()));
            } else {
                this.ChapterRecordMulti?.Invoke(this, new ChapterMultiEventArgs(cc));
            }
        }

        private void recordSplitToolStripMenuItem_Click( object sender, EventArgs e ) {
            if (CompilerOptions.IsEvaluation()) {
                return;
            }

            var cc = this.GetCurrentChapterMulti();

            if (!cc.Any()) {
                return;
            }

            if (cc.Length == 1) {
                this.ChapterRecordSplit?.Invoke(this, new ChapterEventArgs(cc.Single()));
            } else {
                this.ChapterRecordSplitMulti?.Invoke(this, new ChapterMultiEventArgs(cc));
            }
        }

        private void recordTablePerCellToolStripMenuItem_Click( object sender, EventArgs e ) {
            if (CompilerOptions.IsEvaluation()) {
                return;
            }

            var cc = this.GetCurrentChapter();

            if (cc != null) {
                this.ChapterRecordPerCell?.Invoke( this, new ChapterEventArgs(cc) );
            }
        }

        /// <summary>
        /// Matches each row's DataBoundItem by reference. A null chapter, or one not in the bound
        /// list, changes nothing, and rows already selected are not cleared here.
        /// </summary>
        private void SyncChapterSelection( IChapter cc ) {

            if (cc != null) {
                var row = this.dataGridView.Rows.OfType<DataGridViewRow>().FirstOrDefault( r => r.DataBoundItem == cc );

                if (row != null) {
                    row.Selected = true;
                }
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or when the first selected row's item is not an
        /// IChapter.
        /// </summary>
        private IChapter GetCurrentChapter() {

            var row = this.dataGridView.SelectedRows.OfType<DataGridViewRow>().FirstOrDefault();

            if (row == null) {
                return null;
            }

            return row.DataBoundItem as IChapter;
        }

        /// <summary>
        /// Returns an empty array when nothing is selected.
        /// </summary>
        private IChapter[] GetCurrentChapterMulti() {

            return this.dataGridView.SelectedRows.OfType<DataGridViewRow>()
                                    .Select( r => r.DataBoundItem as IChapter )
                                    .ToArray();
        }

        /// <summary>
        /// components owns the binding source and the context menu, so both are disposed with the
        /// panel.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// AutoGenerateColumns is off, so the grid shows only columnChapterName, bound to each
        /// item's Name property.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.columnChapterName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.contextMenuStripCell = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemPlayChapter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRecordChapter = new System.Windows.Forms.ToolStripMenuItem();
            this.recordSplitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordTablePerCellToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelChapter = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.contextMenuStripCell.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.AutoGenerateColumns = false;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnChapterName});
            this.dataGridView.DataSource = this.bindingSource;
            this.dataGridView.Location = new System.Drawing.Point(0, 20);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.Height = 21;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(400, 280);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView_MouseDown);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.MouseEnter += new System.EventHandler(this.dataGridView_MouseEnter);
            // 
            // columnChapterName
            // 
            this.columnChapterName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnChapterName.DataPropertyName = "Name";
            this.columnChapterName.HeaderText = "チャプター名";
            this.columnChapterName.Name = "columnChapterName";
            this.columnChapterName.ReadOnly = true;
            this.columnChapterName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(IChapters);
            // 
            // contextMenuStripCell
            // 
            this.contextMenuStripCell.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemPlayChapter,
            this.recordTablePerCellToolStripMenuItem,
            this.toolStripMenuItemRecordChapter,
            this.recordSplitToolStripMenuItem});
            this.contextMenuStripCell.Name = "contextMenuStripCell";
            this.contextMenuStripCell.Size = new System.Drawing.Size(234, 114);
            this.contextMenuStripCell.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripCell_Opening);
            // 
            // toolStripMenuItemPlayChapter
            // 
            this.toolStripMenuItemPlayChapter.Name = "toolStripMenuItemPlayChapter";
            this.toolStripMenuItemPlayChapter.Size = new System.Drawing.Size(233, 22);
            this.toolStripMenuItemPlayChapter.Text = "このチャプターを再生(&P)";
            this.toolStripMenuItemPlayChapter.Click += new System.EventHandler(this.toolStripMenuItemPlayChapter_Click);
            // 
            // toolStripMenuItemRecordChapter
            // 
            this.toolStripMenuItemRecordChapter.Name = "toolStripMenuItemRecordChapter";
            this.toolStripMenuItemRecordChapter.Size = new System.Drawing.Size(233, 22);
            this.toolStripMenuItemRecordChapter.Text = "このチャプターを録音(&R)";
            this.toolStripMenuItemRecordChapter.Click += new System.EventHandler(this.toolStripMenuItemRecordChapter_Click);
            // 
            // recordSplitToolStripMenuItem
            // 
            this.recordSplitToolStripMenuItem.Name = "recordSplitToolStripMenuItem";
            this.recordSplitToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.recordSplitToolStripMenuItem.Text = "このチャプターを区切り録音(&B)";
            this.recordSplitToolStripMenuItem.Click += new System.EventHandler(this.recordSplitToolStripMenuItem_Click);
            // 
            // recordTablePerCellToolStripMenuItem
            // 
            this.recordTablePerCellToolStripMenuItem.Name = "recordTablePerCellToolStripMenuItem";
            this.recordTablePerCellToolStripMenuItem.Size = new System.Drawing.Size(233, 22);
            this.recordTablePerCellToolStripMenuItem.Text = "このチャプターをセルごとに録音(&C)";
            this.recordTablePerCellToolStripMenuItem.Click += new System.EventHandler(this.recordTablePerCellToolStripMenuItem_Click);
            // 
            // labelChapter
            // 
            this.labelChapter.AutoSize = true;
            this.labelChapter.Location = new System.Drawing.Point(0, 5);
            this.labelChapter.Name = "labelChapter";
            this.labelChapter.Size = new System.Drawing.Size(90, 12);
            this.labelChapter.TabIndex = 0;
            this.labelChapter.Text = "見出し(チャプター)";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn1.HeaderText = "チャプター名";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ChapterListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelChapter);
            this.Controls.Add(this.dataGridView);
            this.Name = "ChapterListPanel";
            this.Size = new System.Drawing.Size(400, 300);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.contextMenuStripCell.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
