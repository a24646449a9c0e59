/*
 * Names a column and a sort direction for the results view; each setter raises change notification
 * and sets Modified, which XML serialization skips.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	public class ViewSortBy : PropertyChangedBase
	{
		private string _strColumnName;
		private ListSortDirection _eDirection;
		private bool _bModified;

		public ViewSortBy()
		{
		}

		public ViewSortBy(ViewSortBy sortBy)
		{
			ColumnName = sortBy.ColumnName;
			Direction = sortBy.Direction;
			// Writing the field directly, not through the setter, clears the flag the two setters
			// raised, so the copy starts unmodified.
			_bModified = false;
		}

		public string ColumnName
		{
			get { return _strColumnName; }
			set
			{
				SetProperty(ref _strColumnName, value, () => ColumnName);
				Modified = true;
			}
		}

		[XmlElement(ElementName = "Direction")]
		public ListSortDirection Direction
		{
			get { return _eDirection; }
			set
			{
				SetProperty(ref _eDirection, value, () => Direction);
				Modified = true;
			}
		}

		[XmlIgnore]
		public bool Modified
		{
			get { return _bModified; }
			private set { SetProperty(ref _bModified, value, () => Modified); }
		}
	}
}
