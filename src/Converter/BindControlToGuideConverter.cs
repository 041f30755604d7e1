/*
 * Hands a GuideInfo back to a WPF multi-binding after pointing it at the control bound beside it.
 * The first bound value is the control, the second the GuideInfo, and the link is made on that
 * object as a side effect of conversion.
 */
using BrileRa.Controls;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BrileRa.Converter
{
    public class BindControlToGuideConverter : IMultiValueConverter
    {
        /// <summary>
        /// 获取当前绑定的Control以及GuideInfo
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With fewer than two bound values there is nothing to pair, so the binding gets null.
            if (values.Length < 2)
            {
                return null;
            }

            var control = values[0] as FrameworkElement;
            var guideInfo = values[1] as GuideInfo;

            // A second value that is not a GuideInfo yields null, and no control is assigned.
            if (guideInfo != null)
            {
                guideInfo.TargetControl = control;
            }

            return guideInfo;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
