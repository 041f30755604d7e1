/*
 * Holds watermark settings as bindable properties whose setters raise PropertyChanged on each set.
 * The constructor fills in a disabled default watermark. Copy transfers every setting from another
 * instance into this one property by property, so anything observing this instance sees each
 * change.
 */
using GalaSoft.MvvmLight;
using DorlanoScan.Core;
using System;
using System.Windows.Media;

namespace BrileRa.Models
{
    /// <summary>
    /// 水印参数
    /// </summary>
    public class WatermarkParameterModel : ObservableObject
    {
        public WatermarkParameterModel()
        {
            IsEnable = false;
            Content = "这是水印内容！";
            FontFamily = "微软雅黑";
            FontSize = 24;
            Style = WatermarkStyle.Single;
            Position = WatermarkPosition.Center;
            // Opacity starts at 50, and no setter here enforces a range for it or for FontSize.
            // The constructor does not set Color, so it stays null.
            Opacity = 50;
        }

        private bool _IsEnable;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnable { get => _IsEnable; set { this._IsEnable = value; base.RaisePropertyChanged(() => IsEnable); } }

        private string _Content;
        /// <summary>
        /// 水印内容
        /// </summary>
        public string Content { get => _Content; set { this._Content = value; base.RaisePropertyChanged(() => Content); } }

        private string _FontFamily;
        /// <summary>
        /// 字体
        /// </summary>
        public string FontFamily { get => _FontFamily; set { this._FontFamily = value; base.RaisePropertyChanged(() => FontFamily); } }

        private int _FontSize;
        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize { get => _FontSize; set { this._FontSize = value; base.RaisePropertyChanged(() => FontSize); } }

        /// <summary>
        /// Nullable, so null is a valid stored value; the constructor leaves it null, and Copy
        /// passes it on unchanged.
        /// </summary>
        private System.Windows.Media.Color? _Color;
        /// <summary>
        /// 颜色
        /// </summary>
        public System.Windows.Media.Color? Color { get => _Color; set { this._Color = value; base.RaisePropertyChanged(() => Color); } }

        private WatermarkStyle _Style;
        /// <summary>
        /// 水印类型
        /// </summary>
        public WatermarkStyle Style { get => _Style; set { this._Style = value; base.RaisePropertyChanged(() => Style); } }

        private WatermarkPosition _Position;
        /// <summary>
        /// 位置
        /// </summary>
        public WatermarkPosition Position { get => _Position; set { this._Position = value; base.RaisePropertyChanged(() => Position); } }

        private int _Opacity;
        /// <summary>
        /// 不透明度
        /// </summary>
        public int Opacity { get => _Opacity; set { this._Opacity = value; base.RaisePropertyChanged(() => Opacity); } }

        /// <summary>
        /// Assigns all eight properties from value through their setters, so this instance raises
        /// eight PropertyChanged events and keeps its identity for existing bindings. A null value
        /// throws NullReferenceException at the first assignment. Each property is replaced, not
        /// shared as a mutable object, so later changes to value do not reach this instance.
        /// </summary>
        public void Copy(WatermarkParameterModel value)
        {
            IsEnable = value.IsEnable;
            Content = value.Content;
            FontFamily = value.FontFamily;
            FontSize = value.FontSize;
            Color = value.Color;
            Style = value.Style;
            Position = value.Position;
            Opacity = value.Opacity;
        }
    }
}
