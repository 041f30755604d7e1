/*
 * String constants shared across the program: marker values that stand in for real page image
 * paths, and preview scale keys paired with display labels. WaitLoadImage compares paths against
 * both merge markers and shows no image for them.
 */
namespace BrileRa.Consts
{
    public class DataConsts
    {
        /// <summary>
        /// 指示当前的页面是生成的专用于显示的封面
        /// </summary>
        public static readonly string BookCover = "**BOOK_COVER_PAGE**";
        /// <summary>
        /// 用于跨页排列，指的是在生成冗余页时，做两页拼接的空白图案
        /// </summary>
        public static readonly string MergePageTypeA = "**_4A**";
        /// <summary>
        /// 用于跨页排列，指的是在生成冗余页时，做两页拼接的空白图案
        /// </summary>
        public static readonly string MergePageTypeB = "**_4B**";
        /// <summary>
        /// Preview scale choices: the key and its label.
        /// </summary>
        public static readonly string PreviewScaleTwo = "2";
        /// <summary>
        /// Each label is its key followed by x, so key 2 is shown as 2x; keep both fields of a pair
        /// in step when adding a scale.
        /// </summary>
        public static readonly string PreviewScaleTwoDis = "2x";
        public static readonly string PreviewScaleThree = "3";
        public static readonly string PreviewScaleThreeDis = "3x";
        public static readonly string PreviewScaleFour = "4";
        public static readonly string PreviewScaleFourDis = "4x";
        public static readonly string PreviewScaleFive = "5";
        public static readonly string PreviewScaleFiveDis = "5x";
        public static readonly string PreviewScaleSix = "6";
        public static readonly string PreviewScaleSixDis = "6x";
    }

}
