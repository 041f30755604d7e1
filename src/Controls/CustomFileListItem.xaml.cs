/*
 * Code-behind for a user control that calls an external static method, then loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using zgeDhnAXqBFnEO9F32p;

namespace BrileRa.Controls
{
    public partial class CustomFileListItem : UserControl
    {
        public CustomFileListItem()
        {
            oVLOcDAcGEaqfqKvLHt.aHk3LcnVEE();
            InitializeComponent();
        }
    }
}
