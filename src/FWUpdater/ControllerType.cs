/*
 * Controller models the updater distinguishes, plus Unknown for any other device.
 */
namespace FWUpdater
{
    public enum ControllerType
    {
        DualSense,
        DualSenseEdge,
        Unknown
    }
}
