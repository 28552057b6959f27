/*
 * Six WPF value converters each show one battery indicator for one band of an int battery level:
 * 0–5, 6–40, 41–70, 71–99, exactly 100, and anything below 0 or above 100. The bands do not
 * overlap and leave no gaps, so for any int level exactly one converter returns Visible and the
 * rest return Collapsed. Each converter is also a MarkupExtension that returns itself, so XAML can
 * use it inline without declaring a resource. Converting back is not supported and returns null.
 */
using System;

using System.Windows;
using System.Windows.Data;

namespace FWupdater.View.Converter
{
    public class BatteryLevelToVisibility0 : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws when the bound value is null or is not a boxed int, for example a
            // long or a string.
            int BatteryLevel = (int)value;

            // Example: a level of 5 is Visible here, while 6 is Collapsed here and picked up by
            // BatteryLevelToVisibility6.
            if (0 <= BatteryLevel && BatteryLevel <= 5)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        /// <summary>
        /// Returning the instance itself means each inline XAML use, such as the one for
        /// BatteryLevelToVisibility0, acts directly as the binding's converter.
        /// </summary>
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class BatteryLevelToVisibility6 : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int BatteryLevel = (int)value;

            // Both ends are inclusive: 40 shows this indicator and 41 moves to
            // BatteryLevelToVisibility41.
            if (6 <= BatteryLevel && BatteryLevel <= 40)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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

    public class BatteryLevelToVisibility41 : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int BatteryLevel = (int)value;

            if (41 <= BatteryLevel && BatteryLevel <= 70)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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

    public class BatteryLevelToVisibility71 : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int BatteryLevel = (int)value;

            // The upper bound stops at 99 so that a level of exactly 100 goes to
            // BatteryLevelToVisibilityFull.
            if (71 <= BatteryLevel && BatteryLevel <= 99)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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

    public class BatteryLevelToVisibilityFull : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int BatteryLevel = (int)value;

            // Only the exact value 100 counts as full.
            if (BatteryLevel == 100)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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

    public class BatteryLevelToVisibilityUnknown : System.Windows.Markup.MarkupExtension, System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            int BatteryLevel = (int)value;

            // This covers the same out-of-range values that AppViewModel._UpdateAppState treats as
            // a battery error, so the unknown indicator and the BatteryError state line up.
            if (BatteryLevel < 0 || 100 < BatteryLevel)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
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
