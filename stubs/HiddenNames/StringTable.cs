// Stand-in for the product's hidden string table StringTable.hwDWpFEPwi, placed in App.VersionInfo
// where its one user resolves it. The text is not decoded: every key returns the key as digits.
namespace App.VersionInfo
{
    public static class StringTable
    {
        public static string hwDWpFEPwi(int key) => key.ToString();
    }
}
