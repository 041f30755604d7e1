// Stand-in for DirectShowLib's DsDevice: a capture device known by its name and device path.
// No DirectShow is reached; the virtual camera in stubs/DorlanoScan creates the one it lists.
namespace DirectShowLib
{
    public class DsDevice
    {
        public DsDevice(string name, string devicePath)
        {
            Name = name;
            DevicePath = devicePath;
        }

        public string Name { get; }

        public string DevicePath { get; }

        public override string ToString() => Name;
    }
}
