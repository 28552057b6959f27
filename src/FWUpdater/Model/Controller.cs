/*
 * Wraps a native controller handle and reads its model, firmware version and battery level from
 * LibFWupdater on every property access, so only the charged flag is cached. Name and
 * ControllerImage pick application resources by the detected model, falling back to an empty
 * string or null for Unknown. UpdateInfo attaches a handle and refreshes Charged, the only
 * property here that raises change notification.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using FWupdater.Common;

namespace FWUpdater.Model
{
    internal class Controller : Notifier
    {
        public int Handle { get; set; } = -1;

        /// <summary>
        /// DualSense is tested before Edge, so a handle matching both checks reports DualSense; the
        /// default handle of -1 is queried like any other.
        /// </summary>
        public ControllerType ControllerType
        {
            get
            {
                if (LibFWupdater.IsDualSenseWirelessController(Handle))
                {
                    return ControllerType.DualSense;
                }

                if (LibFWupdater.IsDualSenseEdgeWirelessController(Handle))
                {
                    return ControllerType.DualSenseEdge;
                }

                return ControllerType.Unknown;
            }
        }

        public BitmapImage ControllerImage
        {
            get
            {
                switch (ControllerType)
                {
                    case ControllerType.DualSense:
                        return (BitmapImage)Application.Current.Resources["ImageControllerDS"];
                    case ControllerType.DualSenseEdge:
                        return (BitmapImage)Application.Current.Resources["ImageControllerDSEdge"];
                    default:
                        return null;
                }
            }
        }

        public String Name
        {
            get
            {
                switch (ControllerType)
                {
                    case ControllerType.DualSense:
                        return (string)Application.Current.Resources["msgid_dualsense_wireless_controller"];
                    case ControllerType.DualSenseEdge:
                        return (string)Application.Current.Resources["msgid_dualsense_edge_simple"];
                    default:
                        return "";
                }
            }
        }

        public ushort FwVersion
        {
            get { return LibFWupdater.GetFWVersion(Handle); }
        }

        public string FwVersionString
        {
            // Four uppercase hex digits with zero padding, so version 0x0123 becomes "0123".
            get { return FwVersion.ToString("X4"); }
        }

        public Int32 BatteryLevel
        {
            get { return LibFWupdater.GetBatteryLevel(Handle); }
        }

        private bool _charged;

        public bool Charged
        {
            get { return _charged; }
            private set { RaisePropertyChanged(ref _charged, value, "Charged"); }
        }

        public void UpdateInfo(int handle)
        {
            // Only positive handles attach; zero and negatives reset Handle to -1 and Charged to
            // false.
            if (0 < handle)
            {
                Handle = handle;
                // A level strictly above the threshold counts as charged; a level equal to it does
                // not.
                Charged = Const.BATTERY_THRESHOLD < BatteryLevel;
            }
            else
            {
                Handle = -1;
                Charged = false;
            }
        }
    }
}
