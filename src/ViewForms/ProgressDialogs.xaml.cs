/*
 * Code-behind for a Border-based progress dialog; its constructor only loads the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class ProgressDialogs : Border
    {
        public ProgressDialogs()
        {
            InitializeComponent();
        }
    }
}
