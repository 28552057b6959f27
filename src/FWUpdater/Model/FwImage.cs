/*
 * Holds a firmware binary and its version, tagged with the controller model it targets.
 */
namespace FWUpdater.Model
{
    internal class FwImage
    {
        public ControllerType ControllerType { get; private set; }
        public ushort Version { get; set; }
        public byte[] Binary { get; set; }

        public FwImage(ControllerType controllerType)
        {
            ControllerType = controllerType;
        }
    }
}
