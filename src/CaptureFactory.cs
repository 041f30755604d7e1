namespace BrileRa
{
	using BrileRa.Enums;
	using BrileRa.Helper;
	using BrileRa.Models;
	using BrileRa.ViewModel;

	public class CaptureFactory
	{
		/// <summary>
		/// Builds one capture's model from the module's options and drawing state: a new source
		/// path in the module's cache folder, the module's output folder, and the crop, edge,
		/// merge, scan and barcode choices. The regions, DPI and compression are filled in later by
		/// UpdateServiceModel.
		/// </summary>
		public static CaptureModel CreateServiceModel(ModuleType navigation, ModuleParameterModel moduleParameter, DrawingParameterModel drawingParameter)
		{
			return new CaptureModel
			{
				Navigation = navigation,
				ChildPath = moduleParameter.ChildPath,
				SrcPath = PathHelper.CreateSrcTempleImageFilePath(navigation, moduleParameter.ChildPath),
				CurrentModuleFolderPath = ModularHelper.GetModuleViewByEnum(navigation).RecordParameter.CurrentFolderPath,
				Language = moduleParameter.Languages == null ? null : string.Join(",", moduleParameter.Languages),
				AudioSource = moduleParameter.CurrentAudioDevice?.DisplayName,
				IsManualPaging = moduleParameter.ManualPaging,
				IsEdgeRestore = moduleParameter.EdgeRestore,
				IsEdgeReplace = moduleParameter.EdgeReplace,
				IsMergeImages = moduleParameter.MergeImages,
				VideoAngle = (int)drawingParameter.Angle,
				BarcodeType = moduleParameter.BarcodeFormat?.BarCodeFormat ?? BarcodeFormat.D1Barcode,
				BarcodeScanModel = moduleParameter.BarcodeScan?.ScanMode ?? BarcodeScan.None,
				ScanModel = moduleParameter.Scan?.ScanMode ?? ScanMode.Single,
				WatermarkParameter = drawingParameter.Watermark,
				CroppingModel = new CroppingNormalModel
				{
					Cropping = moduleParameter.Cropping?.Cropping ?? CroppingType.None,
					Separate = moduleParameter.Separate?.Separate ?? SeparateType.None,
					ListRect = ViewModelLocator.Instance.Camera.DefaultRegions()
				},
				OutputInfo = new OutputImageModel
				{
					ImageSetting = moduleParameter.ImageEffect?.ImageEffectMode ?? ImageEffect.Original,
					NameFormat = moduleParameter.NameFormat?.NameFormatMode ?? NameFormat.DateTime,
					OutputFormat = moduleParameter.OutputFormat?.OutputFormatMode ?? OutputFormat.JPG,
					Prefix = moduleParameter.Prefix
				}
			};
		}
	}
}
