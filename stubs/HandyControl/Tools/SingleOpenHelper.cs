// Stand-in for the HandyControl control library: keeps one control of a kind open. CreateControl
// makes a new T and first closes the PopupWindow still showing the T it made before, if any.
using System;
using System.Collections.Generic;
using System.Windows;
using HandyControl.Controls;

namespace HandyControl.Tools
{
    public static class SingleOpenHelper
    {
        private static readonly Dictionary<Type, WeakReference> Made = new Dictionary<Type, WeakReference>();

        public static T CreateControl<T>() where T : FrameworkElement, new()
        {
            if (Made.TryGetValue(typeof(T), out var before) && before.Target is FrameworkElement element
                && System.Windows.Window.GetWindow(element) is PopupWindow { IsVisible: true } popup)
            {
                popup.Close();
            }
            var control = new T();
            Made[typeof(T)] = new WeakReference(control);
            return control;
        }
    }
}
