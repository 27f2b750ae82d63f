using System.ComponentModel;
using Cydevex.JukeDoX.Playback;

namespace Cydevex.JukeDoX
{
  /// <summary>
  /// The reading options (読上設定) that the reading code reads, each raising PropertyChanged like
  /// ViewSetting; SettingManager saves them with the rest.
  /// </summary>
  public class ReadingSetting : INotifyPropertyChanged
  {
    private XlsxReadmode _TableReadmode = XlsxReadmode.RowFirst;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// 表の章を読む順 (行ごと、列ごと)。選択したセルは選択の順で読む。
    /// </summary>
    public XlsxReadmode TableReadmode
    {
      get
      {
        return _TableReadmode;
      }
      set
      {
        if (value == _TableReadmode)
          return;

        _TableReadmode = value;
        RaisePropertyChanged(nameof(TableReadmode));
      }
    }

    protected virtual void RaisePropertyChanged(string name)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
  }
}
