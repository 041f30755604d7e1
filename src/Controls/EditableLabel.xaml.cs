/*
 * A WPF user control that swaps a read-only text view for an inline text box whenever its Editable
 * dependency property changes. The property-changed callback casts the sender and toggles the
 * named elements RN, LB and EditLB. Entering edit mode copies LB's text into the box, focuses it
 * and preselects it. Edits are handed out through NewText on Return or on lost focus, so anything
 * bound to NewText must react to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrileRa.Controls
{
    public partial class EditableLabel : UserControl
    {
        public EditableLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 编辑状态
        /// </summary>
        public bool Editable
        {
            get { return (bool)GetValue(EditableProperty); }
            set { SetValue(EditableProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so the control starts in view mode; every change runs the
        /// OnActiveChanged callback.
        /// </summary>
        public static readonly DependencyProperty EditableProperty =
            DependencyProperty.Register("Editable", typeof(bool), typeof(EditableLabel), new FrameworkPropertyMetadata(false, OnActiveChanged));

        /// <summary>
        /// 绑定显示的文本
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(EditableLabel), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// 绑定的对应显示文本的字段名
        /// </summary>
        public string ViewName
        {
            get { return (string)GetValue(ViewNameProperty); }
            set { SetValue(ViewNameProperty, value); }
        }
        public static readonly DependencyProperty ViewNameProperty =
            DependencyProperty.Register("ViewName", typeof(string), typeof(EditableLabel), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 新的文本，绑定后需要及时处理这个值
        /// </summary>
        public string NewText
        {
            get { return (string)GetValue(NewTextProperty); }
            set { SetValue(NewTextProperty, value); }
        }
        public static readonly DependencyProperty NewTextProperty =
            DependencyProperty.Register("NewText", typeof(string), typeof(EditableLabel), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// In edit mode RN is hidden while LB and the input are shown; leaving edit mode restores
        /// RN and hides the other two.
        /// </summary>
        private static void OnActiveChanged(bool editable, TextBlock txtRN, TextBlock txtLB, TextBox txtInput)
        {
            if (editable)
            {
                txtRN.Visibility = Visibility.Hidden;
                txtLB.Visibility = Visibility.Visible;
                txtInput.Visibility = Visibility.Visible;
                txtInput.Text = txtLB.Text.ToString();
                //光标聚焦到文本框
                txtInput.Focus();
                //选择最后一个点左边的文本
                int dotIndex = txtInput.Text.LastIndexOf(".");
                // For example, "report.final.txt" has its last dot at index 12, so "report.final"
                // is selected; with no dot the whole text is selected.
                txtInput.Select(0, dotIndex >= 0 ? dotIndex : txtInput.Text.Length);
            }
            else
            {
                txtRN.Visibility = Visibility.Visible;
                txtLB.Visibility = Visibility.Hidden;
                txtInput.Visibility = Visibility.Hidden;
            }
        }
        private static void OnActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            bool isAllow = (bool)e.NewValue;
            var control = (EditableLabel)d;
            control.Editable = isAllow;
            // Passes the control's own named elements, because the static helper has no instance
            // to read them from.
            OnActiveChanged(isAllow, control.RN, control.LB, control.EditLB);
        }

        /// <summary>
        /// Return and losing focus both write NewText, so a Return followed by a focus change sets
        /// the same value twice; a dependency property raises no change for an unchanged value.
        /// </summary>
        private void EditLB_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                NewText = EditLB.Text;//绑定
        }
        private void EditLB_LostFocus(object sender, RoutedEventArgs e)
        {
            NewText = EditLB.Text;//绑定
        }
    }
}
