/*
 * Opens four pad handles and polls them every 100 ms on the dispatcher. It publishes how many are
 * connected and, when exactly one is, feeds that one into TargetController.
 */
using FWupdater.Common;
using System;
using System.Windows.Threading;

namespace FWupdater.Model
{
    internal class ControllerManager : Notifier
    {
        private int _connectedControllerCount;
        public int ConnectedControllerCount
        {
            get => _connectedControllerCount;
            private set => RaisePropertyChanged(ref _connectedControllerCount, value);
        }

        private DispatcherTimer _timer;

        private int[] _handles = new int[4];
        public Controller TargetController { get; private set; }


        public ControllerManager()
        {
            // PadInit must come before PadOpen. Pads are opened with indices 1 to 4, and the
            // handles are kept for the object's lifetime.
            LibFWupdater.PadInit();
            for(int i = 0; i < 4; i++)
            {
                _handles[i] = LibFWupdater.PadOpen(i + 1);
            }

            TargetController = new Controller();

            _timer = new DispatcherTimer(DispatcherPriority.Normal);
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _timer.Start();
            _timer.Tick += (sender, e) => _Update();
        }

        private void _Update()
        {
            int cnt = 0;
            // Keeps the last connected handle; it is used only when the count is 1.
            int connectedHandle = -1;

            for(int i = 0; i < 4; i++)
            {
                if(LibFWupdater.IsConnected(_handles[i]))
                {
                    cnt++;
                    connectedHandle = _handles[i];
                }
            }

            // While an update runs or has finished, the target is left untouched so that polling
            // cannot overwrite or reset it.
            if(TargetController.State != ControllerState.Updating &&
                TargetController.State != ControllerState.Updated)
            {
                if(cnt == 1)
                {
                    TargetController.UpdateInfo(connectedHandle);
                }
                else if(TargetController.Handle != -1)
                {
                    // Zero or several connected controllers clear the target, and only once,
                    // because the cleared handle is -1.
                    TargetController.UpdateInfo(-1);
                }
            }

            ConnectedControllerCount = cnt;
        }

        /// <summary>
        /// UpdateInfo(-1) also sets State to Disconnected, which lifts the Updating/Updated freeze
        /// so the next poll can adopt a controller again.
        /// </summary>
        public void Reset()
        {
            ConnectedControllerCount = 0;
            TargetController.UpdateInfo(-1);
        }
    }
}
