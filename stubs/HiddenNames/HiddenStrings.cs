// Stand-in for the product's hidden string lookup KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1.
// The text is not decoded: every key returns a neutral placeholder, the key as digits.
namespace KyGFIH0HSN6IKj73CP5
{
    public static class mVVyjd0PXD5O0ZTEZFr
    {
        public static string WPG0DdL4f1(int key) => key.ToString();
    }
}
