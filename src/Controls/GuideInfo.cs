using System.Windows;

namespace BrileRa.Controls
{
    /// <summary>
    /// 引导步骤信息
    /// </summary>
    public class GuideInfo
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="content">说明</param>
        /// <param name="targetControl">指向目标</param>
        /// <param name="minWidth">宽度</param>
        /// <param name="minHeight">高度</param>
        /// <param name="nextContent">下一个按钮文字</param>
        /// <param name="skipContent">跳过按钮文字</param>
        public GuideInfo(string title, string content, string nextContent = "我知道了", string skipContent = "跳过", FrameworkElement targetControl = null, int minWidth = 220, int minHeight = 70)
        {
            // Only title and content are required. To set a target, pass the button texts first or
            // use named arguments.
            this.Title = title;
            this.Content = content;
            this.NextContent = nextContent;
            this.SkipContent = skipContent;
            // May stay null; nothing here requires a target.
            this.TargetControl = targetControl;
            // Sizes are stored as given, with no range check; the defaults are 220 by 70.
            this.MinWidth = minWidth;
            this.MinHeight = minHeight;
        }

        //指向目标
        public FrameworkElement TargetControl { get; set; }
        //标题
        public string Title { get; set; }
        //说明
        public string Content { get; set; }
        //下一步按钮文字
        public string NextContent { get; set; }
        //跳过按钮文字
        public string SkipContent { set; get; }
        //宽度
        public int MinWidth { get; set; }
        //高度
        public int MinHeight { get; set; }
    }
}
