/*
 * Bindable model for one listed file. Every setter stores the value and raises a property-changed
 * notification, even when the value is unchanged, so bound views refresh on each assignment. Size,
 * Width, Height and IsImage feed SetFileDescription, which builds the FileDescription text.
 * Nothing calls it automatically, so it must be called again after any of those values changes.
 */
using System;
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
	public class FileModel : ObservableObject
	{
		private string path;
		public string Path
		{
			get
			{
				return path;
			}
			set 
			{
				path = value;
				RaisePropertyChanged(() => Path);
			}
		}

		private string name;
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
				RaisePropertyChanged(() => Name);
			}
		}

		private double width;
		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
				RaisePropertyChanged(() => Width);
			}
		}

		private double height;
		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
				RaisePropertyChanged(() => Height);
			}
		}

		private double size;
		public double Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
				RaisePropertyChanged(() => Size);
			}
		}

		private int fileNumber;
		public int FileNumber
		{
			get
			{
				return fileNumber;
			}
			set
			{
				fileNumber = value;
				RaisePropertyChanged(() => FileNumber);
			}
		}

		private string _fileDescription;
		public string FileDescription
		{
			get
			{
				return this._fileDescription;
			}
			set
			{
				_fileDescription = value;
				RaisePropertyChanged(() => FileDescription);
			}
		}

		private bool isImage;
		public bool IsImage
		{
			get
			{
				return this.isImage;
			}
			set
			{
				isImage = value;
				RaisePropertyChanged(() => IsImage);
			}
		}

		private bool isPrint;
		public bool IsPrint
		{
			get
			{
				return this.isPrint;
			}
			set
			{
				isPrint = value;
				RaisePropertyChanged(() => IsPrint);
			}
		}
		private bool isEmail;
		public bool IsEmail
		{
			get
			{
				return this.isEmail;
			}
			set
			{
				isEmail = value;
				RaisePropertyChanged(() => IsEmail);
			}
		}

		private bool isSelected;
		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				isSelected = value;
				RaisePropertyChanged(() => IsSelected);
			}
		}


		private int selectCount;
		public int SelectCount
		{
			get
			{
				return this.selectCount;
			}
			set
			{
				selectCount = value;
				RaisePropertyChanged(() => SelectCount);
			}
		}

		private int modelType;
		public int ModelType
		{
			get
			{
				return this.modelType;
			}
			set
			{
				modelType = value;
				RaisePropertyChanged(() => ModelType);
			}
		}


		private string processThumbnailImage;
		public string ProcessThumbnailImage
		{
			get
			{
				return this.processThumbnailImage;
			}
			set
			{
				processThumbnailImage = value;
				RaisePropertyChanged(() => ProcessThumbnailImage);
			}
		}

		/// <summary>
		/// 对 上述 FileDescription 的二次处理
		/// 用于打印预览图片尺寸大小
		/// </summary>
		public void SetFileDescription()
		{
			// size is read as kilobytes: a value up to 1024 stays in KB with divisor 1.
			string sizeType = "KB";
			var sizeDivisor = 1d;

			// The bounds are strict, so exactly 1024 or exactly 1048576 matches no branch and
			// prints unscaled in KB, for example "1024KB". A size of 2048 takes this branch and
			// prints "2MB".
			if (this.size > 1024 && this.size < 1024 * 1024)
			{
				sizeType = "MB";
				sizeDivisor = 1024;
			}
			else if (this.size > 1024 * 1024 && this.size < 1024 * 1024 * 1024)
			{
				sizeType = "GB";
				sizeDivisor = 1024 * 1024;
			}
			else if (this.size > 1024 * 1024 * 1024)
			{
				sizeType = "TB";
				// 1024 * 1024 * 1024 is computed as int (1073741824), which still fits in int
				// before it widens to double.
				sizeDivisor = 1024 * 1024 * 1024;
			}

			if (this.IsImage)
			{
				// For example, width 800, height 600 and size 3072 give "800×600 3MB". Math.Round
				// rounds midpoints to even, so 2.5 becomes 2.
				this.FileDescription = string.Format("{0}×{1} {2}{3}", this.width, this.height, Math.Round((this.size / sizeDivisor)), sizeType);
			}
			else
			{
				this.FileDescription = string.Format("{0} {1}", Math.Round((this.size / sizeDivisor)), sizeType);
			}
		}
	}
}
