// Stand-in for the maker's ShellContextMenu, which shows the Windows Explorer context menu of
// files. That menu belongs to the Windows shell and can't be built here: this plain stand-in
// shows no menu and only logs the request.
using System.Drawing;
using System.IO;
using System.Linq;

namespace DorlanoScan.Core
{
    public class ShellContextMenu
    {
        public void ShowContextMenu(FileInfo[] files, Point position, uint flags)
        {
            DebugHelper.WriteLine("Shell context menu not available ({0}, {1}): {2}", position.X, position.Y, string.Join(", ", files.Select(f => f.FullName)));
        }
    }
}
