/*
 * Two WPF converters map a bool to Visible or Collapsed, one directly and one inverted. Both are
 * markup extensions that return themselves for inline XAML use, and neither converts back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace FWupdater.View.Converter
{
    /// <summary>
    /// BoolToVisibility 类. 将bool类型变量转换为Visibility类型变量的转换器.
    /// </summary>
    public class BoolToVisibility : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            // Unboxing throws when the bound value is null or is not a bool, so a nullable source
            // holding null fails here.
            if ((bool)value)
            {
                return Visibility.Visible;
            }

            // Collapsed, unlike Hidden, also gives up the element's layout space.
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            return null;
        }
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }

    public class BoolToVisibilityInverse : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            // Inverted mapping: false gives Visible and true gives Collapsed.
            if (!(bool)value)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type type, object parameter, CultureInfo culture)
        {
            return null;
        }
        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
