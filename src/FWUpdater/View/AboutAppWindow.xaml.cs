using FWupdater.ViewModel;
using System.Windows;

namespace FWupdater.View
{
    /// <summary>
    /// The program's name, version and copyright, and the licence link, from the owner's
    /// AboutAppViewModel.
    /// </summary>
    public partial class AboutAppWindow : Window
    {
        public AboutAppWindow(Window owner)
        {
            InitializeComponent();
            Owner = owner;
            DataContext = ((AppViewModel)owner.DataContext).AboutAppViewModel;
        }
    }

    /// <summary>
    /// The same window laid out right to left.
    /// </summary>
    public class AboutAppWindowAr : AboutAppWindow
    {
        public AboutAppWindowAr(Window owner) : base(owner)
        {
            FlowDirection = FlowDirection.RightToLeft;
        }
    }
}
