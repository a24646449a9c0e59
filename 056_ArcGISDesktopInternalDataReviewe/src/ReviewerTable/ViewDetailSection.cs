/*
 * Places a named, captioned detail section at a row and column position and raises change
 * notifications through SetProperty. Each setter also sets Modified, which XML serialization
 * skips.
 */
using System.Xml.Serialization;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	public class ViewDetailSection : PropertyChangedBase
	{
		private string _strName;
		private string _strCaption;
		private int _iRowPosition;
		private int _iColumnPosition;
		private bool _bModified;

		public ViewDetailSection()
		{ }

		public ViewDetailSection(ViewDetailSection section)
		{
			Name = section.Name;
			Caption = section.Caption;
			Row = section.Row;
			Column = section.Column;
			// Writing the field directly clears the flag the setters just raised, so a new copy
			// counts as unmodified.
			_bModified = false;
		}

		public string Name
		{
			get { return _strName; }
			set
			{
				SetProperty(ref _strName, value, () => Name);
				// Modified is set on every assignment, even when the value is unchanged, because
				// it does not depend on what SetProperty reports.
				Modified = true;
			}
		}

		public string Caption
		{
			get { return _strCaption; }
			set
			{
				SetProperty(ref _strCaption, value, () => Caption);
				Modified = true;
			}
		}


		public int Row
		{
			get { return _iRowPosition; }
			set
			{
				SetProperty(ref _iRowPosition, value, () => Row);
				Modified = true;
			}
		}

		public int Column
		{
			get { return _iColumnPosition; }
			set
			{
				SetProperty(ref _iColumnPosition, value, () => Column);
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
