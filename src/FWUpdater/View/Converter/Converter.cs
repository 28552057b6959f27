/*
 * Two WPF converters choose the DataTemplate to show from a state enum, one for the update
 * window's AppUpdateState and one for the main view's AppViewState. Each maps the state to a
 * resource key and uses the key variant ending in Ar when the current thread's culture name is
 * exactly ar-AE. It then looks the key up in Application.Current.Resources. A state with no case,
 * a missing key, or a resource that is not a DataTemplate all yield null. Both converters are
 * markup extensions that return themselves, and converting back returns null.
 */
using FWupdater;
using FWupdater.View;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FWupdater.View.Converter
{
    public class AppUpdateStateToDataTemplete : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is null or is not an AppUpdateState.
            AppUpdateState appUpdateState = (AppUpdateState)value;
            // The culture is read from the calling thread on every conversion. Only the exact name
            // ar-AE picks the Arabic templates, so cultures such as ar-SA get the default ones.
            var culturename = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            // If no case below assigns a key, resource keeps this initial value and the check
            // after the switch returns null.
            string resource = "";

            switch (appUpdateState)
            {
                case AppUpdateState.UpdateAvailable:
                    if (culturename == "ar-AE")
                    {
                        resource = "UpdateAvailableControlAr";
                    }
                    else
                    {
                        resource = "UpdateAvailableControl";
                    }
                    break;
                case AppUpdateState.Downloading:
                    if (culturename == "ar-AE")
                    {
                        resource = "DownloadingControlAr";
                    }
                    else
                    {
                        resource = "DownloadingControl";
                    }
                    break;
                case AppUpdateState.Cancel:
                    if (culturename == "ar-AE")
                    {
                        resource = "CancelControlAr";
                    }
                    else
                    {
                        resource = "CancelControl";
                    }
                    break;
                case AppUpdateState.Error:
                    if (culturename == "ar-AE")
                    {
                        resource = "ErrorControlAr";
                    }
                    else
                    {
                        resource = "ErrorControl";
                    }
                    break;
            }

            if (resource != "")
            {
                // Only application-level resources are searched. The indexer gives null for an
                // unknown key, and the as cast gives null for a resource of another type, so a
                // misspelled key shows nothing rather than throwing.
                return Application.Current.Resources[resource] as DataTemplate;
            }

            return null;
        }
        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class AppStateToDataTemplete : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is null or is not an AppViewState.
            AppViewState appState = (AppViewState)value;
            var culturename = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            string resource = "";

            // Each case's keys must match the resource names in the application dictionary
            // exactly, including the spelling WaitningController.
            switch (appState)
            {
                case AppViewState.WaitningController:
                    if (culturename == "ar-AE")
                    {
                        resource = "WaitningControllerControlAr";
                    }
                    else
                    {
                        resource = "WaitningControllerControl";
                    }
                    break;
                case AppViewState.DetectedMultipleController:
                    if (culturename == "ar-AE")
                    {
                        resource = "DetectedMultipleControllerControlAr";
                    }
                    else
                    {
                        resource = "DetectedMultipleControllerControl";
                    }
                    break;
                case AppViewState.LowBattery:
                    if (culturename == "ar-AE")
                    {
                        resource = "LowBatteryControlAr";
                    }
                    else
                    {
                        resource = "LowBatteryControl";
                    }
                    break;
                case AppViewState.BatteryError:
                    if (culturename == "ar-AE")
                    {
                        resource = "BatteryErrorControlAr";
                    }
                    else
                    {
                        resource = "BatteryErrorControl";
                    }
                    break;
                case AppViewState.Standby:
                    if (culturename == "ar-AE")
                    {
                        resource = "StandbyControlAr";
                    }
                    else
                    {
                        resource = "StandbyControl";
                    }
                    break;
                case AppViewState.UpToDate:
                    if (culturename == "ar-AE")
                    {
                        resource = "UpToDateControlAr";
                    }
                    else
                    {
                        resource = "UpToDateControl";
                    }
                    break;
                case AppViewState.Updating:
                    if (culturename == "ar-AE")
                    {
                        resource = "UpdatingControlAr";
                    }
                    else
                    {
                        resource = "UpdatingControl";
                    }
                    break;
                // The key here does not follow the enum name: Complete maps to
                // UpdateCompleteControl and UpdateCompleteControlAr.
                case AppViewState.Complete:
                    if (culturename == "ar-AE")
                    {
                        resource = "UpdateCompleteControlAr";
                    }
                    else
                    {
                        resource = "UpdateCompleteControl";
                    }
                    break;
            }

            if (resource != "")
            {
                return Application.Current.Resources[resource] as DataTemplate;
            }

            return null;
        }
        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
