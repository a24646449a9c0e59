using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model's report pane: the model's elements as a tree of rows (variables, tools and their
	/// parameters, messages), shown beside the model builder pane that owns it. Edits made in the
	/// rows go to that pane; the pane tells the report when the model changed.
	/// </summary>
	internal class ModelBuilderReportViewModel : Pane, IDisposable
	{
		/// <summary>
		/// Why the model changed, in rising order: the pane's autosave and the clearing of the
		/// suggested fields compare reasons with &gt;=.
		/// </summary>
		internal enum RefreshReason
		{
			NoEdit,
			DiagramEdit,
			DiagramExtentEdit,
			ValueEdit,
			SchemaEdit
		}

		internal WeakReference<ModelBuilderPaneViewModel> _parentModel;
		internal RowItem _ModelRoot;
		private readonly ObservableCollection<RowItem> _rows = new ObservableCollection<RowItem>();
		private readonly HashSet<string> _expandedPaths = new HashSet<string>();
		private bool _needSchemaRefresh;
		private bool _live = true;
		private bool _filterInputs, _filterOutputs, _filterParameter, _filterTools, _filterErrors;

		public ModelBuilderReportViewModel(ModelBuilderPaneViewModel parent)
		{
			_parentModel = new WeakReference<ModelBuilderPaneViewModel>(parent);
		}

		internal ModelBuilderPaneViewModel ParentMB
		{
			get
			{
				ModelBuilderPaneViewModel mb = null;
				_parentModel?.TryGetTarget(out mb);
				return mb;
			}
		}

		/// <summary>The shown rows: the model's root row first.</summary>
		public ObservableCollection<RowItem> Rows => _rows;

		/// <summary>The element whose name is being edited in the rows (one at a time).</summary>
		internal ModelElement RenamingElement { get; set; }

		/// <summary>
		/// Set when the model's schema changed since the rows were built: renames and value edits
		/// in the rows are refused until the rows are built again.
		/// </summary>
		public bool NeedSchemaRefresh
		{
			get { return _needSchemaRefresh; }
			set { SetProperty(ref _needSchemaRefresh, value, () => NeedSchemaRefresh); }
		}

		/// <summary>When live, the rows follow the model's changes at once.</summary>
		public bool Live
		{
			get { return _live; }
			set
			{
				SetProperty(ref _live, value, () => Live);
				if (_live && _needSchemaRefresh)
					doRefresh();
			}
		}

		public bool FilterInputs { get { return _filterInputs; } set { SetProperty(ref _filterInputs, value, () => FilterInputs); } }
		public bool FilterOutputs { get { return _filterOutputs; } set { SetProperty(ref _filterOutputs, value, () => FilterOutputs); } }
		public bool FilterParameter { get { return _filterParameter; } set { SetProperty(ref _filterParameter, value, () => FilterParameter); } }
		public bool FilterTools { get { return _filterTools; } set { SetProperty(ref _filterTools, value, () => FilterTools); } }
		public bool FilterErrors { get { return _filterErrors; } set { SetProperty(ref _filterErrors, value, () => FilterErrors); } }

		private ModelBuilderFindReplaceVM _findReplace;
		private bool _showFindReplace;

		/// <summary>The find and replace over the rows, made when first asked for.</summary>
		public ModelBuilderFindReplaceVM FindReplace => _findReplace ??= new ModelBuilderFindReplaceVM(this);

		/// <summary>Whether the find and replace bar shows above the rows.</summary>
		public bool ShowFindReplace
		{
			get { return _showFindReplace; }
			set { SetProperty(ref _showFindReplace, value, () => ShowFindReplace); }
		}

		internal void ResetFilters()
		{
			FilterInputs = FilterOutputs = FilterParameter = FilterTools = FilterErrors = false;
		}

		/// <summary>
		/// The model pane's change notice: a schema edit makes the rows stale; a live report
		/// builds them again at once.
		/// </summary>
		internal void ModelPaneDirtiedCallback(RefreshReason reason)
		{
			if (reason >= RefreshReason.ValueEdit)
				NeedSchemaRefresh = true;
			if (Live && NeedSchemaRefresh)
				doRefresh();
		}

		/// <summary>
		/// Lays the rows out again from the model root and gives back each row the expansion it
		/// had by its path.
		/// </summary>
		internal void doRefresh()
		{
			_rows.Clear();
			if (_ModelRoot != null)
			{
				_rows.Add(_ModelRoot);
				foreach (var row in Descendants(_ModelRoot))
				{
					if (row.NodeData != null && _expandedPaths.Contains(row.NodeData.Path))
						row.isExpanded = true;
				}
			}
			NeedSchemaRefresh = false;
		}

		/// <summary>Keeps the paths of the expanded rows, so a rebuild opens them again.</summary>
		internal void ExpandTracking(string path, bool expanded)
		{
			if (string.IsNullOrEmpty(path)) return;
			if (expanded)
				_expandedPaths.Add(path);
			else
				_expandedPaths.Remove(path);
		}

		/// <summary>
		/// The row at a path of PathIDs joined by "/" (as ModelElement.Path gives it), from the root
		/// row down; null where a step is missing.
		/// </summary>
		internal RowItem GetItemFromPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var steps = path.Split('/');
			RowItem current = _rows.FirstOrDefault(r => r.NodeData?.PathID == steps[0]);
			for (int i = 1; i < steps.Length && current != null; i++)
				current = current.Items.OfType<RowItem>().FirstOrDefault(r => r.NodeData?.PathID == steps[i]);
			return current;
		}

		internal void ShowMessages(ModelElement element)
		{
			if (element == null) return;
			_ = ParentMB?.ElementMessagesAsync(element.Tag);
		}

		internal Task OpenElement(string tag)
		{
			var mb = ParentMB;
			if (mb == null) return Task.CompletedTask;
			return mb.OpenElementAsync(tag);
		}

		internal void RenameElementByTag(string tag, string newName)
		{
			_ = ParentMB?.RenameByTagAsync(tag, newName);
		}

		private static IEnumerable<RowItem> Descendants(RowItem root)
		{
			foreach (var child in root.Items.OfType<RowItem>())
			{
				yield return child;
				foreach (var d in Descendants(child))
					yield return d;
			}
		}

		public void Dispose()
		{
			_rows.Clear();
			_ModelRoot = null;
			RenamingElement = null;
		}
	}
}
