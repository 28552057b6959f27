using System;
using System.Windows;
using System.Windows.Interop;

namespace FWupdater.View
{
    /// <summary>
    /// A message box with the message, the code shown to the user, OK and, when asked for, Cancel.
    /// </summary>
    public partial class CustomMessageBox : Window
    {
        private MessageBoxResult _result;

        protected CustomMessageBox(Window owner, string message, string code, bool cancel)
        {
            InitializeComponent();

            // A window that has not been shown yet can't be an owner; the box then opens on its own.
            if(owner != null && new WindowInteropHelper(owner).Handle != IntPtr.Zero)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            MessageText.Text = message;
            CodeText.Text = code;
            CancelButton.Visibility = cancel ? Visibility.Visible : Visibility.Collapsed;

            // Closed without a button, it answers as MessageBox does.
            _result = cancel ? MessageBoxResult.Cancel : MessageBoxResult.OK;
        }

        public static MessageBoxResult Show(Window owner, string message, string code, bool cancel)
        {
            return _ShowDialog(new CustomMessageBox(owner, message, code, cancel));
        }

        protected static MessageBoxResult _ShowDialog(CustomMessageBox box)
        {
            box.ShowDialog();
            return box._result;
        }

        private void _OkButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.OK;
            Close();
        }

        private void _CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.Cancel;
            Close();
        }
    }

    /// <summary>
    /// The same message box laid out right to left.
    /// </summary>
    public class CustomMessageBoxAr : CustomMessageBox
    {
        private CustomMessageBoxAr(Window owner, string message, string code, bool cancel) : base(owner, message, code, cancel)
        {
            FlowDirection = FlowDirection.RightToLeft;
        }

        public static new MessageBoxResult Show(Window owner, string message, string code, bool cancel)
        {
            return _ShowDialog(new CustomMessageBoxAr(owner, message, code, cancel));
        }
    }
}
