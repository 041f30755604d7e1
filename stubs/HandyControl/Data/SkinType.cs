// Stand-in for the HandyControl control library: the skins it offers. ResourceHelper.GetSkin turns
// one into the file name Skin<name>.xaml.
namespace HandyControl.Data
{
    public enum SkinType
    {
        Default,
        Dark,
        Violet
    }
}
