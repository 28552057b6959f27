/*
 * Builds the updater's startup state while a wait cursor is shown. It reads an info JSON from the
 * CDN to learn the latest application and firmware versions, then loads the local firmware image,
 * first downloading a newer one when the published version is higher. _CheckVersionsInfo must run
 * before _LoadFwBinary, because the latter reads the Online flag and AppInfo that the former sets.
 * FwVersion 0 marks that no usable image was loaded, and Error then carries a fatal error. An
 * AppUpdateModel exists only when a newer application is published.
 */
using FWupdater.Common;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Input;

namespace FWupdater
{
    /// <summary>
    /// States of the application self-update download. UpdateAvailable is the first member, so it
    /// is the initial value of a new AppUpdateModel; that class's download code sets the other
    /// three.
    /// </summary>
    public enum AppUpdateState
    {
        UpdateAvailable,
        Downloading,
        Cancel,
        Error,
    }
}

namespace FWupdater.Model
{
    internal class AppModel : Notifier
    {
        public AppUpdateModel AppUpdateModel { get; private set; }

        public string AppName
        {
            get { return ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute))).Title; }
        }
        public string AppVersion
        {
            get => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }
        public string AppCopyright
        {
            get { return ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute))).Copyright; }
        }

        /// <summary>
        /// True only after the info JSON was read and no newer application exists; it gates the
        /// firmware download.
        /// </summary>
        public bool Online { get; private set; }
        public bool NewApplicationAvailable { get; private set; }
        public AppInfo AppInfo { get; private set; }
        public byte[] FwImage { get; private set; }
        public ushort FwVersion { get; private set; }


        private Error _error;
        public Error Error
        {
            get => _error;
            private set => RaisePropertyChanged(ref _error, value);
        }


        public AppModel()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            _CheckVersionsInfo();
            _LoadFwBinary();
            Mouse.OverrideCursor = null;

            if(NewApplicationAvailable)
            {
                AppUpdateModel = new AppUpdateModel(AppInfo);
            }
        }

        private void _CheckVersionsInfo()
        {
            var uri = new Uri(Const.CDN_ROOT + Const.INFO_JSON);

            using(var client = new WebClient())
            {
                try
                {
                    // Set before the request so that any failure in reading, deserialising or
                    // version parsing lands in the catch and clears it.
                    Online = true;
                    using(var stream = client.OpenRead(uri))
                    {
                        var ser = new DataContractJsonSerializer(typeof(AppInfo));
                        AppInfo = (AppInfo)ser.ReadObject(stream);
                    }

                    if(Version.Parse(AppInfo.ApplicationLatestVersion) > Version.Parse(AppVersion))
                    {
                        NewApplicationAvailable = true;
                        Online = false;
                    }
                }
                catch(Exception)
                {
                    // Not Error
                    Online = false;
                }
            }
        }

        private void _LoadFwBinary()
        {
            // 読み込み
            _LoadLocalFwBinary();

            // FWの最新データが存在する && FWのダウンロードの必要がある
            if(Online && Convert.ToUInt16(AppInfo.FwUpdate0004LatestVersion, 16) > FwVersion)
            {
                // The published firmware version is a hex string, so "0110" becomes 0x0110 and is
                // compared with the version read from the local image. A local FwVersion of 0
                // triggers the download for any nonzero published version.
                _DownloadFwBinary();
                // Clears a size error from the first read so only the reload's outcome counts. If
                // the download failed, the reload reads the old file again.
                Error = null;
                _LoadLocalFwBinary();   // 再読み込み
            }

            // アプリケーションに同梱のFWバイナリと, ダウンロードしたFWバイナリが共に読み込めなかった場合
            if(FwVersion == 0 && Error == null)
            {
                // Reached when FwVersion is still 0 and no size error was set, for example when
                // the file was missing or unreadable. A size error keeps its own message.
                Error = new Error(Error.ErrorDictionary[AppErrorCode.FW_BINARY_NOT_FOUND], (string)Application.Current.Resources["msgid_error_generic"], true);
            }
        }

        private void _DownloadFwBinary()
        {
            var uri = new Uri(Const.CDN_ROOT + Const.FWUPDATE0004_DIR + AppInfo.FwUpdate0004LatestVersion + "/" + Const.FWUPDATE0004_BIN);

            string path = Const.CONTROLLER_FW_BIN_DIST;
            // Downloads into a sibling ".download" file and copies it over the image only after
            // the transfer finishes, so a failed transfer leaves the existing image in place.
            // Failures are swallowed and the local file is used.
            string downloadPath = path + ".download";

            if(!Directory.Exists(Path.GetDirectoryName(path)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));

            }

            using(var client = new ShortTimeWebClient())
            {
                try
                {
                    client.DownloadFile(uri, downloadPath);
                    File.Copy(downloadPath, path, true);
                    File.Delete(downloadPath);
                }
                catch(Exception)
                {
                    // Not Error
                    // Local file will be used
                }
            }
        }

        /// <summary>
        /// Reads the whole file into FwImage and requires its length to equal
        /// CONTROLLER_FW_BIN_SIZE. Exceptions such as a missing file only zero FwVersion and leave
        /// Error unset, which lets _LoadFwBinary report the not-found error.
        /// </summary>
        private void _LoadLocalFwBinary()
        {
            try
            {
                using(var fs = new FileStream(Const.CONTROLLER_FW_BIN_DIST, FileMode.Open, FileAccess.Read))
                {
                    using(var reader = new BinaryReader(fs))
                    {
                        using(var memStream = new MemoryStream())
                        {
                            reader.BaseStream.CopyTo(memStream);
                            FwImage = memStream.ToArray();

                            if(FwImage.Length != Const.CONTROLLER_FW_BIN_SIZE)
                            {
                                Error = new Error(Error.ErrorDictionary[AppErrorCode.FW_BINARY_INVALID_SIZE], (string)Application.Current.Resources["msgid_error_generic"], true);
                                FwVersion = 0;
                                return;
                            }

                            // The version is stored little-endian at offsets 0x78 and 0x79: byte
                            // 0x10 at 0x78 and 0x01 at 0x79 give 0x0110.
                            ushort hi = (ushort)(FwImage[0x79] << 8);
                            ushort lo = FwImage[0x78];
                            FwVersion = (ushort)(hi + lo);

                        }
                    }
                }
            }
            catch
            {
                FwVersion = 0;
            }
        }
    }
}
