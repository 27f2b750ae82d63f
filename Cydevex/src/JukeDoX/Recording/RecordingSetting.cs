using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cydevex.JukeDoX.Recording
{
    /// <summary>
    /// 録音の設定。保存設定ページ (SaveSettingPanel) が双方向に結びつく。
    /// </summary>
    public class RecordingSetting : INotifyPropertyChanged
    {
        private bool _RecordPerChapter = false;
        private double _ChapterSilence = 1.0;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 章ごとに別のファイルへ録音する。
        /// </summary>
        public bool RecordPerChapter { get { return _RecordPerChapter; } set { Set(ref _RecordPerChapter, value); } }

        /// <summary>
        /// 各章の後に入れる無音の長さ (秒)。
        /// </summary>
        public double ChapterSilence { get { return _ChapterSilence; } set { Set(ref _ChapterSilence, value); } }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = "")
        {
            if (Equals(field, value)) { return; }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
