/*
 * Bindable state for a field-selection control: the source tables, the chosen field names, the
 * field types to show and the shape field names. Every setter goes through the base class's
 * SetProperty, passing a lambda that names the property, so bound views see each change.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;

namespace ArcGIS.Internal.Desktop.DataReviewer.Controls
{
	class FieldsProperties : ViewModelBase
	{
		/// <summary>
		/// Assigning through the properties rather than the fields raises change notification. The
		/// field-type and shape-name lists keep their empty starting values.
		/// </summary>
		public FieldsProperties(ObservableCollection<DETable> tables, string[] selectedFields)
		{
			SelectedFieldNames = selectedFields;
			SourceTables = tables;
		}

		~FieldsProperties()
		{
		}

		private ObservableCollection<DETable> _sourceTables;
		private string[] _selectedFieldNames;
		/// <summary>
		/// Both lists start empty, so bindings see no null unless a caller later assigns null.
		/// </summary>
		private List<ReviewerFieldType> _fieldTypesToDisplay = new List<ReviewerFieldType>();
		private List<string> _shapeFieldNames = new List<string>();

		public ObservableCollection<DETable> SourceTables
		{
			get { return _sourceTables; }
			set { SetProperty(ref _sourceTables, value, () => SourceTables); }
		}

		public string[] SelectedFieldNames
		{
			get { return _selectedFieldNames; }
			set { SetProperty(ref _selectedFieldNames, value, () => SelectedFieldNames); }
		}

		public List<ReviewerFieldType> FieldTypesToDisplay
		{
			get { return _fieldTypesToDisplay; }
			set { SetProperty(ref _fieldTypesToDisplay, value, () => FieldTypesToDisplay); }
		}

		public List<string> ShapeFieldNames
		{
			get { return _shapeFieldNames; }
			set { SetProperty(ref _shapeFieldNames, value, () => ShapeFieldNames); }
		}
	}
}
