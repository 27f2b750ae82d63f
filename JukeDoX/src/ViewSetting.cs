/*
 * Holds view options (image display, text font, zoom ratio) and raises PropertyChanged with the
 * property's name only when a setter changes the stored value.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX
{
  public class ViewSetting: System.ComponentModel.INotifyPropertyChanged
  {
    private bool _ShowImage;

    public bool ShowImage
    {
      get
      {
        return _ShowImage;
      }
      set
      {
        if (value == _ShowImage)
          return;

        _ShowImage = value;
        RaisePropertyChanged();
      }
    }

    private Font _TextFont;

    public Font TextFont
    {
      get
      {
        return _TextFont;
      }
      set
      {
        // Fonts are compared by reference, so assigning a new Font with identical properties still
        // stores it and raises the event.
        if (value == _TextFont)
          return;

        _TextFont = value;
        RaisePropertyChanged();
      }
    }

    float _ZoomRatio;

    public float ZoomRatio
    {
      get
      {
        return _ZoomRatio;
      }

      set
      {
        // Only a float rounding difference counts as no change; from 1.0, setting 1.2 is stored
        // and raised, as is each 0.5 step of the zoom menu.
        if (Math.Abs(value - _ZoomRatio) < 0.001f)
          return;

        _ZoomRatio = value;
        RaisePropertyChanged();
      }
    }

    #region INotifyPropertyChanged Members

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// CallerMemberName supplies the calling setter's name, for example ZoomRatio, so listeners can
    /// tell which setting changed.
    /// </summary>
    protected virtual void RaisePropertyChanged([CallerMemberName] string name = "")
    {
      // With no subscribers the event field is null, so raising is skipped.
      if (PropertyChanged == null)
        return;

      this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
    }

    #endregion INotifyPropertyChanged Members
  }
}
