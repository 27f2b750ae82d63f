using System.ComponentModel;

namespace Cydevex.JukeDoX
{
  /// <summary>
  /// The reading options (読上設定). It holds none yet: the reading code adds the options it reads,
  /// each raising PropertyChanged like ViewSetting, and SettingManager saves them with the rest.
  /// </summary>
  public class ReadingSetting : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void RaisePropertyChanged(string name)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
  }
}
