using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Controls
{
	/// <summary>
	/// One row of a report tree: the data it shows (NodeData), its child rows, and the selection,
	/// expansion and bring-into-view flags that the tree view binds to. The view model of the tree is
	/// the second type (RowItem binds the model report's element and view model); the report builds its rows with AddChild.
	/// </summary>
	internal class RowItemBase<TData, TViewModel> : PropertyChangedBase
		where TData : class
		where TViewModel : class
	{
		private TData _nodeData;
		private bool _isSelected;
		private bool _isExpanded;
		private bool _makeVisible;

		public TData NodeData
		{
			get { return _nodeData; }
			set { SetProperty(ref _nodeData, value, () => NodeData); }
		}

		/// <summary>The child rows, in the order they are shown.</summary>
		public ObservableCollection<RowItemBase<TData, TViewModel>> Items { get; } = new ObservableCollection<RowItemBase<TData, TViewModel>>();

		/// <summary>The row holding this one (null for a root row).</summary>
		public RowItemBase<TData, TViewModel> Parent { get; private set; }

		public bool isSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value, () => isSelected); }
		}

		public bool isExpanded
		{
			get { return _isExpanded; }
			set { SetProperty(ref _isExpanded, value, () => isExpanded); }
		}

		/// <summary>
		/// Set to bring the row into view: the rows holding it are expanded so that the tree can
		/// show it.
		/// </summary>
		public bool MakeVisible
		{
			get { return _makeVisible; }
			set
			{
				if (value)
				{
					for (var parent = Parent; parent != null; parent = parent.Parent)
						parent.isExpanded = true;
				}
				SetProperty(ref _makeVisible, value, () => MakeVisible);
			}
		}

		/// <summary>Adds a child row and makes this row its parent.</summary>
		public void AddChild(RowItemBase<TData, TViewModel> child)
		{
			child.Parent = this;
			Items.Add(child);
		}
	}
}
