namespace Cydevex.JukeDoX.Controls
{
  internal partial class DocumentViewPanel
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.textBlockViewPanel = new Cydevex.JukeDoX.Controls.TextBlockViewPanel();
      this.tableViewPanel = new Cydevex.JukeDoX.Controls.TableViewPanel();
      this.SuspendLayout();
      //
      // textBlockViewPanel
      //
      this.textBlockViewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBlockViewPanel.Location = new System.Drawing.Point(0, 0);
      this.textBlockViewPanel.Name = "textBlockViewPanel";
      this.textBlockViewPanel.ShowImage = true;
      this.textBlockViewPanel.Size = new System.Drawing.Size(600, 600);
      this.textBlockViewPanel.TabIndex = 0;
      this.textBlockViewPanel.TextFont = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.textBlockViewPanel.Visible = false;
      this.textBlockViewPanel.ZoomFactor = 1F;
      this.textBlockViewPanel.RegisterDictionary += new System.EventHandler<TextSelectionEventArgs>(this.textBlockViewPanel_RegisterDictionary);
      this.textBlockViewPanel.TextPlay += new System.EventHandler<TextEventArgs>(this.textBlockViewPanel_ParagraphPlay);
      this.textBlockViewPanel.TextRecord += new System.EventHandler<TextEventArgs>(this.textBlockViewPanel_ParagraphRecord);
      this.textBlockViewPanel.TextSelectionFromPlay += new System.EventHandler<TextSelectionEventArgs>(this.textBlockViewPanel_TextSelectionFromPlay);
      this.textBlockViewPanel.TextSelectionFromRecord += new System.EventHandler<TextSelectionEventArgs>(this.textBlockViewPanel_TextSelectionFromRecord);
      this.textBlockViewPanel.TextSelectionPlay += new System.EventHandler<TextSelectionEventArgs>(this.textBlockViewPanel_ParagraphSelectionPlay);
      this.textBlockViewPanel.TextSelectionRecord += new System.EventHandler<TextSelectionEventArgs>(this.textBlockViewPanel_ParagraphSelectionRecord);
      //
      // tableViewPanel
      //
      this.tableViewPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tableViewPanel.Location = new System.Drawing.Point(0, 0);
      this.tableViewPanel.Name = "tableViewPanel";
      this.tableViewPanel.ShowImage = true;
      this.tableViewPanel.Size = new System.Drawing.Size(600, 600);
      this.tableViewPanel.TabIndex = 1;
      this.tableViewPanel.TextFont = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      this.tableViewPanel.Visible = false;
      this.tableViewPanel.ZoomFactor = 1F;
      this.tableViewPanel.FromTableSelectionPlay += new System.EventHandler<TableSelectedEventArgs>(this.tableViewPanel_FromTableSelectionPlay);
      this.tableViewPanel.FromTableSelectionRecord += new System.EventHandler<TableSelectedEventArgs>(this.tableViewPanel_FromTableSelectionRecord);
      this.tableViewPanel.RegisterDictionary += new System.EventHandler<TextSelectionEventArgs>(this.tableViewPanel_RegisterDictionary);
      this.tableViewPanel.TableSelectionPlay += new System.EventHandler<TableSelectedEventArgs>(this.tableViewPanel_TableSelectionPlay);
      this.tableViewPanel.TableSelectionRecord += new System.EventHandler<TableSelectedEventArgs>(this.tableViewPanel_TableSelectionRecord);
      this.tableViewPanel.TextPlay += new System.EventHandler<TextEventArgs>(this.tableViewPanel_ParagraphPlay);
      this.tableViewPanel.TextRecord += new System.EventHandler<TextEventArgs>(this.tableViewPanel_ParagraphRecord);
      this.tableViewPanel.TextSelectionPlay += new System.EventHandler<TextSelectionEventArgs>(this.tableViewPanel_ParagraphSelectionPlay);
      this.tableViewPanel.TextSelectionRecord += new System.EventHandler<TextSelectionEventArgs>(this.tableViewPanel_ParagraphSelectionRecord);
      this.tableViewPanel.TableSelectionPerCellRecord += new System.EventHandler<TableSelectedEventArgs>(this.tableViewPanel_TableSelectionPerCellRecord);
      //
      // DocumentViewPanel
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.textBlockViewPanel);
      this.Controls.Add(this.tableViewPanel);
      this.Name = "DocumentViewPanel";
      this.Size = new System.Drawing.Size(600, 600);
      this.ResumeLayout(false);
    }

    #endregion Component Designer generated code

    private TextBlockViewPanel textBlockViewPanel;
    private TableViewPanel tableViewPanel;
  }
}
