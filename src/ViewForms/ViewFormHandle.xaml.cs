/*
 * Code-behind for the handle user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class HandleView : UserControl
    {
        public HandleView()
        {
            InitializeComponent();
        }
    }
}
