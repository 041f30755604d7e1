// Stands in for the camera SDK's device certification. No device is certified here: Checking
// always refuses, so every certification check in the program stays in force.
namespace DorlanoScan.Core
{
    public static class DeviceCertification
    {
        public static bool Checking(string version) => false;
    }
}
