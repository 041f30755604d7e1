// Stands in for the camera SDK's device-state records: they keep the states the program reports
// (camera setup failed, device busy, crash seen) for the life of the process.
namespace DorlanoScan.Core
{
    public static class CameraStateHelper
    {
        public static bool InitializeFailed { get; private set; }

        public static void SetInitializeFailed(bool failed) => InitializeFailed = failed;
    }

    public class StatusModel
    {
        private static readonly StatusModel Instance = new StatusModel();

        public static StatusModel GetInstance() => Instance;

        public bool DeviceBusy { get; private set; }

        public void SetDeviceBusy(bool busy) => DeviceBusy = busy;
    }

    public static class CrashDump
    {
        public static bool CrashStatus { get; set; }
    }
}
