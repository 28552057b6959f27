/*
 * Downloads the newer application installer from the CDN into INSTALLER_DIST, publishing percent
 * progress and an AppUpdateState, then starts the installer and shuts the application down. A
 * one-second DispatcherTimer counts _timeout down, and each progress event resets it, so a
 * download that stalls past 30 seconds is cancelled. The completion handler tells that local
 * timeout apart from a user cancel by whether _timeout went negative. Network failures are mapped
 * to an error-message id in ErrorCode.
 */
using FWupdater.Common;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace FWupdater.Model
{
    internal class AppUpdateModel : Notifier
    {
        private AppUpdateState _appUpdateState;
        public AppUpdateState AppUpdateState
        {
            get => _appUpdateState;
            set => RaisePropertyChanged(ref _appUpdateState, value);

        }

        private int _progress;
        public int Progress
        {
            get => _progress;
            set => RaisePropertyChanged(ref _progress, value);
        }


        private WebClient _webClient;

        /// <summary>
        /// Version string from AppInfo, used as a folder name in the installer URI.
        /// </summary>
        private string _latestVersion = "";

        private readonly int TIMEOUT_SEC = 30;
        private DispatcherTimer _timer;
        private int _timeout;

        private string _errorCode;
        public string ErrorCode
        {
            get => _errorCode;
            private set => RaisePropertyChanged(ref _errorCode, value);
        }


        public AppUpdateModel(AppInfo info)
        {
            _latestVersion = info.ApplicationLatestVersion;
        }


        /// <summary>
        /// Declared async void, so the caller cannot await it; results arrive only through the
        /// completion handler's state changes.
        /// </summary>
        public async void DownloadInstallerBinaryAsync()
        {
            AppUpdateState = AppUpdateState.Downloading;
            await Task.Delay(200);  // Wait run async

            var uri = new Uri(Const.CDN_ROOT + Const.INSTALLER_DIR + _latestVersion + "/" + Const.FWUPDATERINSTALLER_EXE);
            string path = Const.INSTALLER_DIST;

            if(!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
            }

            // Example: with no progress events, the ticks take _timeout from 30 down to -1 on the
            // 31st second, which cancels the download.
            _timeout = TIMEOUT_SEC;
            _timer = new DispatcherTimer(DispatcherPriority.Normal);
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            _timer.Start();
            _timer.Tick += (sender, e) => _Count();

            _webClient = new ShortTimeWebClient();
            _webClient.DownloadProgressChanged += _webClient_DownloadProgressChanged;
            _webClient.DownloadFileCompleted += _webClient_DownloadFileCompletedAsync;
            _webClient.DownloadFileAsync(uri, path);
        }

        /// <summary>
        /// Keeps calling CancelAsync on every tick after expiry until the completion handler stops
        /// the timer.
        /// </summary>
        private void _Count()
        {
            _timeout--;

            if(_timeout < 0)
            {
                if(_webClient != null)
                {
                    _webClient.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Does nothing before a download starts. A cancel here leaves _timeout non-negative, so
        /// completion reports Cancel rather than Error.
        /// </summary>
        public void CancelDownload()
        {
            if(_webClient == null)
            {
                return;
            }

            _webClient.CancelAsync();
        }

        private void _webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Progress = e.ProgressPercentage;
            // Resetting on each event makes the timeout measure inactivity, so a slow but steady
            // download never expires.
            _timeout = TIMEOUT_SEC;
        }

        /// <summary>
        /// Stops the timer first so no further cancel runs. It then sets exactly one outcome: Error
        /// for a local timeout or network failure, Cancel for a user cancel, or launching the
        /// installer on success.
        /// </summary>
        private async void _webClient_DownloadFileCompletedAsync(object sender, AsyncCompletedEventArgs e)
        {
            _timer.Stop();

            if(e.Cancelled)
            {
                if(_timeout < 0)
                {
                    ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_LOCAL_TIMEOUT];
                    AppUpdateState = AppUpdateState.Error;
                }
                else
                {
                    AppUpdateState = AppUpdateState.Cancel;
                }
            }
            // エラーが発生した場合
            else if(e.Error != null)
            {
                // Example: a DNS lookup failure gives NameResolutionFailure and the
                // name-resolution id. Statuses not listed fall through to the other-server-error
                // id.
                switch(((WebException)e.Error).Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_CONNECT_FAILURE];
                        break;
                    case WebExceptionStatus.Timeout:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_TIMEOUT];
                        break;
                    case WebExceptionStatus.NameResolutionFailure:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_NAME_RESOLUTION_FAILURE];
                        break;
                    case WebExceptionStatus.TrustFailure:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_TRUST_FAILURE];
                        break;
                    case WebExceptionStatus.ProtocolError:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_PROTCOL_ERROR];
                        break;
                    case WebExceptionStatus.UnknownError:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_SAVE_FAIRURE];
                        break;
                    default:
                        ErrorCode = Error.ErrorDictionary[AppErrorCode.APP_INSTALLER_DL_OTHER_SERVER_ERROR];
                        break;
                }

                AppUpdateState = AppUpdateState.Error;
            }
            else
            {
                await Task.Delay(1000);  // Wait run async

                Process p = new Process();
                p.StartInfo.FileName = Const.INSTALLER_DIST;
                p.EnableRaisingEvents = true;

                try
                {
                    // A failed start is ignored; the application shuts down either way.
                    p.Start();
                }
                catch(Exception)
                {
                    // Error Ignore
                }

                Application.Current.Shutdown();
            }

            _webClient.Dispose();
        }
    }
}
