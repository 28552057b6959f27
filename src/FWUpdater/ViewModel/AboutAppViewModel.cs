/*
 * View model for the About window. It exposes the shared AppModel and a command that opens
 * Const.EULA_LINK through the shell.
 */
using FWupdater.Common;
using FWupdater.Model;
using System.Diagnostics;

namespace FWupdater.ViewModel
{
    class AboutAppViewModel
    {
        public Command EulaLink { get;}
        public AppModel Model { get; private set; }

        public AboutAppViewModel(AppModel model)
        {
            this.Model = model;

            this.EulaLink = new Command(() => {
                this._OpenEula();
            });
        }

        private void _OpenEula()
        {
            ProcessStartInfo info = new ProcessStartInfo(Const.EULA_LINK);
            // With shell execution, a link or document opens in its registered handler instead of
            // being started as an executable.
            info.UseShellExecute = true;
            Process.Start(info);
        }
    }
}
