using System.Windows;

namespace Cydevex.Voices.Nuance.GUI.View
{
    /// <summary>NuanceDictionaryView.xaml に対するインタラクション ロジック</summary>
    public partial class NuanceDictionaryView : Window
    {
        public NuanceDictionaryView()
        {
            this.InitializeComponent();
        }
    }
}
