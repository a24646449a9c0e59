using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using System;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// Defines the a column in the reviewer results view.
	/// </summary>
	public class ViewColumn : PropertyChangedBase
	{
		private string _strName;
		private string _strPropertyName;
		private string _strHeader;
		private bool _bWrapText;
		private ViewColumnType _type;
		private string _strSectionName;
		private bool _bModified;
		private string _converterName;
		private IValueConverter _fieldConverter;
		private DataTemplate _cellTemplate;
		private bool _bCanSort;
		private bool _bCanEdit;
		/// <summary>
		/// Columns are visible unless set otherwise, including when the XML omits Visible.
		/// </summary>
		private bool _bVisible = true;

		/// <summary>
		/// Creates a new instance of a ViewColumn.
		/// </summary>
		public ViewColumn()
		{
			
		}

		/// <summary>
		/// Creates a new instance of a ViewColumn based on the column specified.
		/// </summary>
		/// <param name="column"></param>		
		public ViewColumn(ViewColumn column)
		{
			Name = column.Name;
			PropertyName = column.PropertyName;
			Header = column.Header;
			Visible = column.Visible;
			WrapText = column.WrapText;
			Type = column.Type;
			DetailSection = column.DetailSection;
			CellTemplate = column.CellTemplate;
			ConverterName = column.ConverterName;
			// The ConverterName setter has already created a new converter in _fieldConverter;
			// this assignment publishes it through FieldConverter, so the copy gets its own
			// instance.
			if (ConverterName != null)
			{
				FieldConverter = _fieldConverter;
			}
			// Reset after the setters, which set Modified to true. CanSort and CanEdit are written
			// to their fields and raise no change notification.
			_bModified = false;
			_bCanSort = column.CanSort;
			_bCanEdit = column.CanEdit;
		}

		/// <summary>
		/// The name of this column. This name should match the name of one of the view columns.
		/// </summary>
		public string Name
		{
			get { return _strName; }
			set
			{
				SetProperty(ref _strName, value, () => Name);
				Modified = true;
			}
		}

		/// <summary>
		/// This column's business DataItem bound property name (used to bind the ResultsDataGridRow to the DataGridViewItem)
		/// </summary>
		public string PropertyName
		{
			get { return _strPropertyName; }
			set
			{
				SetProperty(ref _strPropertyName, value, () => PropertyName);
				Modified = true;
			}
		}

		/// <summary>
		/// The text that will be displayed in the column header.
		/// </summary>
		public string Header
		{
			get { return _strHeader; }
			set
			{
				SetProperty(ref _strHeader, value, () => Header);
				Modified = true;
			}
		}

		/// <summary>
		/// Indicates whether the column is visible in the view.
		/// </summary>
		public bool Visible
		{
			get { return _bVisible; }
			set
			{
				SetProperty(ref _bVisible, value, () => Visible);
				Modified = true;
			}
		}

		/// <summary>
		/// Indicates whether to wrap the text displayed in the column.
		/// </summary>
		public bool WrapText
		{
			get { return _bWrapText; }
			set
			{
				SetProperty(ref _bWrapText, value, () => WrapText);
				Modified = true;
			}
		}

		/// <summary>
		/// Specifies the type of column. The type determines what control is used to render the column content.
		/// There are only a few supported column types.
		/// </summary>
		public ViewColumnType Type
		{
			get { return _type; }
			set
			{
				SetProperty(ref _type, value, () => Type);
				Modified = true;
			}
		}

		/// <summary>
		/// The name of the detail section this column belongs to.
		/// </summary>
		public string DetailSection
		{
			get { return _strSectionName; }
			set
			{
				SetProperty(ref _strSectionName, value, () => DetailSection);
				Modified = true;
			}
		}
		
		/// <summary>
		/// Indicates whether the view column has been modified since the view was loaded or saved.
		/// </summary>
		[XmlIgnore]
		public bool Modified
		{
			get { return _bModified; }
			private set { SetProperty(ref _bModified, value, () => Modified); }
		}

		/// <summary>
		/// Setting a name creates the converter at once; the name must resolve through Type.GetType
		/// to a type with a public parameterless constructor that implements IValueConverter.
		/// </summary>
		public string ConverterName
		{
			get { return _converterName; }
			set 
			{ 
				SetProperty(ref _converterName, value, () => ConverterName);
				if (_converterName != null)
				{
					try
					{
						// Type.GetType returns null for an unknown name, which makes
						// CreateInstance throw; any failure is rethrown with the column name, so a
						// bad name in XML fails the load.
						_fieldConverter = (IValueConverter)Activator.CreateInstance(System.Type.GetType(_converterName));
					}
					catch (Exception)
					{
						throw new Exception(ReviewerTemplatesRes.ConverterException + this.Name);
					}
				}
			}
		}

		/// <summary>
		/// Unlike the serialized display properties, CellTemplate, CanSort and CanEdit do not set
		/// Modified.
		/// </summary>
		public DataTemplate CellTemplate
		{
			get { return _cellTemplate; }
			set
			{
				SetProperty(ref _cellTemplate, value, () => CellTemplate);
			}
		}

		[XmlIgnore]
		public IValueConverter FieldConverter
		{
			get { return _fieldConverter; }
			private set { SetProperty(ref _fieldConverter, value, () => FieldConverter); }
		}

		public bool CanSort
		{
			get { return _bCanSort; }
			set
			{
				SetProperty(ref _bCanSort, value, () => CanSort);
			}
		}

		public bool CanEdit
		{
			get { return _bCanEdit; }
			set
			{
				SetProperty(ref _bCanEdit, value, () => CanEdit);
			}
		}
	}
}
