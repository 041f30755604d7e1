/*
 * Plain data holder for an image path and the x and y of four corner points. The properties only
 * store and return values: they raise no change notifications and check nothing, so callers must
 * keep the corners consistent themselves.
 */
namespace BrileRa.Models
{
	public class ImageInfoModel
	{
		private string _path;
		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		/// <summary>
		/// Corners run left-top, right-top, right-bottom, left-bottom as separate X and Y doubles
		/// that default to 0.
		/// </summary>
		private double leftTopPointX;
		public double LeftTopPointX
		{
			get
			{
				return leftTopPointX;
			}
			set
			{
				leftTopPointX = value;
			}
		}
		private double leftTopPointY;
		public double LeftTopPointY
		{
			get
			{
				return leftTopPointY;
			}
			set
			{
				leftTopPointY = value;
			}
		}

		private double rightTopPointX;

		// Properties
		public double RightTopPointX
		{
			get
			{
				return rightTopPointX;
			}
			set
			{
				rightTopPointX = value;
			}
		}
		private double rightTopPointY;
		public double RightTopPointY
		{
			get
			{
				return rightTopPointY;
			}
			set
			{
				rightTopPointY = value;
			}
		}


		private double rightBottomPointX;
		public double RightBottomPointX
		{
			get
			{
				return rightBottomPointX;
			}
			set
			{
				rightBottomPointX = value;
			}
		}
		private double rightBottomPointY;
		public double RightBottomPointY
		{
			get
			{
				return rightBottomPointY;
			}
			set
			{
				rightBottomPointY = value;
			}
		}


		private double leftBottomPointX;
		public double LeftBottomPointX
		{
			get
			{
				return leftBottomPointX;
			}
			set
			{
				leftBottomPointX = value;
			}
		}
		private double leftBottomPointY;
		public double LeftBottomPointY
		{
			get
			{
				return leftBottomPointY;
			}
			set
			{
				leftBottomPointY = value;
			}
		}
		
	}
}
