/*
 * Resolves a ModuleType to the matching module view model held by ViewModelLocator.
 */
namespace BrileRa
{
	using BrileRa.Enums;
	using BrileRa.ViewModel;
	using BrileRa.ViewModel.Modular;

	public class ModularHelper
	{
		public static BaseModuleViewModel GetModuleViewByEnum(ModuleType navigation)
		{
			// Email, Identity and any value not listed here resolve to the Photograph view model,
			// so every input returns one of the locator's view models.
			switch (navigation)
			{
				case ModuleType.Photograph:
					return ViewModelLocator.Instance.Photograph;
				case ModuleType.Document:
					return ViewModelLocator.Instance.Document;
				case ModuleType.Whiteboard:
					return ViewModelLocator.Instance.Whiteboard;
				case ModuleType.Email:
					return ViewModelLocator.Instance.Photograph;
				case ModuleType.Barcode:
					return ViewModelLocator.Instance.Barcode;
				case ModuleType.Identity:
					return ViewModelLocator.Instance.Photograph;
				case ModuleType.Book:
					return ViewModelLocator.Instance.Book;
				case ModuleType.Invoice:
					return ViewModelLocator.Instance.Invoice;
				case ModuleType.Upload:
					return ViewModelLocator.Instance.Upload;
				case ModuleType.Measure:
					return ViewModelLocator.Instance.Measure;
				default:
					return ViewModelLocator.Instance.Photograph;
			}
		}
	}
}
