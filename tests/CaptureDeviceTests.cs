/*
 * Checks CaptureDevice over a DsDevice with a null moniker: before Activate it reports the name
 * and no frame and takes Deactivate and two Dispose calls, and Activate throws
 * InvalidOperationException.
 */
namespace SolriTor.Tests
{
    using System;
    using System.Drawing;
    using DShowNET.Device;
    using SolriTor.Camera;
    using Xunit;

    /// <summary>
    /// Mono has no COM, so Activate cannot run here: this covers what works before it.
    /// </summary>
    public class CaptureDeviceTests
    {
        [Fact]
        public void BeforeActivateGivesNameAndNoFrameAndDisposesTheDevice()
        {
            var device = new DsDevice("USB Camera", null);
            var camera = new CaptureDevice(device);

            Assert.Equal("USB Camera", camera.Name);
            Assert.Null(camera.Capture());

            camera.Deactivate();
            camera.Dispose();
            // A second Dispose must not throw.
            camera.Dispose();
        }

        [Fact]
        public void ActivateReportsADeviceThatCannotBeBound()
        {
            var camera = new CaptureDevice(new DsDevice("USB Camera", null));

            Assert.Throws<InvalidOperationException>(() => camera.Activate(IntPtr.Zero, new Rectangle(0, 0, 320, 240), 320, 240));
        }
    }
}
