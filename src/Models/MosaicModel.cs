/*
 * Bindable description of one mosaic overlay: its visibility, the x and y of its four corners, and
 * an identifier string. The visibility and corner setters raise property-changed notifications, so
 * a bound view can move or hide the overlay. GUID raises none, so changing it does not update a
 * view. MinWidth and MinHeight are static public fields shared by every instance, and nothing in
 * this class enforces them against the corner values.
 */
using GalaSoft.MvvmLight;
using System.Windows;

namespace BrileRa.Models
{
	public class MosaicModel : ObservableObject
	{
		public static double MinWidth = 200;
		public static double MinHeight = 100;

		/// <summary>
		/// Defaults to Visibility.Visible, the enum's zero value, until it is set.
		/// </summary>
		private Visibility visiblility;
		/// <summary>
		/// 马赛克是否可视
		/// </summary>
		public Visibility MosaicVisibility
		{
			get
			{
				return visiblility;
			}
			set
			{
				visiblility = value;
				RaisePropertyChanged(() => this.MosaicVisibility);
			}
		}

		/// <summary>
		/// Corner coordinates start at 0 and are never checked against each other, so the setters
		/// can leave the four points in any shape.
		/// </summary>
		private double mosaioLeftTopPointX;
		/// <summary>
		/// 马赛克左上角x坐标
		/// </summary>
		public double MosaioLeftTopPointX
		{
			get
			{
				return this.mosaioLeftTopPointX;
			}
			set
			{
				this.mosaioLeftTopPointX = value;
				RaisePropertyChanged(() => this.MosaioLeftTopPointX);
			}
		}

		private double mosaioLeftTopPointY;
		/// <summary>
		/// 马赛克左上角y坐标
		/// </summary>
		public double MosaioLeftTopPointY
		{
			get
			{
				return this.mosaioLeftTopPointY;
			}
			set
			{
				this.mosaioLeftTopPointY = value;
				RaisePropertyChanged(() => this.MosaioLeftTopPointY);
			}
		}
		private double mosaioLeftBottomPointX;
		/// <summary>
		/// 马赛克左下角x坐标
		/// </summary>
		public double MosaioLeftBottomPointX
		{
			get
			{
				return this.mosaioLeftBottomPointX;
			}
			set
			{
				this.mosaioLeftBottomPointX = value;
				RaisePropertyChanged(() => this.MosaioLeftBottomPointX);
			}
		}

		private double mosaioLeftBottomPointY;
		/// <summary>
		/// 马赛克左下角y坐标
		/// </summary>
		public double MosaioLeftBottomPointY
		{
			get
			{
				return this.mosaioLeftBottomPointY;
			}
			set
			{
				this.mosaioLeftBottomPointY = value;
				RaisePropertyChanged(() => this.MosaioLeftBottomPointY);
			}
		}
		private double mosaioRightBottomPointX;
		/// <summary>
		/// 马赛克右下角x坐标
		/// </summary>
		public double MosaioRightBottomPointX
		{
			get
			{
				return this.mosaioRightBottomPointX;
			}
			set
			{
				this.mosaioRightBottomPointX = value;
				RaisePropertyChanged(() => this.MosaioRightBottomPointX);
			}
		}

		private double mosaioRightBottomPointY;
		/// <summary>
		/// 马赛克右下角y坐标
		/// </summary>
		public double MosaioRightBottomPointY
		{
			get
			{
				return this.mosaioRightBottomPointY;
			}
			set
			{
				this.mosaioRightBottomPointY = value;
				RaisePropertyChanged(() => this.MosaioRightBottomPointY);
			}
		}


		private double mosaioRightTopPointX;
		/// <summary>
		/// 马赛克右上角x坐标
		/// </summary>
		public double MosaioRightTopPointX
		{
			get
			{
				return this.mosaioRightTopPointX;
			}
			set
			{
				this.mosaioRightTopPointX = value;
				RaisePropertyChanged(() => this.MosaioRightTopPointX);
			}
		}

		private double mosaioRightTopPointY;
		/// <summary>
		/// 马赛克右上角y坐标
		/// </summary>
		public double MosaioRightTopPointY
		{
			get
			{
				return this.mosaioRightTopPointY;
			}
			set
			{
				this.mosaioRightTopPointY = value;
				RaisePropertyChanged(() => this.MosaioRightTopPointY);
			}
		}

		/// <summary>
		/// Stores any string as given, with no format check and no change notification.
		/// </summary>
		private string guid;
		/// <summary>
		/// 控件唯一标识
		/// </summary>
		public string GUID
		{
			get
			{
				return guid;
			}
			set
			{
				guid = value;
			}
		}
	}
}
