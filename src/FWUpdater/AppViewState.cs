/*
 * Lists the stages the updater screen moves through, from waiting for a controller to completion.
 */
namespace FWupdater
{
    public enum AppViewState
    {
        WaitningController,
        DetectedMultipleController,
        LowBattery,
        BatteryError,
        Standby,
        UpToDate,
        Updating,
        Complete,
    }
}
