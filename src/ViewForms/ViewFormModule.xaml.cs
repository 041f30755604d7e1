/*
 * Code-behind for the module user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace BrileRa.ViewForms
{
    public partial class ModuleView : UserControl
    {
       
        public ModuleView()
        {
            InitializeComponent();
        }
        
    }
}
