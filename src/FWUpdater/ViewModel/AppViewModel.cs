/*
 * View model for the main window. It builds AppModel and ControllerManager, recomputes
 * AppViewState whenever the connected controller count or the target controller's Charged flag
 * changes, and runs the firmware update off the UI thread. Errors are reported through a message
 * box chosen by culture. _UpdateAppState picks the state from controller count, battery level,
 * version comparison and charge, and leaves it unchanged while the target controller is Updating
 * or Updated. After an update completes or fails, ControllerManager.Reset and WaitningController
 * start the cycle again.
 */
using FWupdater.Common;
using FWupdater.Model;
using FWupdater.View;
using System.Threading.Tasks;
using System.Windows;

namespace FWupdater.ViewModel
{
    class AppViewModel : Notifier
    {
        //
        // view state parameter
        //
        private AppViewState _appViewState;
        public AppViewState AppViewState
        {
            get
            {
                return _appViewState;
            }
            set
            {
                RaisePropertyChanged(ref _appViewState, value);
            }
        }

        public AppModel Model { get; private set; }
        public ControllerManager ControllerManager { get; private set; }
        public AppUpdateViewModel AppUpdateViewModel { get; private set; }
        public AboutAppViewModel AboutAppViewModel { get; private set; }

        public Command UpdateNow { get; }
        public Command UpdateCompleteOK { get; }
        public Command AboutThisApp { get; }

        private Window _appAboutAppWindow;

        /// <summary>
        /// The update is offered only when the app's firmware is newer than the controller's. For
        /// example, app version 5 with controller version 5 or 6 counts as up to date, while
        /// controller version 4 does not.
        /// </summary>
        public bool UpToDate 
        {
            get
            {
                if(Model.FwVersion > ControllerManager.TargetController.FwVersion)
                {
                    return false;
                }
                return true;
            }
        }

        public AppViewModel()
        {
            this.Model = new AppModel();

            // Display error if App error is ocuured.
            if(Model.Error != null)
            {
                // The modal dialog appears before ControllerManager exists. Shutdown only requests
                // an exit, so the rest of the constructor still runs after OK.
                _ShowErrorDialog(Model.Error);
            }

            this.ControllerManager = new ControllerManager();

            // 
            // Change state when the event called.
            //

            this.ControllerManager.AddPropertyChanged(o => ControllerManager.ConnectedControllerCount, (ControllerManager o) =>
            {
                _UpdateAppState();
            });

            // This handler is attached to the TargetController object that exists at construction
            // time.
            this.ControllerManager.TargetController.AddPropertyChanged(o => ControllerManager.TargetController.Charged, (Controller o) =>
            {
                _UpdateAppState();
            });

            this.AppUpdateViewModel = new AppUpdateViewModel(this.Model.AppUpdateModel);

            this.AboutAppViewModel = new AboutAppViewModel(this.Model);

            this.UpdateNow = new Command(async () =>
            {
                await _UpdateFw();
            });

            this.UpdateCompleteOK = new Command(() => {
                _UpdateCompleteOK();
            });

            this.AboutThisApp = new Command(() => {
                _OpenAboutThisApp();
            });
        }

        private void _UpdateAppState()
        {

            // During and after flashing, connection and charge events are ignored, so reconnects
            // caused by the update do not replace the Updating or Complete screen.
            if (ControllerManager.TargetController.State == ControllerState.Updating
               || ControllerManager.TargetController.State == ControllerState.Updated)
            {
                return;
            }

            // The checks run in a fixed order: battery error, then up to date, then charged. For
            // example, level 120 gives BatteryError even when already up to date, and level 50
            // that is not up to date and not charged gives LowBattery.
            if (ControllerManager.ConnectedControllerCount == 1)
            {

                // battery error
                if ((ControllerManager.TargetController.BatteryLevel < 0 || ControllerManager.TargetController.BatteryLevel > 100))
                {
                    this.AppViewState = AppViewState.BatteryError;

                }

                // update not required.
                else if (this.UpToDate)
                {
                    this.AppViewState = AppViewState.UpToDate;
                }

                // update available.
                else if (ControllerManager.TargetController.Charged == true)
                {
                    this.AppViewState = AppViewState.Standby;
                }

                // battery insufficient.
                else
                {
                    this.AppViewState = AppViewState.LowBattery;
                }
            }

            // multiple controller.
            else if (ControllerManager.ConnectedControllerCount > 1)
            {
                this.AppViewState = AppViewState.DetectedMultipleController;
            }

            // waiting
            else if (ControllerManager.ConnectedControllerCount == 0)
            {
                this.AppViewState = AppViewState.WaitningController;
            }
        }

        private async Task _UpdateFw()
        {
            this.AppViewState = AppViewState.Updating;

            // FWUpdate runs on the thread pool so the window stays responsive. The await resumes
            // on the calling context, so the code after it updates the view from the UI thread
            // when the command was invoked there.
            UpdateResult result = await Task.Run(() => ControllerManager.TargetController.FWUpdate(this.Model.FwImage));
            if(result.Error == null)
            {
                // Complete
                this.AppViewState = AppViewState.Complete;
            }
            else
            {
                // The dialog is modal, so the state change and Reset wait until the user dismisses
                // it.
                _ShowErrorDialog(result.Error);

                this.AppViewState = AppViewState.WaitningController;
                ControllerManager.Reset();
            }
        }

        /// <summary>
        /// Until the target controller leaves Updating or Updated, _UpdateAppState ignores events,
        /// so the Complete screen stays until this OK handler resets the manager.
        /// </summary>
        private void _UpdateCompleteOK()
        {
            ControllerManager.Reset();
            this.AppViewState = AppViewState.WaitningController;
        }

        private void _OpenAboutThisApp()
        {
            // Only the exact culture ar-AE opens the Arabic About window. Every other culture gets
            // the default one.
            if(System.Threading.Thread.CurrentThread.CurrentCulture.Name == "ar-AE")
            {
                _appAboutAppWindow = new AboutAppWindowAr(App.AppMainWindow);
            }
            else
            {
                _appAboutAppWindow = new AboutAppWindow(App.AppMainWindow);
            }
            // A new window is created on each call and shown modally over the main window, so this
            // call blocks until that window closes.
            _appAboutAppWindow.ShowDialog();
        }

        private void _ShowErrorDialog(Error error)
        {
            if(System.Threading.Thread.CurrentThread.CurrentCulture.Name == "ar-AE")
            {
                MessageBoxResult dialog = CustomMessageBoxAr.Show(App.AppMainWindow, error.Message, error.Code, false);

                // CloseApp is honored only when the box returns OK. Any other result keeps the
                // application running.
                if (dialog == MessageBoxResult.OK)
                {
                    if (error.CloseApp)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }
            else
            {
                MessageBoxResult dialog = CustomMessageBox.Show(App.AppMainWindow, error.Message, error.Code, false);

                if (dialog == MessageBoxResult.OK)
                {
                    if (error.CloseApp)
                    {
                        Application.Current.Shutdown();
                    }
                }
            }
        }
    }
}
