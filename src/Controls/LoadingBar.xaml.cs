/*
 * A user control that starts collapsed and shows a status text and a details string held in
 * dependency properties. It also holds two visibility values that callers set, again as dependency
 * properties. Clicks from its two inner buttons reach the private handlers, which raise them again
 * as bubbling routed events with the control itself as source, so a parent element can react
 * without knowing the inner buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace BrileRa.Controls {
    /// <summary>
    /// LoadingBar.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingBar : UserControl {

        /// <summary>
        /// Bubble routing lets any ancestor handle these events with an attached handler, not only
        /// code that subscribes to this control.
        /// </summary>
        public static readonly RoutedEvent SwitchClickEvent = EventManager.RegisterRoutedEvent("SwitchClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LoadingBar));
        public static readonly RoutedEvent ReStartClickEvent = EventManager.RegisterRoutedEvent("ReStartClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(LoadingBar));
        /// <summary>
        /// Registered without metadata, so each visibility property defaults to Visible, the
        /// default enum value, until a caller sets it.
        /// </summary>
        public static readonly DependencyProperty ReOpenVisibilityProperty = DependencyProperty.Register("ReOpenVisibility", typeof(Visibility), typeof(LoadingBar));
        public static readonly DependencyProperty SwitchVisibilityProperty = DependencyProperty.Register("SwitchVisibility", typeof(Visibility), typeof(LoadingBar));

        /// <summary>
        /// Both strings default to null when nothing sets them.
        /// </summary>
        public static readonly DependencyProperty ShowTextProperty = DependencyProperty.Register("ShowText", typeof(String), typeof(LoadingBar));
        public static readonly DependencyProperty ShowDetailsProperty = DependencyProperty.Register("ShowDetails", typeof(String), typeof(LoadingBar));

        /// <summary>
        /// The add and remove accessors forward to the routed event system, so both += and XAML
        /// attribute syntax attach handlers to the event registered above.
        /// </summary>
        public event RoutedEventHandler SwitchClick {
            add { this.AddHandler(SwitchClickEvent, value); }
            remove { this.RemoveHandler(SwitchClickEvent, value); }
        }
        public event RoutedEventHandler ReStartClick {
            add { this.AddHandler(ReStartClickEvent, value); }
            remove { this.RemoveHandler(ReStartClickEvent, value); }
        }

        public Visibility ReOpenVisibility {
            get { return (Visibility)GetValue(ReOpenVisibilityProperty); }
            set { SetValue(ReOpenVisibilityProperty, value); }
        }
        public Visibility SwitchVisibility {
            get { return (Visibility)GetValue(SwitchVisibilityProperty); }
            set { SetValue(SwitchVisibilityProperty, value); }
        }

        public string ShowText {
            get { return (string)GetValue(ShowTextProperty); }
            set { SetValue(ShowTextProperty, value); }
        }
        public string ShowDetails {
            get { return (string)GetValue(ShowDetailsProperty); }
            set { SetValue(ShowDetailsProperty, value); }
        }

        public LoadingBar() {
            InitializeComponent();

            // The bar takes no layout space until a caller sets Visibility back to Visible.
            this.Visibility = Visibility.Collapsed;
        }

        private void BtnSwitch_Click(object sender, RoutedEventArgs e) {
            // Passing this as source makes handlers see the LoadingBar, not the inner button, as
            // e.Source.
            this.RaiseEvent(new RoutedEventArgs(SwitchClickEvent, this));
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            this.RaiseEvent(new RoutedEventArgs(ReStartClickEvent, this));
        }

    }
}
