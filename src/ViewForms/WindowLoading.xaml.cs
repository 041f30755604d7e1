/*
 * Code-behind for the main window's loading Border that only loads its markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class MainWindowLoading : Border
    {
        public MainWindowLoading()
        {
            InitializeComponent();
        }
    }
}
