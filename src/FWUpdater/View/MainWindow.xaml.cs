using System.Windows;

namespace FWupdater.View
{
    /// <summary>
    /// Shows the screen of the AppViewModel's current AppViewState.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
