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

        /// <summary>
        /// Opens the licence link with the shell, so the system's default handler for the URL is
        /// used.
        /// </summary>
        private void _OpenEula()
        {
            string url = Const.EULA_LINK;

            ProcessStartInfo info = new ProcessStartInfo(url);
            info.UseShellExecute = true;
            Process proc = Process.Start(info);
        }
    }
}
