/*
 * Connects the update window's buttons to AppUpdateModel. Accepting, or declining to cancel,
 * starts the installer download, and Cancel asks the model to stop it. Confirming the cancel
 * resets progress, deletes the installer file and returns to UpdateAvailable. Declining the update
 * or acknowledging an error shows the main window and closes the update window. All view state
 * lives in the model's AppUpdateState, which AppUpdateStateToDataTemplete turns into the displayed
 * template.
 */
using System;
using System.IO;

using FWupdater.Common;
using FWupdater.Model;

namespace FWupdater.ViewModel
{
    class AppUpdateViewModel : Notifier
    {
        public AppUpdateModel Model { get; private set; }
        public Command UpdateApplicationYes { get; }
        public Command UpdateApplicationNo { get; }
        public Command DownloadCancel { get; }
        public Command DownloadCancelYes { get; }
        public Command DownloadCancelNo { get; }
        public Command ErrorOK { get; }

        public AppUpdateViewModel(AppUpdateModel model)
        {
            this.Model = model;

            this.UpdateApplicationYes = new Command(() => {
                this._DownloadApplicationInstaller();
            });

            this.UpdateApplicationNo = new Command(() => {
                this._ExitUpdateApplication();
            });

            this.DownloadCancel = new Command(() => {
                this._DownloadCancel();
            });

            this.DownloadCancelYes = new Command(() => {
                this._BackToUpdateAvailable();
            });

            // Answering No to the cancel prompt calls the same download method as
            // UpdateApplicationYes.
            this.DownloadCancelNo = new Command(() => {
                this._DownloadApplicationInstaller();
            });

            this.ErrorOK = new Command(() => {
                this._ExitUpdateApplication();
            });
        }

        private void _DownloadApplicationInstaller()
        {
            this.Model.DownloadInstallerBinaryAsync();
        }

        private void _ExitUpdateApplication()
        {
            App.ShowAppMainWindow();
            App.CloseAppUpdateWindow();
        }

        private void _BackToUpdateAvailable()
        {
            // Progress is reset so that returning to UpdateAvailable and downloading again does
            // not start from a stale value.
            this.Model.Progress = 0;

            // File.Delete does nothing if the file is absent, but it throws if the file is in use
            // or its directory does not exist, and then the state change below is skipped.
            File.Delete(Const.INSTALLER_DIST);

            this.Model.AppUpdateState = AppUpdateState.UpdateAvailable;
        }

        private void _DownloadCancel()
        {
            this.Model.CancelDownload();
        }
    }
}
