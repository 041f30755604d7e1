using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DorlanoScan.Core;
using BrileRa.Properties.Languages;
using Window = HandyControl.Controls.Window;

namespace BrileRa.ViewForms.SubForms
{
    /// <summary>
    /// AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {



        public AboutWindow ()
        {
            
            InitializeComponent ();
            // Bindings in the XAML resolve against this window, so the four dependency properties
            // below are their sources, and any later assignment updates the bound elements.
            DataContext = this;
            SoftwareName = NsLang.AppName;
            CopyRight = LicenseManager.Indexer.GetCopyRight();
            Version = LicenseManager.Indexer.GetVersion();

            // The relative URI is resolved against the application's resources, and the loaded
            // image is exposed through the Favicon property for binding.
            Favicon = new BitmapImage(new Uri( "/res/img/iconp2_48.png", UriKind.Relative));
        }


        

        #region Dependency Propertys

        /// <summary>
        /// 软件名称 
        /// </summary>
        public static readonly DependencyProperty SoftwareNameProperty = DependencyProperty.Register(
            nameof(SoftwareName), typeof (string), typeof (AboutWindow), new PropertyMetadata(default (string)));
        /// <summary>
        /// 软件名称 
        /// </summary>
        public  string SoftwareName
        {
            // Each of these properties defaults to null until the constructor sets it.
            get { return (string)GetValue(SoftwareNameProperty); }
            set { SetValue(SoftwareNameProperty,value); }
        }

        /// <summary>
        /// 版本号 
        /// </summary>
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register(
            nameof(Version), typeof (string), typeof (AboutWindow), new PropertyMetadata(default (string)));
        /// <summary>
        /// 版本号 
        /// </summary>
        public  string Version
        {
            get { return (string)GetValue(VersionProperty); }
            set { SetValue(VersionProperty,value); }
        }

        /// <summary>
        /// 版权 
        /// </summary>
        public static readonly DependencyProperty CopyRightProperty = DependencyProperty.Register(
            nameof(CopyRight), typeof (string), typeof (AboutWindow), new PropertyMetadata(default (string)));
        /// <summary>
        /// 版权 
        /// </summary>
        public string CopyRight
        {
            get { return (string)GetValue(CopyRightProperty); }
            set { SetValue(CopyRightProperty,value); }
        }

        /// <summary>
        /// 图标 
        /// </summary>
        public static readonly DependencyProperty FaviconProperty = DependencyProperty.Register(
            nameof(Favicon), typeof (ImageSource), typeof (AboutWindow), new PropertyMetadata(default (ImageSource)));
        /// <summary>
        /// 图标 
        /// </summary>
        public  ImageSource Favicon
        {
            get { return (ImageSource)GetValue(FaviconProperty); }
            set { SetValue(FaviconProperty,value); }
        }
        #endregion
    }
}
