namespace BrileRa
{
	using BrileRa.Models;

	public class MultiPageFactory
	{
		/// <summary>
		/// A queue page for a batch capture: it shows its export check box ticked, has an empty file
		/// entry that the capture fills in, and stays disabled and processing until then.
		/// </summary>
		public static MultiPageModel CreateMultiPageWithExport()
		{
			return new MultiPageModel
			{
				FileInfo = new FileModel(),
				IsProcessing = true,
				IsExportChecked = true,
				ExportCheckedVisibility = System.Windows.Visibility.Visible
			};
		}
	}
}
