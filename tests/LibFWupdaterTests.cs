/*
 * Runs the controller bindings in update order (init, open, connection and address checks, then
 * start, write, verify and finalize) and reads the version back.
 */
using FWupdater.Common;
using Xunit;

namespace FWupdater.Tests
{
    /// <summary>
    /// The bindings in LibFWupdater.cs, against the stand-in in stubs/ with its default of one
    /// connected controller.
    /// </summary>
    public class LibFWupdaterTests
    {
        [Fact]
        public void BindingsReadTheControllerAndCarryAnImageThroughAnUpdate()
        {
            LibFWupdater.PadInit();
            int handle = LibFWupdater.PadOpen(LibFWupdater.USER_ID_1);
            Assert.True(LibFWupdater.IsConnected(handle));
            Assert.False(LibFWupdater.IsConnected(LibFWupdater.PadOpen(LibFWupdater.USER_ID_2)));

            var first = new byte[Const.BTADDRESS_SIZE];
            var second = new byte[Const.BTADDRESS_SIZE];
            // Element zero is passed by reference so the native side fills the whole buffer; two
            // reads must agree and must not be all zero.
            LibFWupdater.GetBTAddress(handle, ref first[0]);
            LibFWupdater.GetBTAddress(handle, ref second[0]);
            Assert.Contains(first, b => b != 0);
            Assert.Equal(first, second);

            // Pushed as Controller.FWUpdate pushes it.
            var image = new byte[Const.CONTROLLER_FW_BIN_SIZE];
            image[0x78] = 0x34;
            image[0x79] = 0x12;
            Assert.Equal(0, LibFWupdater.StartUpdate(handle, ref image[0]));
            // Writes the image in blocks of 0x8000 bytes, each call getting a reference to its
            // block's first byte.
            for(int i = 0; i < image.Length; i += 0x00008000)
            {
                Assert.Equal(0, LibFWupdater.WriteUpdateImage(handle, ref image[i]));
            }
            Assert.Equal(0, LibFWupdater.VerifyUpdateImage(handle));
            Assert.Equal(0, LibFWupdater.FinalizeUpdate(handle));

            // The bytes at 0x78 and 0x79 come back as the version, low byte first: 0x34 and 0x12
            // give 0x1234.
            Assert.Equal(0x1234, LibFWupdater.GetFWVersion(handle));
        }
    }
}
