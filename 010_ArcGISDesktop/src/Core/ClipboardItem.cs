/*
 * Holds the data for one clipboard or drag-and-drop item: a string payload, an item info value, an
 * operation mode, a process ID and a hash code. Only setting the drag tooltip raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core.DragDrop;

namespace ArcGIS.Desktop.Core
{
	[Serializable]
	public class ClipboardItem : IFrameworkClipBoardItem, INotifyPropertyChanged
	{
		#region Public properties

		public string Data { get; set; }

		public ESRI.ArcGIS.ItemIndex.ItemInfoValue ItemInfoValue { get; set; }

		public OperationMode Operation { get; set; }

		public int ProcessID { get; set; }

		public int HashCode { get; set; }

		/// <summary>
		/// Read-only, taken from the current ItemInfoValue each time it is read.
		/// </summary>
		public string CatalogPath => ItemInfoValue.catalogPath;

		private DragDropTooltip _dragTooltip;

		/// <summary>
		/// Left out of XML serialization, unlike the other public properties.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public DragDropTooltip DragToolTip
		{
			get { return _dragTooltip; }
			set { _dragTooltip = value; NotifyPropertyChanged("DragToolTip"); }
		}
		#endregion

		#region INotifyPropertyChanged
		/// <summary>
		/// Keeps the event's backing field out of binary serialization, so the item's subscribers
		/// are not serialized with it.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		private void NotifyPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		#endregion
	}
}
