using System.Windows;

namespace FWupdater.View
{
    /// <summary>
    /// Shows the screen of the AppUpdateViewModel's current AppUpdateState.
    /// </summary>
    public partial class AppUpdateWindow : Window
    {
        public AppUpdateWindow()
        {
            InitializeComponent();
        }
    }
}
