/*
 * Code-behind for the Border that holds the main window's content and only loads its markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class MainWindowContent : Border
    {
        public MainWindowContent()
        {
            InitializeComponent();
        }
    }
}
