/*
 * Tracks one controller's identity, battery and firmware version, refreshed from the poll loop
 * through UpdateInfo. It runs a firmware update through LibFWupdater in a fixed order: start,
 * chunked write, verify, finalize, then wait for the same controller to reconnect. Failures go
 * through _Error into the shared _updateResult, and FWUpdate returns that result at the first step
 * that leaves an Error. The Bluetooth address captured in UpdateInfo identifies the controller
 * after it reboots. The externally set Pause flag holds the steps and suppresses error recording
 * while it is set.
 */
using FWupdater.Common;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace FWupdater
{
    /// <summary>
    /// Updating and Updated are set only by FWUpdate, and while the controller is in either state
    /// ControllerManager stops refreshing it.
    /// </summary>
    public enum ControllerState
    {
        Disconnected,
        Standby,
        Updating,
        Updated,
    }
}

namespace FWupdater.Model
{
    internal class Controller : Notifier
    {
        /// <summary>
        /// -1 means no controller; UpdateInfo treats any handle of 0 or below as disconnected.
        /// </summary>
        public int Handle { get; private set; } = -1;

        private ControllerState _state = ControllerState.Standby;
        public ControllerState State
        {
            get => _state;
            private set => RaisePropertyChanged(ref _state, value);
        }

        private string _name = "";
        public string Name
        {
            get => _name;
            private set => RaisePropertyChanged(ref _name, value);
        }

        private ushort _fwVersion;
        public ushort FwVersion
        {
            get => _fwVersion;
            private set => RaisePropertyChanged(ref _fwVersion, value);
        }
        /// <summary>
        /// Four uppercase hex digits, so 0x0110 gives "0110".
        /// </summary>
        public string FwVersionString
        {
            get => FwVersion.ToString("X4");
        }

        private int _batteryLevel;
        public int BatteryLevel
        {
            get => _batteryLevel;
            private set => RaisePropertyChanged(ref _batteryLevel, value);
        }

        private bool _charged;
        public bool Charged
        {
            get => _charged;
            private set => RaisePropertyChanged(ref _charged, value);
        }

        private float _updateProgress;
        public float UpdateProgress
        {
            get => _updateProgress;
            private set => RaisePropertyChanged(ref _updateProgress, value);
        }

        /// <summary>
        /// Polled by the update steps, which wait while it is true; _Error also drops errors while
        /// it is set.
        /// </summary>
        public bool Pause { get; set; }

        private byte[] _btAddress = new byte[Const.BTADDRESS_SIZE];

        /// <summary>
        /// A positive handle refreshes the fields from the library and captures the Bluetooth
        /// address; any other handle resets everything to disconnected defaults. Name is assigned
        /// only for wireless controllers, so otherwise it keeps its previous value.
        /// </summary>
        public void UpdateInfo(int handle)
        {
            if(0 < handle)
            {
                State = ControllerState.Standby;
                Handle = handle;
                if(LibFWupdater.IsWirelessController(Handle))
                {
                    Name = (string)Application.Current.Resources["msgid_dualsense_wireless_controller"];
                }
                FwVersion = LibFWupdater.GetFWVersion(Handle);
                BatteryLevel = LibFWupdater.GetBatteryLevel(Handle);
                // Only a level strictly above the threshold counts as charged; a level equal to it
                // does not.
                Charged = BatteryLevel <= Const.BATTERY_THRESHOLD ? false : true;
                LibFWupdater.GetBTAddress(handle, ref _btAddress[0]);
            }
            else
            {
                State = ControllerState.Disconnected;
                Handle = -1;
                Name = "";
                FwVersion = 0;
                BatteryLevel = 0;
                Charged = false;
                _btAddress = Enumerable.Repeat((byte)0, Const.BTADDRESS_SIZE).ToArray();
            }
        }

        public async Task<UpdateResult> FWUpdate(byte[] updateImage)
        {
            State = ControllerState.Updating;

            // Created before the background counter starts, because that loop reads its Error.
            _updateResult = new UpdateResult()
            {
                PreviousVersion = this.FwVersion
            };

            Pause = false;
            UpdateProgress = 0;

            // Fire-and-forget counter that raises UpdateProgress while the blocking StartUpdate
            // call runs.
            Task.Run(() => _CountUpDuringVerifyHeader()).NoAwait();

            _StartUpdate(updateImage);
            if(_updateResult.Error != null)
            {
                return _updateResult;
            }

            while(Pause) { await Task.Delay(100); }

            // The counter loops while progress is at most 25, so its last step lands on 27.5.
            // Pinning the value here gives the write phase the same starting point whether or not
            // the counter finished.
            UpdateProgress = 27.5f;

            _WriteUpdateImage(updateImage);
            if(_updateResult.Error != null)
            {
                return _updateResult;
            }

            UpdateProgress = 100f;

            _VerifyUpdateImage();
            if(_updateResult.Error != null)
            {
                return _updateResult;
            }

            await _FinalizeUpdate();
            if(_updateResult.Error != null)
            {
                return _updateResult;
            }

            UpdateProgress = 100;
            await Task.Delay(100);

            State = ControllerState.Updated;
            return _updateResult;
        }

        /// <summary>
        /// Stops when the update pauses, an error is recorded, or progress passes 25. Starting from
        /// 0, that takes 11 ticks of 300 ms.
        /// </summary>
        private async void _CountUpDuringVerifyHeader()
        {
            while(UpdateProgress <= 25 && !Pause && _updateResult.Error == null)
            {
                await Task.Delay(300);
                UpdateProgress += 2.5f;
            }
        }

        private void _StartUpdate(byte[] updateImage)
        {
            var ret = LibFWupdater.StartUpdate(Handle, ref updateImage[0]);
            if(ret != 0)
            {
                _Error(ret);
            }
        }

        private void _WriteUpdateImage(byte[] updateImage)
        {
            // Writes in 0x8000-byte (32 KiB) steps, passing each chunk's first byte by reference,
            // and adds 2.5 per chunk. For example, a 0x48000-byte image is 9 chunks, taking
            // progress from 27.5 to 50. The first failing chunk ends the write.
            for(int i = 0; i < updateImage.Length; i += 0x00008000)
            {
                while(Pause) { Thread.Sleep(100); }

                var ret = LibFWupdater.WriteUpdateImage(Handle, ref updateImage[i]);
                if(ret != 0)
                {
                    _Error(ret);
                    return;
                }

                UpdateProgress += 2.5f;
                Thread.Sleep(10);
            }
        }

        private void _VerifyUpdateImage()
        {
            var ret = LibFWupdater.VerifyUpdateImage(Handle);
            if(ret != 0)
            {
                _Error(ret);
            }
        }

        /// <summary>
        /// Ends the update session and waits a second. It then polls every 100 ms, for roughly two
        /// seconds, for the same handle to return with the Bluetooth address stored by UpdateInfo.
        /// </summary>
        private async Task _FinalizeUpdate()
        {
            while(Pause) { Thread.Sleep(10);}

            var ret = LibFWupdater.FinalizeUpdate(Handle);
            if(ret != 0)
            {
                _Error(ret);
                return;
            }

            await Task.Delay(1000);

            CancellationTokenSource tokenSource = new CancellationTokenSource();
            try
            {
                // 2秒でタイムアウト
                tokenSource.CancelAfter(2000);

                // 再接続チェック
                await Task.Run(async () =>
                {
                    while(true)
                    {
                        await Task.Delay(100);

                        if(LibFWupdater.IsConnected(Handle))
                        {
                            byte[] tgt = new byte[Const.BTADDRESS_SIZE];
                            LibFWupdater.GetBTAddress(Handle, ref tgt[0]);

                            // 同じコントローラーが再接続された場合
                            if(_btAddress.SequenceEqual(tgt))
                            {
                                _updateResult.Recconected = true;
                                break;
                            }
                        }

                        if (tokenSource.Token.IsCancellationRequested)
                        {
                            break;
                        }
                    }
                }, tokenSource.Token);
            }
            finally
            {
                tokenSource?.Dispose();
            }

            // コントローラーが再接続した場合, バージョンが更新されているかチェック
            if (_updateResult.Recconected)
            {
                // If no matching reconnect happened within the window, no version check is made
                // and no error is recorded. Example: previous 0x0110 and current 0x0110 is not an
                // increase and reports VERSION_NOT_CHANGED.
                _updateResult.CurrentVersion = LibFWupdater.GetFWVersion(Handle);
                if (_updateResult.CurrentVersion <= _updateResult.PreviousVersion)
                {
                    _Error(AppErrorCode.VERSION_NOT_CHANGED);
                }
            }
        }

        private UpdateResult _updateResult;

        /// <summary>
        /// Records one Error into _updateResult, with the message chosen by situation. After a
        /// reconnect, only the detailed error is recorded. If the controller is gone after a 100 ms
        /// grace period, a disconnection message with an empty key is recorded. Otherwise the
        /// detailed error is recorded and FinalizeUpdate is called to end the session. Nothing is
        /// recorded while Pause is set.
        /// </summary>
        private void _Error(int errorCode)
        {
            if(Pause)
            {
                return;
            }

            // コントローラが再接続した場合
            if (_updateResult.Recconected)
            {
                _updateResult.Error = new Error(Error.ErrorDictionary[errorCode], (string)Application.Current.Resources["msgid_update_failed_try_again"], false);
                return;
            }

            Thread.Sleep(100);

            // コントローラが既に切断されている場合
            if(!LibFWupdater.IsConnected(this.Handle))
            {
                _updateResult.Error = new Error("", (string)Application.Current.Resources["msgid_wireless_controller_disconnected"], false);
                return;
            }

            // 詳細エラーを表示
            _updateResult.Error = new Error(Error.ErrorDictionary[errorCode], (string)Application.Current.Resources["msgid_update_failed_try_again"], false);

            // アップデートのファイナライズ
            LibFWupdater.FinalizeUpdate(this.Handle);
        }

        /// <summary>
        /// Issues the same FinalizeUpdate call that ends an update session, on the current handle.
        /// </summary>
        public void Reboot()
        {
            LibFWupdater.FinalizeUpdate(this.Handle);
        }
    }
}
