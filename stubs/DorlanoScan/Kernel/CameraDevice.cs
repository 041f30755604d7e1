// Stands in for the camera SDK's device class. No driver is reached: two virtual cameras are
// listed (so the secondary camera can be chosen), with a few frame sizes; the device has a light
// whose level SwitchLight keeps, takes the camera-control and image values set on it and gives
// them back, and is never plugged or unplugged. Its frames come from CameraCapture.
using System;
using System.Collections.Generic;
using System.Drawing;
using DirectShowLib;

namespace DorlanoScan.Kernel
{
    public class CameraDevice
    {
        private static readonly DeviceEntity[] VirtualCameras =
        {
            new DeviceEntity { Device = new DsDevice("Virtual Camera", @"virtual:\camera\0"), Name = "Virtual Camera", Index = 0, Series = "Virtual", VenderId = "0000", ProductId = "0000" },
            new DeviceEntity { Device = new DsDevice("Virtual Camera 2", @"virtual:\camera\1"), Name = "Virtual Camera 2", Index = 1, Series = "Virtual", VenderId = "0000", ProductId = "0001" }
        };

        private static readonly OutputEntity[] FrameSizes =
        {
            new OutputEntity(new Size(1920, 1080), new Size(3840, 2160)),
            new OutputEntity(new Size(2592, 1944), new Size(2592, 1944)),
            new OutputEntity(new Size(1280, 720), new Size(1280, 720))
        };

        private DeviceEntity master;
        private DeviceEntity deputy;

        public event EventHandler<ChangeStatusEventArgs> OnChangeStatusEvent
        {
            add { }
            remove { }
        }

        public bool HasCamera { get; set; }

        public bool VirtualMark { get; set; }

        public bool LedEnable => true;

        private byte LightLevel { get; set; }

        public bool FicEnable => true;

        public string Version => "Virtual 1.0";

        public CameraControl CameraControl { get; } = new CameraControl();

        public VideoProcAmp VideoProcAmp { get; } = new VideoProcAmp();

        /// <summary>
        /// The listed virtual camera with the device's path, or null.
        /// </summary>
        internal static DeviceEntity Find(DsDevice device) => Array.Find(VirtualCameras, c => c.Device.DevicePath == device?.DevicePath);

        public bool SwitchLight(byte level)
        {
            LightLevel = level;
            return true;
        }

        public DeviceEntity[] SupportedDevices(bool refresh) => (DeviceEntity[])VirtualCameras.Clone();

        public bool SwitchDevice(DsDevice device)
        {
            master = Find(device);
            return master != null;
        }

        public bool SwitchDeputy(DsDevice device)
        {
            deputy = Find(device);
            return deputy != null;
        }

        public OutputEntity[] SupportedDeviceFrameSizes() => master != null ? (OutputEntity[])FrameSizes.Clone() : new OutputEntity[0];

        public OutputEntity[] SupportedDeputyFrameSizes() => deputy != null ? (OutputEntity[])FrameSizes.Clone() : new OutputEntity[0];

        public DeviceEntity GetMasterDevice() => master;

        public void ShowCaptureDevicePropertyPages(IntPtr owner) => ShowNoPropertyPages();

        public void ShowCaptureDeputyPropertyPages(IntPtr owner) => ShowNoPropertyPages();

        private static void ShowNoPropertyPages()
        {
            System.Windows.MessageBox.Show("The virtual camera has no driver settings.", "Virtual Camera");
        }
    }

    public class DeviceEntity
    {
        public DsDevice Device { get; set; }

        public string Name { get; set; }

        public int Index { get; set; }

        public string Series { get; set; }

        public string VenderId { get; set; }

        public string ProductId { get; set; }

        public int DotsPerInch { get; set; }

        public int ImageFormat { get; set; }
    }

    public class OutputEntity
    {
        public OutputEntity(Size videoFrameSize, Size imageFrameSize)
        {
            VideoFrameSize = videoFrameSize;
            ImageFrameSize = imageFrameSize;
        }

        public Size VideoFrameSize { get; }

        public Size ImageFrameSize { get; }

        public int Area => ImageFrameSize.Width * ImageFrameSize.Height;

        public override string ToString() => string.Format("{0}x{1}", ImageFrameSize.Width, ImageFrameSize.Height);
    }

    public class CameraControl
    {
        private readonly Dictionary<CameraControlProperty, (int Value, CameraControlFlags Flags)> values = new Dictionary<CameraControlProperty, (int, CameraControlFlags)>();

        public void SetAutoCameraControlParameter(CameraControlProperty property)
        {
            values.TryGetValue(property, out var current);
            values[property] = (current.Value, CameraControlFlags.Auto);
        }

        public void LockCurrentParameterValue(CameraControlProperty property)
        {
            values.TryGetValue(property, out var current);
            values[property] = (current.Value, CameraControlFlags.Manual);
        }

        public void SetCameraControlParameter(CameraControlProperty property, int value, bool manual)
        {
            values[property] = (value, manual ? CameraControlFlags.Manual : CameraControlFlags.Auto);
        }

        public void SetCameraControlParameter(CameraControlProperty property, int value, CameraControlFlags flags)
        {
            values[property] = (value, flags);
        }

        public bool GetParameterValue(CameraControlProperty property, ref int value, ref CameraControlFlags flags)
        {
            if (!values.TryGetValue(property, out var current))
                return false;
            value = current.Value;
            flags = current.Flags;
            return true;
        }
    }

    public class VideoProcAmp
    {
        private readonly Dictionary<VideoProcAmpProperty, (int Value, VideoProcAmpFlags Flags)> values = new Dictionary<VideoProcAmpProperty, (int, VideoProcAmpFlags)>();

        public void SetVideoProcAmpParameter(VideoProcAmpProperty property, int value, VideoProcAmpFlags flags)
        {
            values[property] = (value, flags);
        }

        public bool GetParameterValue(VideoProcAmpProperty property, ref int value, ref VideoProcAmpFlags flags)
        {
            if (!values.TryGetValue(property, out var current))
                return false;
            value = current.Value;
            flags = current.Flags;
            return true;
        }
    }
}
