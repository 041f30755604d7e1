/*
 * Code-behind for the OCR processing window; the constructor only loads its XAML.
 */
using System.Windows;
using DorlanoScan.Core;

namespace BrileRa.ViewForms.SubForms
{
    /// <summary>
    /// OCRProcessingWindow.xaml
    /// </summary>
    public partial class OCRProcessingWindow : HandyControl.Controls.Window
    {
        /// <summary>
        /// OCR 处理过程 
        /// </summary>
        public OCRProcessingWindow ()
        {
            InitializeComponent ();
        }
    }
}
