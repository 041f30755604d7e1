/*
 * Backs a watermark settings dialog. The constructor builds option lists for font, font size,
 * opacity, position and style, and selects the first entry of each. WatermarkParameter is assigned
 * from outside this class. LoadedCommand then copies its values into the bindable properties,
 * matching each stored value against its option list. When a stored value has no match, it falls
 * back to the first option. ApplyCommand and ConfirmCommand write the edited selections back into
 * that same parameter object and send a CloseWatermark message carrying a boolean, while
 * CancelCommand sends true without writing anything back.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using BrileRa.Models;
using BrileRa.Properties;
using BrileRa.Provider;
using System.Collections.ObjectModel;
using System.Drawing.Text;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BrileRa.ViewModel.SubForms
{
    /// <summary>
    /// 水印设置
    /// </summary>
    public class WatermarkSettingsViewModel : ViewModelBase
    {
        #region 属性

        //水印参数
        private WatermarkParameterModel _WatermarkParameter;
        /// <summary>
        /// The object that both loading and applying work on. ApplySetting sets its properties in
        /// place rather than assigning a new object. While it is null, LoadedCommand does nothing
        /// and ApplySetting only sends the close message.
        /// </summary>
        public WatermarkParameterModel WatermarkParameter
        {
            set
            {
                _WatermarkParameter = value;
                RaisePropertyChanged(() => WatermarkParameter);
            }
            get => _WatermarkParameter;
        }

        //颜色(仅标准字符水印启用)
        private Color? _Color;
        /// <summary>
        /// Nullable, so a parameter with no colour passes through unchanged: LoadedCommand copies
        /// it in and ApplySetting copies it back as it is.
        /// </summary>
        public Color? Color
        {
            set
            {
                _Color = value;
                RaisePropertyChanged(() => Color);
            }
            get => _Color;
        }

        //透明度
        private int _OpacityValue;
        /// <summary>
        /// Loaded from the same WatermarkParameter.Opacity number that LoadedCommand uses to pick
        /// the FontOpacity entry.
        /// </summary>
        public int OpacityValue
        {
            set
            {
                _OpacityValue = value;
                RaisePropertyChanged(() => OpacityValue);
            }
            get => _OpacityValue;
        }

        //标准字符水印指定水印图片 和 文字输入砍
        private string _WatermarkContent;
        /// <summary>
        /// One field serves both styles, so changing WatermarkStyleOption does not clear it;
        /// whatever text or path was last stored here stays.
        /// </summary>
        public string WatermarkContent
        {
            set
            {
                _WatermarkContent = value;
                RaisePropertyChanged(() => WatermarkContent);
            }
            get => _WatermarkContent;
        }

        /// <summary>
        /// 是否启用水印功能
        /// </summary>
        private bool _IsEnable;
        public bool IsEnable
        {
            set
            {
                _IsEnable = value;
                RaisePropertyChanged(() => IsEnable);
            }
            get => _IsEnable;
        }

        /// <summary>
        /// 当前水印字体选项
        /// </summary>
        private FontOptionModel _FontOption;
        /// <summary>
        /// Selected entry of FontOptions; ApplySetting reads its FontFamily string directly, so a
        /// null selection throws there.
        /// </summary>
        public FontOptionModel FontOption
        {
            set
            {
                _FontOption = value;
                RaisePropertyChanged(() => FontOption);
            }
            get => _FontOption;
        }
        /// <summary>
        /// 字体选项集合
        /// </summary>
        private ObservableCollection<FontOptionModel> _FontOptions;
        public ObservableCollection<FontOptionModel> FontOptions
        {
            set
            {
                _FontOptions = value;
                RaisePropertyChanged(() => FontOptions);
            }
            get => _FontOptions;
        }

        /// <summary>
        /// 当前字号大小选项
        /// </summary>
        private FontSizeOptionModel _FontSizeOption;
        /// <summary>
        /// An entry with FontSize 0 is the optional auto-size choice; the other entries hold 12 to
        /// 88.
        /// </summary>
        public FontSizeOptionModel FontSizeOption
        {
            set
            {
                _FontSizeOption = value;
                RaisePropertyChanged(() => FontSizeOption);
            }
            get => _FontSizeOption;
        }
        /// <summary>
        /// 字号选项集合
        /// </summary>
        private ObservableCollection<FontSizeOptionModel> _FontSizeOptions;
        public ObservableCollection<FontSizeOptionModel> FontSizeOptions
        {
            set
            {
                _FontSizeOptions = value;
                RaisePropertyChanged(() => FontSizeOptions);
            }
            get => _FontSizeOptions;
        }

        /// <summary>
        /// 当前字体透明度选项
        /// </summary>
        private FontSizeOptionModel _FontOpacity;
        /// <summary>
        /// Reuses FontSizeOptionModel, with its FontSize field carrying the opacity code. The
        /// Transparency50 entry has 0 and the Transparency0 entry has 1. ApplySetting stores this
        /// code in WatermarkParameter.Opacity.
        /// </summary>
        public FontSizeOptionModel FontOpacity
        {
            set
            {
                _FontOpacity = value;
                RaisePropertyChanged(() => FontOpacity);
            }
            get => _FontOpacity;
        }
        /// <summary>
        /// 字体透明度选项集合
        /// </summary>
        private ObservableCollection<FontSizeOptionModel> _FontOpacitys;
        public ObservableCollection<FontSizeOptionModel> FontOpacitys
        {
            set
            {
                _FontOpacitys = value;
                RaisePropertyChanged(() => FontOpacitys);
            }
            get => _FontOpacitys;
        }

        /// <summary>
        /// 当前样式
        /// </summary>
        private WatermarkStyleOptionModel _WatermarkStyleOption;
        /// <summary>
        /// Selected by matching the option's Style value, and written back as that Style value.
        /// </summary>
        public WatermarkStyleOptionModel WatermarkStyleOption
        {
            set
            {
                _WatermarkStyleOption = value;
                RaisePropertyChanged(() => WatermarkStyleOption);
            }
            get => _WatermarkStyleOption;
        }
        /// <summary>
        /// 水印样式集合
        /// </summary>
        private ObservableCollection<WatermarkStyleOptionModel> _WatermarkStyleOptions;
        public ObservableCollection<WatermarkStyleOptionModel> WatermarkStyleOptions
        {
            set
            {
                _WatermarkStyleOptions = value;
                RaisePropertyChanged(() => WatermarkStyleOptions);
            }
            get => _WatermarkStyleOptions;
        }

        /// <summary>
        /// 当前位置
        /// </summary>
        private WatermarkLocationOptionModel _WatermarkLocationOption;
        /// <summary>
        /// Selected by matching the option's Position value, and written back as that Position
        /// value.
        /// </summary>
        public WatermarkLocationOptionModel WatermarkLocationOption
        {
            set
            {
                _WatermarkLocationOption = value;
                RaisePropertyChanged(() => WatermarkLocationOption);
            }
            get => _WatermarkLocationOption;
        }
        /// <summary>
        /// 水印位置集合
        /// </summary>
        private ObservableCollection<WatermarkLocationOptionModel> _WatermarkLocationOptions;
        public ObservableCollection<WatermarkLocationOptionModel> WatermarkLocationOptions
        {
            set
            {
                _WatermarkLocationOptions = value;
                RaisePropertyChanged(() => WatermarkLocationOptions);
            }
            get => _WatermarkLocationOptions;
        }

        #endregion

        /// <summary>
        /// 加载事件
        /// </summary>
        public RelayCommand LoadedCommand
        {
            get
            {
                // Each read of the property builds a new command. The closure reads the current
                // property values when it runs, not when it is created.
                return new RelayCommand(() =>
                {
                    // Each stored value is matched against its list with Equals. When nothing
                    // matches, the first option is used; for example, FontSize 14 falls back to
                    // the auto-size entry (0) if that entry exists, otherwise to 12. An empty list
                    // leaves the selection null. Without a parameter, the constructor's defaults
                    // stay.
                    if (WatermarkParameter != null)
                    {
                        // 配置是否启用
                        IsEnable = WatermarkParameter.IsEnable;
                        //指定水印文字或者图片
                        WatermarkContent = WatermarkParameter.Content; 
                        //配置字体
                        FontOption = FontOptions.Where(c => c.FontFamily.Equals(WatermarkParameter.FontFamily))?.FirstOrDefault() ?? FontOptions.FirstOrDefault();
                        //配置字号
                        FontSizeOption = FontSizeOptions.Where(c => c.FontSize.Equals(WatermarkParameter.FontSize))?.FirstOrDefault() ?? FontSizeOptions.FirstOrDefault();
                        //配置透明度
                        FontOpacity = FontOpacitys.Where(c => c.FontSize.Equals(WatermarkParameter.Opacity))?.FirstOrDefault() ?? FontOpacitys.FirstOrDefault();
                        //配置水印样式
                        WatermarkStyleOption = WatermarkStyleOptions.Where(c => c.Style.Equals(WatermarkParameter.Style))?.FirstOrDefault() ?? WatermarkStyleOptions.FirstOrDefault();
                        // 配置水印位置
                        WatermarkLocationOption = WatermarkLocationOptions.Where(c => c.Position.Equals(WatermarkParameter.Position))?.FirstOrDefault() ?? WatermarkLocationOptions.FirstOrDefault();
                        //透明度
                        OpacityValue= WatermarkParameter.Opacity;
                        // Colour needs no list lookup and is copied directly.
                        Color= WatermarkParameter.Color;
                    }
                });
            }
        }

        /// <summary>
        /// 选中图片后，设置显示的图片
        /// </summary>
        public RelayCommand<RoutedEventArgs> ImageImageSelectedCommand
        {
            get
            {
                // Only events whose Source is an ImageSelector update the content; events from any
                // other source are ignored.
                return new RelayCommand<RoutedEventArgs>((c) =>
                {
                    if (c.Source is HandyControl.Controls.ImageSelector imageSelector)
                    {
                        // In image style the content field carries the selected image path, taken
                        // from the Uri's LocalPath. In text style the same field carries the
                        // typed text.
                        WatermarkContent = imageSelector.Uri.LocalPath;
                    }
                });
            }
        }

        /// <summary>
        /// 应用命令事件
        /// </summary>
        public RelayCommand ApplyCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Passing false writes the values back and sends false, so the dialog is not
                    // asked to close.
                    ApplySetting(false);
                });
            }
        }

        /// <summary>
        /// 确定命令事件
        /// </summary>
        public RelayCommand ConfirmCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Passing true writes the values back and then sends true with the close
                    // message.
                    ApplySetting(true);
                });
            }
        }

        /// <summary>
        /// 取消命令事件
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // ApplySetting is not called, so WatermarkParameter keeps its previous values.
                    // Edits stay only in this view model until the next load overwrites them.
                    Messenger.Default.Send(true, MessageToken.CloseWatermark);
                });
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WatermarkSettingsViewModel()
        {
            $"WatermarkSettingsViewModel构造函数".Debug();
            // Each initializer replaces its own collection and selects its first entry, so a
            // complete default selection exists before any parameter is loaded. None of these
            // calls reads another's results.
            InitializeFonts(); //初始化字体 
            InitializeFontSizes(); //初始化字号 
            InitializeFontOpacitys(); //透明度
            InitializeLocations(); // 初始化位置
            InitializeStyles(); // 初始化样式
        }

        /// <summary>
        /// 初始化已安装的字体
        /// </summary>
        private void InitializeFonts()
        {
            FontOptions = new ObservableCollection<FontOptionModel>();

            // Font names come from the fonts that System.Drawing reports as installed.
            InstalledFontCollection installedFontCollection = new InstalledFontCollection();

            System.Drawing.FontFamily[] installedFontFamilies = installedFontCollection.Families;

            foreach (var item in installedFontFamilies)
            {
                // The same family name fills the display text, the key and FontFamily, so the
                // stored parameter holds the plain family name.
                FontOptions.Add(new FontOptionModel
                {
                    DisplayName = item.Name,
                    DisplayKey = item.Name,
                    FontFamily = item.Name
                });
            }
            // The first installed font is the default; the selection stays null if the collection
            // is empty.
            FontOption = FontOptions.FirstOrDefault();
        }

        /// <summary>
        /// 初始化字号
        /// </summary>
        private void InitializeFontSizes()
        {
            FontSizeOptions = new ObservableCollection<FontSizeOptionModel>();
            var fontSize = 8;
            // The auto-size entry is added only when the app setting allows it. Being first, it
            // becomes both the default selection and the fallback in LoadedCommand.
            if (App.Settings.WaterMarkFontSizeIsHaveAutosize)
            {
                FontSizeOptions.Add(new FontSizeOptionModel
                {
                    DisplayName = Properties.Languages.LangProvider.Instance.WatermarkSettingsDialog_AutoSize,
                    DisplayKey = "WatermarkSettingsDialog_Autosize",
                    FontSize = 0
                });
            }

            // Adding 4 before each insert starting from 8 gives 20 sizes: 12, 16, 20 and so on up
            // to 88.
            for (int i = 0; i < 20; i++)
            {
                fontSize = fontSize + 4;
                FontSizeOptions.Add(new FontSizeOptionModel
                {
                    DisplayName = fontSize.ToString(),
                    DisplayKey = fontSize.ToString(),
                    FontSize = fontSize
                });
            }

            FontSizeOption = FontSizeOptions?.FirstOrDefault();
        }

        /// <summary>
        /// 初始化透明度
        /// </summary>
        private void InitializeFontOpacitys()
        {
            FontOpacitys = new ObservableCollection<FontSizeOptionModel>();


            // Added first, so code 0 becomes the default opacity and the fallback when a stored
            // Opacity matches neither code.
            FontOpacitys.Add(new FontSizeOptionModel
            {
                DisplayName = Properties.Languages.LangProvider.Instance.WatermarkSettingsDialog_Transparency50,
                DisplayKey = "WatermarkSettingsDialog_Transparency50",
                FontSize = 0
            });
            FontOpacitys.Add(new FontSizeOptionModel
            {
                DisplayName = Properties.Languages.LangProvider.Instance.WatermarkSettingsDialog_Transparency0,
                DisplayKey = "WatermarkSettingsDialog_Transparency0",
                FontSize = 1
            });

            FontOpacity = FontOpacitys.FirstOrDefault();
        }

        /// <summary>
        /// 初始化位置
        /// </summary>
        private void InitializeLocations()
        {
            // The list comes from CreateOptionModels; its first entry is the default.
            WatermarkLocationOptions = WatermarkLocationOptionModel.CreateOptionModels();
            WatermarkLocationOption = WatermarkLocationOptions.FirstOrDefault();
        }

        /// <summary>
        /// 初始化样式
        /// </summary>
        private void InitializeStyles()
        {
            // The list comes from CreateOptionModels; its first entry is the default and the
            // fallback when no stored Style matches.
            WatermarkStyleOptions = WatermarkStyleOptionModel.CreateOptionModels();
            WatermarkStyleOption = WatermarkStyleOptions.FirstOrDefault();
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void ApplySetting(bool isClose)
        {
            // Every current selection is copied into the existing parameter object. Each option
            // property is dereferenced here, so a null FontOption, FontSizeOption,
            // WatermarkStyleOption, WatermarkLocationOption or FontOpacity throws.
            if (WatermarkParameter != null)
            {
                // 应用是否启用
                WatermarkParameter.IsEnable = IsEnable;
                //标准字符指定水印文字或者图片
                WatermarkParameter.Content = WatermarkContent;
                //应用字体
                WatermarkParameter.FontFamily = FontOption.FontFamily;
                //应用字号
                WatermarkParameter.FontSize = FontSizeOption.FontSize;
                //应用样式 标准字符or图片
                WatermarkParameter.Style = WatermarkStyleOption.Style;
                //应用水印位置
                WatermarkParameter.Position = WatermarkLocationOption.Position;
                //透明度
                WatermarkParameter.Opacity = FontOpacity.FontSize;
                //颜色(仅标准字符水印启用)
                WatermarkParameter.Color = Color;
            }
            // The message is sent even when WatermarkParameter is null, with isClose as its
            // payload under the CloseWatermark token.
            Messenger.Default.Send(isClose, MessageToken.CloseWatermark);
        }
    }
}
