/*
 * Code-behind for the record user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class RecordView : UserControl
    {
        public RecordView()
        {
            InitializeComponent();
        }
    }
}
