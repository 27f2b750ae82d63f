/*
 * Hosts one text-block panel and one table panel and shows at most one of them, chosen by whether
 * the document's current chapter is an ITextBlock or an ITable. InitGUI binds the view settings
 * and InitData binds the DocumentManager, whose CurrentChapter and CurrentText changes drive
 * OpenChapter and SelectText. The shown panel is kept in currentPanel, and InputTag, SetHighlight
 * and ResetHighlight are passed to it, doing nothing while no chapter is shown. Events from both
 * child panels are re-raised as this control's own events. InitGUI must run before a chapter
 * opens, because ShowTextBox and ShowTable read the stored setting.
 */
namespace Cydevex.JukeDoX.Controls
{
  using Cydevex.JukeDoX.Documents;
  using Cydevex.JukeDoX.FileList;
  using Cydevex.JukeDoX.Reading;
  using Cydevex.Voices.Reading;
  using System;
  using System.Drawing;
  using System.Windows.Forms;

  internal partial class DocumentViewPanel : UserControl, IEditStateService
  {
    /// <summary>
    /// The child panel now visible, or null before the first chapter opens and after a null chapter
    /// clears the view.
    /// </summary>
    private IEditStateService currentPanel;
    private DocumentManager document;
    /// <summary>
    /// Last chapter passed to OpenChapter, kept so that a repeated change to the same chapter does
    /// not reload the panel.
    /// </summary>
    private IChapter chaper;
    /// <summary>
    /// Set by InitGUI; read whenever a chapter is shown and whenever a setting changes.
    /// </summary>
    private ViewSetting setting;

    /// <summary>
    /// The designer creates both child panels hidden, so nothing is shown until a chapter arrives
    /// through InitData's subscription.
    /// </summary>
    public DocumentViewPanel()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// 選択セルから再生。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択セルから再生。")]
    public event EventHandler<TableSelectedEventArgs> FromTableSelectionPlay;

    /// <summary>
    /// 選択セルから録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択セルから録音。")]
    public event EventHandler<TableSelectedEventArgs> FromTableSelectionRecord;

    /// <summary>
    /// 選択を辞書登録。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択を辞書登録。")]
    public event EventHandler<TextSelectionEventArgs> RegisterDictionary;

    /// <summary>
    /// 選択セルを再生。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択セルを再生。")]
    public event EventHandler<TableSelectedEventArgs> TableSelectionPlay;

    /// <summary>
    /// 選択セルを録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択セルを録音。")]
    public event EventHandler<TableSelectedEventArgs> TableSelectionRecord;

    /// <summary>
    /// 段落を再生。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落を再生。")]
    public event EventHandler<TextEventArgs> TextPlay;

    /// <summary>
    /// 段落を録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落を録音。")]
    public event EventHandler<TextEventArgs> TextRecord;

    /// <summary>
    /// 段落選択から再生。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落選択から再生。")]
    public event EventHandler<TextSelectionEventArgs> TextSelectionFromPlay;

    /// <summary>
    /// 段落選択から録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落選択から録音。")]
    public event EventHandler<TextSelectionEventArgs> TextSelectionFromRecord;

    /// <summary>
    /// 段落の選択範囲を再生。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落の選択範囲を再生。")]
    public event EventHandler<TextSelectionEventArgs> TextSelectionPlay;

    /// <summary>
    /// 段落の選択範囲を録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("段落の選択範囲を録音。")]
    public event EventHandler<TextSelectionEventArgs> TextSelectionRecord;

    /// <summary>
    /// 選択セルをセルごとに録音。
    /// </summary>
    [System.ComponentModel.Category("JukeDoX")]
    [System.ComponentModel.Description("選択セルをセルごとに録音。")]
    public event EventHandler<TableSelectedEventArgs> TableSelectionPerCellRecord;

    /// <summary>
    /// 初期化。
    /// </summary>
    public void InitGUI(ViewSetting set, TagList tag)
    {
      // Stored before subscribing, because the handler reads this.setting rather than the sender.
      this.setting = set;
      this.setting.PropertyChanged += this.Setting_PropertyChanged;

      // The handler reports only later changes, so the current zoom and image choice are copied to
      // both panels here. For example, a ZoomRatio of 1.5 replaces the designer's 1F.
      float zoom = this.setting.ZoomRatio;
      this.textBlockViewPanel.ZoomFactor = zoom;
      this.tableViewPanel.ZoomFactor = zoom;
      this.textBlockViewPanel.ShowImage = this.setting.ShowImage;
      this.tableViewPanel.ShowImage = this.setting.ShowImage;

      // Both panels get the same tag list whether or not they are visible, so either can be shown
      // later without further setup.
      this.textBlockViewPanel.InitGui(tag);
      this.tableViewPanel.InitGui(tag);
    }

    /// <summary>
    /// 指定されたタグへ入力する。
    /// </summary>
    public void InputTag(string tag, string param)
    {
      // Input is dropped while no chapter is shown.
      this.currentPanel?.InputTag(tag, param);
    }

    /// <summary>
    /// ハイライトセットする。
    /// </summary>
    public void SetHighlight(IReadingInfo readingInfo, int opt)
    {
      // readingInfo and opt are handed unchanged to whichever panel is visible.
      this.currentPanel?.SetHighlight(readingInfo, opt);
    }

    /// <summary>
    /// ハイライトリセットする。
    /// </summary>
    public void ResetHighlight()
    {
      this.currentPanel?.ResetHighlight();
    }

    /// <summary>
    /// 選択セル再生イベントを発生させる。
    /// </summary>
    protected virtual void OnTableSelectionPlay(TableSelectedEventArgs e)
    {
      // Raised with this control as sender, unlike the other forwarded events, which keep the
      // child panel as sender.
      this.TableSelectionPlay?.Invoke(this, e);
    }

    /// <summary>
    /// 選択セル録音イベントを発生させる。
    /// </summary>
    protected virtual void OnTableSelectionRecord(TableSelectedEventArgs e)
    {
      this.TableSelectionRecord?.Invoke(this, e);
    }

    /// <summary>
    /// No chapter is opened here; the view stays empty until the manager reports a CurrentChapter
    /// change.
    /// </summary>
    internal void InitData(DocumentManager docman)
    {
      this.document = docman;
      this.document.PropertyChanged += this.Document_PropertyChanged;
    }

    /// <summary>
    /// Property names are matched as literal strings and any other name is ignored. Hidden panels
    /// are updated too, so a panel shown later already has the current zoom, font and image choice.
    /// </summary>
    private void Setting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "ZoomRatio":
          {
            float zoom = this.setting.ZoomRatio;
            this.textBlockViewPanel.ZoomFactor = zoom;
            this.tableViewPanel.ZoomFactor = zoom;
            break;
          }
        case "TextFont":
          {
            Font font = this.setting.TextFont;
            this.textBlockViewPanel.TextFont = font;
            this.tableViewPanel.TextFont = font;
            break;
          }
        case "ShowImage":
          {
            this.textBlockViewPanel.ShowImage = this.setting.ShowImage;
            this.tableViewPanel.ShowImage = this.setting.ShowImage;
            break;
          }
      }
    }

    /// <summary>
    /// A single event carries one property name, so at most one of the two branches runs per
    /// notification.
    /// </summary>
    private void Document_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "CurrentChapter")
      {
        this.OpenChapter(this.document.CurrentChapter);
      }
      if (e.PropertyName == "CurrentText")
      {
        this.SelectText(this.document.CurrentText);
      }
    }

    private void OpenChapter(IChapter c)
    {
      // Interface references are compared by reference, so notifying the same chapter again, or
      // null twice, leaves the panels untouched.
      if (this.chaper == c)
      {
        return;
      }

      // Recorded before the type checks, so a chapter that is neither ITextBlock nor ITable is
      // remembered but leaves the previous panel and currentPanel as they were.
      this.chaper = c;

      if (c == null)
      {
        this.ClearDocViewPanel();
      }
      else if (c is ITextBlock)
      {
        this.ShowTextBox(c);
      }
      else if (c is ITable)
      {
        this.ShowTable(c);
      }
    }

    /// <summary>
    /// Each panel is reset with no argument and hidden inside its own SuspendAll/ResumeAll pair;
    /// clearing currentPanel makes the delegated calls no-ops.
    /// </summary>
    private void ClearDocViewPanel()
    {
      this.textBlockViewPanel.SuspendAll();
      this.textBlockViewPanel.Reset();
      this.textBlockViewPanel.Visible = false;
      this.textBlockViewPanel.ResumeAll();

      this.tableViewPanel.SuspendAll();
      this.tableViewPanel.Reset();
      this.tableViewPanel.Visible = false;
      this.tableViewPanel.ResumeAll();

      this.currentPanel = null;
    }

    /// <summary>
    /// The table panel is hidden and reset first, then the chapter is loaded into the text panel.
    /// Zoom and font are re-applied from setting here, so setting must already be assigned. For
    /// example, with ZoomRatio 1.5 the text panel shows the chapter at 1.5 even if it was hidden
    /// when the ratio last changed.
    /// </summary>
    private void ShowTextBox(IChapter e)
    {
      this.tableViewPanel.SuspendAll();
      this.tableViewPanel.Reset();
      this.tableViewPanel.Visible = false;
      this.tableViewPanel.ResumeAll();

      this.textBlockViewPanel.SuspendAll();
      this.textBlockViewPanel.Reset(e as ITextBlock);
      this.textBlockViewPanel.ZoomFactor = this.setting.ZoomRatio;
      this.textBlockViewPanel.TextFont = this.setting.TextFont;
      this.textBlockViewPanel.Visible = true;
      this.textBlockViewPanel.ResumeAll();

      this.currentPanel = this.textBlockViewPanel;
    }

    /// <summary>
    /// Mirror of ShowTextBox with the roles of the two panels swapped; currentPanel ends pointing
    /// at the table panel.
    /// </summary>
    private void ShowTable(IChapter e)
    {
      this.textBlockViewPanel.SuspendAll();
      this.textBlockViewPanel.Reset();
      this.textBlockViewPanel.Visible = false;
      this.textBlockViewPanel.ResumeAll();

      this.tableViewPanel.SuspendAll();
      this.tableViewPanel.Reset(e as ITable);
      this.tableViewPanel.ZoomFactor = this.setting.ZoomRatio;
      this.tableViewPanel.TextFont = this.setting.TextFont;
      this.tableViewPanel.Visible = true;
      this.tableViewPanel.ResumeAll();

      this.currentPanel = this.tableViewPanel;
    }

    /// <summary>
    /// Routing depends on the text's type, not on which panel is visible: a DocumentTableCell goes
    /// to the table panel's SelectCell, every other DocumentText goes to the text panel, and null
    /// is skipped.
    /// </summary>
    private void SelectText(DocumentText ct)
    {
      if (ct == null)
      {
        // IGNORE
      }
      else if (ct is DocumentTableCell)
      {
        var cell = ct as DocumentTableCell;
        this.tableViewPanel.SelectCell(cell);
      }
      else
      {
        this.textBlockViewPanel.SelectText(ct);
      }
    }

    /// <summary>
    /// These forwarding handlers keep the child panel as sender so subscribers can tell which panel
    /// raised the action.
    /// </summary>
    private void tableViewPanel_FromTableSelectionPlay(object sender, TableSelectedEventArgs e)
    {
      this.FromTableSelectionPlay?.Invoke(sender, e);
    }

    private void tableViewPanel_FromTableSelectionRecord(object sender, TableSelectedEventArgs e)
    {
      this.FromTableSelectionRecord?.Invoke(sender, e);
    }

    private void tableViewPanel_ParagraphPlay(object sender, TextEventArgs e)
    {
      this.TextPlay?.Invoke(sender, e);
    }

    private void tableViewPanel_ParagraphRecord(object sender, TextEventArgs e)
    {
      this.TextRecord?.Invoke(sender, e);
    }

    private void tableViewPanel_ParagraphSelectionPlay(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionPlay?.Invoke(sender, e);
    }

    private void tableViewPanel_ParagraphSelectionRecord(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionRecord?.Invoke(sender, e);
    }

    private void tableViewPanel_RegisterDictionary(object sender, TextSelectionEventArgs e)
    {
      this.RegisterDictionary?.Invoke(sender, e);
    }

    /// <summary>
    /// Routed through the overridable OnTableSelectionPlay, which raises the event with this
    /// control as sender.
    /// </summary>
    private void tableViewPanel_TableSelectionPlay(object sender, TableSelectedEventArgs e)
    {
      this.OnTableSelectionPlay(e);
    }

    /// <summary>
    /// Same routing as TableSelectionPlay, using OnTableSelectionRecord.
    /// </summary>
    private void tableViewPanel_TableSelectionRecord(object sender, TableSelectedEventArgs e)
    {
      this.OnTableSelectionRecord(e);
    }

    /// <summary>
    /// The text panel's play and record events feed the same public events as the table panel's, so
    /// subscribers cannot tell them apart except by sender.
    /// </summary>
    private void textBlockViewPanel_ParagraphPlay(object sender, TextEventArgs e)
    {
      this.TextPlay?.Invoke(sender, e);
    }

    private void textBlockViewPanel_ParagraphRecord(object sender, TextEventArgs e)
    {
      this.TextRecord?.Invoke(sender, e);
    }

    private void textBlockViewPanel_ParagraphSelectionPlay(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionPlay?.Invoke(sender, e);
    }

    private void textBlockViewPanel_ParagraphSelectionRecord(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionRecord?.Invoke(sender, e);
    }

    /// <summary>
    /// Dictionary registration from either panel reaches the same RegisterDictionary event.
    /// </summary>
    private void textBlockViewPanel_RegisterDictionary(object sender, TextSelectionEventArgs e)
    {
      this.RegisterDictionary?.Invoke(sender, e);
    }

    /// <summary>
    /// InitializeComponent wires only the text-block panel to TextSelectionFromPlay and
    /// TextSelectionFromRecord, so these two events come from that panel alone.
    /// </summary>
    private void textBlockViewPanel_TextSelectionFromPlay(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionFromPlay?.Invoke(sender, e);
    }

    private void textBlockViewPanel_TextSelectionFromRecord(object sender, TextSelectionEventArgs e)
    {
      this.TextSelectionFromRecord?.Invoke(sender, e);
    }

    /// <summary>
    /// Per-cell recording is wired only from the table panel and keeps it as sender.
    /// </summary>
    private void tableViewPanel_TableSelectionPerCellRecord(object sender, TableSelectedEventArgs e)
    {
      this.TableSelectionPerCellRecord?.Invoke(sender, e);
    }
  }
}
