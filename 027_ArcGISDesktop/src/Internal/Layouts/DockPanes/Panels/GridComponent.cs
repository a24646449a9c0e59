using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels;
internal class GridLineProvider
{
	public CIMMapGrid Source { get; set; }

	public IEnumerable<CIMGridLine> GetGridLines()
	{
		if (Source is CIMGraticule)
		{
			return (Source as CIMGraticule).GridLines;
		}
		else if (Source is CIMMeasuredGrid)
		{
			return (Source as CIMMeasuredGrid).GridLines;
		}
		else if (Source is CIMReferenceGrid)
		{
			return (Source as CIMReferenceGrid).GridLines;
		}
		else if (Source is CIMCustomGrid)
		{
			return (Source as CIMCustomGrid).GridLines;
		}

		// Null for any other grid type, including when Source is null; callers must check.
		return null;
	}
}

internal class GridComponent : PropertyChangedBase
{
	private bool _isSelected;
	private bool _isEditable;
	private string _name = "";

	// edge selection persistence for this component across panel resets
	private List<bool> _edgeSelectionState = new List<bool>();


	public string Name
	{
		get => _name;
		set => SetProperty(ref _name, value, () => Name);
	}

	public GridElementType ElementType { get; set; }

	public int NorthingIndex { get; set; }
	public int EastingIndex { get; set; }

	public bool IsSelected
	{
		get => _isSelected;
		set => SetProperty(ref _isSelected, value, () => IsSelected);
	}
	public bool IsEditable
	{
		get => _isEditable;
		set
		{
			// Captured before SetProperty overwrites the field; it is true only on a true-to-false
			// change, so the rename is applied once, when editing ends.
			bool changed = this._isEditable && !value;
			SetProperty(ref _isEditable, value, () => IsEditable);
			//When editing is done (and ended)
			if (changed && Parent != null)
			{
				// The call is not awaited, so the setter returns before the name is applied.
				Parent?.ComponentsPanelModel?.OnApplyComponentNameAsync();
			}
		}
	}

	public GridPanelVMBase Parent { get; set; }

	public List<bool> EdgeSelectionState => _edgeSelectionState;

	/// <summary>
	/// Save edge selection state to component-specific storage
	/// </summary>
	public void SaveEdgeSelectionState(GridEdgeData[] edges)
	{
		if (edges == null) return;

		// Ensure the list size matches the edges array
		if (edges.Length == _edgeSelectionState.Count)
		{
			// Same size, just update values
			for (int i = 0; i < edges.Length; i++)
			{
				_edgeSelectionState[i] = edges[i].IsSelected;
			}
		}
		else
		{
			// Different size, clear and rebuild
			_edgeSelectionState.Clear();
			foreach (var edge in edges)
			{
				_edgeSelectionState.Add(edge.IsSelected);
			}
		}
	}

	/// <summary>
	/// Restore edge selection state from component-specific storage
	/// </summary>
	public bool RestoreEdgeSelectionState(ref ObservableCollection<GridEdgeData> edges)
	{
		// Returns false when there is nothing to restore or when the stored state was rebuilt from
		// the edges; true means the stored state now matches the edges.
		if (edges == null || edges.Count() == 0) return false;

		// Check if the count matches
		if (_edgeSelectionState.Count() != edges.Count())
		{
			// A count mismatch means the edge set changed shape, so the current edges become the
			// new stored state instead of being overwritten.
			SaveEdgeSelectionState(edges.ToArray());
			return false;
		}

		// Check if any selection state changed
		bool hasChanged = false;
		for (int i = 0; i < edges.Count(); i++)
		{
			if (i < _edgeSelectionState.Count() && edges[i].IsSelected != _edgeSelectionState[i])
			{
				hasChanged = true;
				break;
			}
		}

		// Leaving matching edges untouched avoids setting IsSelected again and raising change
		// notifications for nothing.
		if (!hasChanged) return true;

		// Restore the state
		for (int i = 0; i < edges.Count(); i++)
		{
			if (i < _edgeSelectionState.Count())
			{
				edges[i].IsSelected = _edgeSelectionState[i];
			}
			else
			{
				edges[i].IsSelected = false;
			}
		}
		return true;
	}

	/// <summary>
	/// Clear the edge selection state for this component
	/// </summary>
	public void ClearEdgeSelectionState()
	{
		_edgeSelectionState?.Clear();
	}
}

internal class GraticuleComponent : GridComponent
{
	public int LongitudeIndex
	{
		get
		{
			// Longitude is stored in NorthingIndex and latitude in EastingIndex, so both names
			// share one storage.
			return NorthingIndex;
		}
		set
		{
			NorthingIndex = value;
		}
	}
	public int LatitudeIndex
	{
		get
		{
			return EastingIndex;
		}
		set
		{
			EastingIndex = value;
		}
	}
}
