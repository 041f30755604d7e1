namespace BrileRa
{
	using BrileRa.Models;

	public class MergePageFactory
	{
		/// <summary>
		/// A queue page for one side of a two-page or ID-card merge; the queue gives it the slot's
		/// label and type, and the capture fills in its file.
		/// </summary>
		public static MergePageModel CreateMergePage()
		{
			return new MergePageModel
			{
				FileInfo = new FileModel(),
				IsProcessing = true
			};
		}
	}
}
