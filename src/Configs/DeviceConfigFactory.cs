namespace BrileRa.Configs
{
    /// <summary>
    /// Gives the connected camera's configuration as the settings hold it.
    /// </summary>
    public static class DeviceConfigFactory
    {
        public static CameraConfig GetCameraConfig()
        {
            return new CameraConfig();
        }
    }

    public class CameraConfig
    {
        /// <summary>
        /// The camera's auto-focus capability, stored in the settings when it connects.
        /// </summary>
        public bool IsAutoFocusEnabled()
        {
            return App.Settings.AutoFocus;
        }
    }
}
