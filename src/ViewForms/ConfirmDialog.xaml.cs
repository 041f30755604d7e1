/*
 * Code-behind for a Border-based confirmation dialog that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class ConfirmDialog : Border
    {
        public ConfirmDialog()
        {
            InitializeComponent();
        }
    }
}
