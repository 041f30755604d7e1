/*
 * Plain event-argument classes that carry queue progress, queue changes, photo and scan modes, and
 * per-item record add, update, process and delete notices from publishers to handlers. They hold
 * data only and raise nothing themselves. Some flags have private setters: IsAddAndUpdateNumber
 * becomes true only through InitalizationWhenExistFile, and IsUpdateName and IsUpdateAndNumber are
 * fixed by the constructor that is used.
 */
using BrileRa.Enums;
using System;
using System.Collections.Generic;

namespace BrileRa.Models
{
	public class QueueProcessValueChangedEventArg : EventArgs
	{
		public int Total
		{
			get; set;
		}
		public int ProcessValue
		{
			get; set;
		}
	}
	public class QueueCollectionChangedEventArgs : EventArgs
	{
		public OperationType Operation { get; set; }
		public BasePageModel FileModel { get; set; }
		public List<string> DeletePath { get; set; }
	}
	public class PhotoChangedEventArg : EventArgs
	{
		public PhotoMode Photo { get; set; }
	}
	public class ScanChangedEventArg : EventArgs
	{
		public ScanMode Scan { get; set; }
	}
	public class RecordAddItemEventArg : EventArgs
	{
		public string ItemKey { get; set; }
		public bool IsImage { get; set; }
		/// <summary>
		/// 是否处理
		/// </summary>
		public bool IsProcess { get; set; }

		public string ItemPath { get; set; }

		public bool IsAddAndUpdateNumber { get; private set; }

		public int ModelType { get; set; }

		// Constructors

		public RecordAddItemEventArg()
		{
			// Empty constructor
		}
		public RecordAddItemEventArg(string itemKey)
		{
			this.ItemKey = itemKey;
		}

		// Functions
		/// <param name="path"></param>
		/// <param name="isImage"></param>
		public void InitalizationWhenExistFile(string path, bool isImage)
		{
			this.ItemPath = path;
			this.IsImage = isImage;
			// Only this method sets the flag, so an instance made by either constructor keeps it
			// false.
			this.IsAddAndUpdateNumber = true;
		}
	}
	public class RecordUpdateItemEventArg : EventArgs
	{
		public string ItemKey { get; set; }
		public string ItemPath{ get; set; }
		public bool IsUpdateName { get; private set; }

		// Constructors
		public RecordUpdateItemEventArg(string itemKey)
		{
			this.ItemKey = itemKey;
			// The key constructor always marks a name update; the bool constructor below leaves
			// ItemKey null.
			this.IsUpdateName = true;
		}
		public RecordUpdateItemEventArg(bool isUpdateName)
		{
			this.IsUpdateName = isUpdateName;
		}
	}
	public class RecordBeginItemProcessEventArg : EventArgs
	{
		public string ItemKey { get; set; }
		public RecordBeginItemProcessEventArg(string itemKey)
		{
			this.ItemKey = itemKey;
		}
	}
	public class RecordEndItemProcessEventArg : EventArgs
	{
		public string ItemKey { get; set; }
		public bool IsUpdateAndNumber { get; private set; }
		public RecordEndItemProcessEventArg(string itemKey, bool isUpdateAndNumber)
		{
			this.ItemKey = itemKey;
			this.IsUpdateAndNumber = isUpdateAndNumber;
		}
	}
	/// <summary>
	/// Unlike the other record argument classes, this one does not derive from EventArgs.
	/// </summary>
	public class RecordDeleteItemEventArg
	{
		public string ItemKey { get; set; }
		public string ItemPath { get; set; }
		public RecordDeleteItemEventArg(string itemKey)
		{
			this.ItemKey = itemKey;
		}
	}
}
