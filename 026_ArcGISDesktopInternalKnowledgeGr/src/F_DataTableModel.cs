using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Immutable pair of a coded value and its description; it raises no change notifications after
	/// construction.
	/// </summary>
	public class CodedValueInfoModel : PropertyChangedBase
	{
		private object _value;
		private string _description;

		public CodedValueInfoModel(object value, string description)
		{
			_value = value;
			_description = description;
		}

		public object Value
		{
			get { return _value; }
		}

		public string Description
		{
			get { return _description; }
		}

		//Used for quick search and filter in column field filter controls
		public override string ToString()
		{
			// Throws if Value is null, since the constructor accepts any object unchecked.
			return Value.ToString();
		}


	}

	public class ColumnMappingInfoModel : PropertyChangedBase
	{
		//Each KG.ColumnInfo represents a column in the KG Large Language Model (LLM)
		//that needs to be mapped to any of the selected feature layer's fields.
		//For example, in a KG.ColumnInfo "Sample.Category" may need to be mapped to a layer field called "cat"...
		//This represents the left hand side the mapping (the LLM column)
		private string _sourceColumn;

		//The selected layer column that will replace the above "LLM Column".
		//For example, "Header" may be replaced by "Name" and "Address" by "Location", etc
		//This can be the same as "_sourceColumn" when no mapping is required.
		private string _mappedColumn;

		private bool _isMapped;
		private bool _isEditing = false;

		//Name of the columns in the currently selected 'Dataset Columns'.
		//These values are used to populate the 'Mapped Column' fields per row for each LLM column being mapped.
		private List<string> _availableColumnNames = new List<string>();

		public ColumnMappingInfoModel(List<string> availableColumnNames)
		{
			// Names are copied into this row's own list in ordinal-insensitive default string
			// order, so later changes to the caller's list do not reach the row.
			_availableColumnNames.AddRange(availableColumnNames.OrderBy(cn => cn));
		}

		public string SourceColumn
		{
			get { return _sourceColumn; }
			set
			{
				_sourceColumn = value;
				NotifyPropertyChanged(nameof(SourceColumn));
				// HasValidMapping is computed from both column names, so each setter raises its
				// change too; without this, bindings on HasValidMapping would not refresh.
				NotifyPropertyChanged(nameof(HasValidMapping));
			}
		}

		public string MappedColumn
		{
			get { return _mappedColumn; }
			set
			{
				_mappedColumn = value;
				NotifyPropertyChanged(nameof(MappedColumn));
				NotifyPropertyChanged(nameof(HasValidMapping));
			}
		}


		public bool IsMapped
		{
			get { return _isMapped; }
			set
			{
				// IsMapped is set independently and is never derived from HasValidMapping.
				_isMapped = value;
				NotifyPropertyChanged(nameof(IsMapped));
			}
		}

		public bool HasValidMapping
		{
			get
			{
				// A mapping counts as valid only when both names are non-empty; null and "" are
				// treated alike.
				return (!string.IsNullOrEmpty(_sourceColumn)) &&
								(!string.IsNullOrEmpty(_mappedColumn));

			}
		}

		public bool IsEditing
		{
			get { return _isEditing; }
			set
			{
				_isEditing = value;
				NotifyPropertyChanged(nameof(IsEditing));
			}
		}

		public List<string> AvailableColumnNames => _availableColumnNames;


	}

}
