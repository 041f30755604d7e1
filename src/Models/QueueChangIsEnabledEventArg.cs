/*
 * Event data holding an image path, set at construction, and a settable enabled flag.
 */
using System;

namespace BrileRa.Models
{
	public class QueueChangIsEnabledEventArg : EventArgs
	{
		public string ImagePath
		{
			get; set;
		}
		public bool IsEnabled
		{
			get; set;
		}
		public QueueChangIsEnabledEventArg(string imagePath)
		{
			this.ImagePath = imagePath;
		}
	}
}
