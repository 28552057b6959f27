using FWupdater.View;
using FWupdater.ViewModel;
using System;
using System.Windows;
using System.Windows.Threading;

namespace FWupdater
{
    /// <summary>
    /// The start of the program: the main window and its view model, and the app-update window
    /// first when the server offers a newer version of this program.
    /// </summary>
    public partial class App : Application
    {
        public static Window AppMainWindow { get; private set; }

        private static Window _appUpdateWindow;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The main window exists before the view model: it owns the error dialog that the view
            // model may show while it starts, and keeps the program open when that dialog closes.
            AppMainWindow = new MainWindow();
            var viewModel = new AppViewModel();
            AppMainWindow.DataContext = viewModel;

            // After a fatal error the view model has already asked for Shutdown, which is queued
            // ahead of this and ends the program before any window opens.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                if(viewModel.Model.NewApplicationAvailable)
                {
                    _appUpdateWindow = new AppUpdateWindow { DataContext = viewModel.AppUpdateViewModel };
                    // Closing the offer with the window's own button brings up the main window too;
                    // queued, so that it doesn't run while Shutdown closes every window.
                    _appUpdateWindow.Closed += (sender, args) => Dispatcher.BeginInvoke(new Action(ShowAppMainWindow));
                    _appUpdateWindow.Show();
                }
                else
                {
                    ShowAppMainWindow();
                }
            }));
        }

        public static void ShowAppMainWindow()
        {
            AppMainWindow.Show();
        }

        public static void CloseAppUpdateWindow()
        {
            _appUpdateWindow?.Close();
        }
    }
}
