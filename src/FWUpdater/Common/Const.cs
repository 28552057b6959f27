/*
 * Holds the relative paths, file names and addresses the updater uses, fixed sizes and a battery
 * threshold, and adds an extension that runs a handler when one named property of a
 * change-notifying object changes. The two paths under the local application data folder are built
 * once, when the class is first used, by joining that folder, a fixed subfolder and a file name.
 */
using System;

namespace FWupdater.Common
{
    /// <summary>
    /// Const definition class.
    /// </summary>
    static class Const
    {
        public static readonly String INSTALLER_DIR = "installer/";
        public static readonly String FWUPDATE0004_DIR = "fwupdate0004/";
        public static readonly String INFO_JSON = "info.json";
        public static readonly String FWUPDATE0004_BIN = "FWUPDATE0004.bin";
        public static readonly string FWUPDATERINSTALLER_EXE = "FWupdaterInstaller.exe";
        public static readonly String CDN_ROOT = "https://fwupdater.download.example/fwupdater/";
        public static readonly String EULA_LINK = "https://vendor.example/legal/eula-firmware-updater";
        /// <summary>
        /// Static readonly fields are set in declaration order, so the file-name fields must stay
        /// above these two lines; if they came below, they would still be null here and each path
        /// would end at the folder.
        /// </summary>
        public static readonly String INSTALLER_DIST = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sony Corporation\\FW updater\\" + FWUPDATERINSTALLER_EXE;
        public static readonly String CONTROLLER_FW_BIN_DIST = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Sony Corporation\\FW updater\\" + FWUPDATE0004_BIN;
        public static readonly int CONTROLLER_FW_BIN_SIZE = 950272;
        public static readonly int BTADDRESS_SIZE = 6;
        public static readonly int BATTERY_THRESHOLD = 5;
    }
    public static class MvvmExtensions
    {
        /// <summary>
        /// The lambda must be a plain member access such as x =&gt; x.Prop; any other expression
        /// body makes the cast below throw InvalidCastException. The handler receives the
        /// subscribed object, not the event sender, and the subscription is never removed, so the
        /// handler lives as long as the object.
        /// </summary>
        public static void AddPropertyChanged<TObj, TProp>(this TObj _this, System.Linq.Expressions.Expression<Func<TObj, TProp>> propertyName, Action<TObj> handler) where TObj : System.ComponentModel.INotifyPropertyChanged
        {
            var name = ((System.Linq.Expressions.MemberExpression)propertyName.Body).Member.Name;
            // Only an exact name match calls the handler, so an event raised with a null or empty
            // property name, which conventionally means every property changed, is ignored.
            _this.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs e) => { if (e.PropertyName == name) handler(_this); };
        }
    }
}
