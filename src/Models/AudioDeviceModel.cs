/*
 * Pairs an integer key with a display name for an audio device entry; the parameterless form gives
 * key 0 and an empty name.
 */
namespace BrileRa.Models
{
    public class AudioDeviceModel : BaseOptionModel
    {
        public int Key { get; set; }

        public AudioDeviceModel()
        {
            Key = 0;
            DisplayName = string.Empty;
        }

        public AudioDeviceModel(int key, string displayName) : base()
        {
            Key = key;
            DisplayName = displayName;
        }
    }
}
