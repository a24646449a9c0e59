using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using MindFusion.Diagramming.Wpf;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The model pane's state as its commands, check boxes, ribbon controls and operations read
	/// it: loaded, new, autosave, grid, the current settings, the place for new elements, the
	/// model's path and caption, its open dialogs and the project's closing.
	/// </summary>
	internal partial class ModelBuilderPaneViewModel
	{
		/// <summary>Set once the diagram has loaded (the pane's _isPaneLoaded handle is signalled).</summary>
		internal bool isPaneLoaded => _isPaneLoaded.WaitOne(0);

		/// <summary>A model not yet changed since it was created; the first change clears it.</summary>
		internal bool IsNewModel
		{
			get { return _isNewModel; }
			set { SetProperty(ref _isNewModel, value, () => IsNewModel); }
		}

		/// <summary>When set, a schema change saves the model once the application is idle.</summary>
		internal bool AutoSave
		{
			get { return _autoSave; }
			set { SetProperty(ref _autoSave, value, () => AutoSave); }
		}

		internal bool ShowGrid
		{
			get { return _ShowGrid; }
			set { SetProperty(ref _ShowGrid, value, () => ShowGrid); }
		}

		/// <summary>Whether the pane shows its settings panel (the status bar's settings button flips it).</summary>
		internal bool ShowSettingsPanel
		{
			get { return _ShowSettingsPanel; }
			set { SetProperty(ref _ShowSettingsPanel, value, () => ShowSettingsPanel); }
		}

		/// <summary>Waits (off the calling thread) up to the given milliseconds for the diagram to load.</summary>
		internal Task<bool> WaitForPaneLoadedAsync(int milliseconds)
		{
			return Task.Run(() => _isPaneLoaded.WaitOne(milliseconds));
		}

		/// <summary>The model builder options in force for this pane (the routing grid's among them).</summary>
		internal MBOptions Settings => _MBCurrentSettings;

		/// <summary>
		/// Where new elements go: the last point the mouse gave, else the middle of what the view
		/// shows.
		/// </summary>
		internal Point ElementInsertPos
		{
			get
			{
				if (mousePosition != default(Point))
					return mousePosition;
				var viewport = DiagramView?.Viewport ?? Rect.Empty;
				if (viewport.IsEmpty)
					return new Point(_x, _y);
				return new Point(viewport.X + viewport.Width / 2, viewport.Y + viewport.Height / 2);
			}
		}

		/// <summary>The engine's diagram XML writes numbers in the invariant culture.</summary>
		internal static double ConvertToDouble(string value)
		{
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		/// <summary>The model's path: the one it was opened from, else the one it was last saved or renamed to.</summary>
		internal string GetPath()
		{
			return _toolPath ?? (_toolPath = _toolPathCurrent);
		}

		/// <summary>
		/// Takes the path that a save or rename gave back: the pane's caption becomes the model's
		/// name. A null path (the processor failed) changes nothing.
		/// </summary>
		internal bool UpdateCaption(string path, out string previousPath)
		{
			previousPath = _toolPathCurrent;
			if (string.IsNullOrEmpty(path))
				return false;
			_toolPathCurrent = path;
			Caption = Path.GetFileName(path.TrimEnd('\\', '/'));
			return true;
		}

		/// <summary>Closes one of the pane's element dialogs and forgets it.</summary>
		internal void CloseDialog(KeyValuePair<string, Window> dialog)
		{
			_dialogs.Remove(dialog.Key);
			dialog.Value?.Close();
		}

		internal void ClearSelection()
		{
			diagram?.Selection.Clear();
		}

		private void ProjectEventsSubscribe()
		{
			_ProjectClosingToken = ProjectClosingEvent.Subscribe(OnProjectClosingAsync);
			_ProjectCloseCancelledToken = ProjectCloseCanceledEvent.Subscribe(OnProjectCloseCanceled);
		}

		/// <summary>
		/// The project closes: a model with unsaved changes is saved first when autosave is on;
		/// the pane's dialogs are closed.
		/// </summary>
		private async Task OnProjectClosingAsync(ProjectClosingEventArgs args)
		{
			if (_disposed || args.Cancel) return;
			if (_dirty && _autoSave)
				await SaveModelAsync(false);
			foreach (var dialog in new List<KeyValuePair<string, Window>>(_dialogs))
				CloseDialog(dialog);
		}

		/// <summary>The closing was cancelled: a pending autosave may be queued again.</summary>
		private void OnProjectCloseCanceled(ProjectEventArgs args)
		{
			System.Threading.Interlocked.Exchange(ref _autosave_pending, 0);
		}
			/// <summary>The shape of the model's links; setting it (even to itself) reshapes every link.</summary>
		internal LinkShape LinkShape
		{
			get { return _linkShape; }
			set
			{
				_linkShape = value;
				if (_diagram != null)
				{
					_diagram.LinkShape = value;
					foreach (DiagramLink link in _diagram.Links)
						link.Shape = value;
				}
				NotifyPropertyChanged(nameof(LinkShape));
			}
		}

		/// <summary>The pan commands move the view by a tenth of what it shows.</summary>
		private const double PanStep = 0.1;

		internal void IncreaseExtent() => extentManager.Pan(0, -diagram.Viewport.Height * PanStep);
		internal void DecreaseExtent() => extentManager.Pan(0, diagram.Viewport.Height * PanStep);
		internal void Extent_Left() => extentManager.Pan(-diagram.Viewport.Width * PanStep, 0);
		internal void Extent_Right() => extentManager.Pan(diagram.Viewport.Width * PanStep, 0);

		/// <summary>Opens a folded group: its caption grows back and the diagram is laid out and routed again.</summary>
		internal async Task UnfoldContainerAsync(MBGroupNode group)
		{
			group.CaptionHeight = MBConstants.GroupCaptionHeight;
			group.Folded = false;
			await AutoLayoutAsync(false);
			diagram.RouteAllLinks();
		}

		/// <summary>Opens the selected folded groups, each as an undoable step.</summary>
		internal async void ExpandGroup()
		{
			foreach (var group in new List<MBGroupNode>(SelectedGroups()))
			{
				if (!group.Folded) continue;
				await UnfoldContainerAsync(group);
				await OperationManager.DoAsync(new GroupFoldedOperation(this, group.Id?.ToString(), group.Caption, false));
			}
		}

		/// <summary>Folds the selected open groups, each as an undoable step.</summary>
		internal async void CollapseGroup()
		{
			foreach (var group in new List<MBGroupNode>(SelectedGroups()))
			{
				if (group.Folded) continue;
				group.CaptionHeight = MBConstants.GroupFoldedCaptionHeight;
				group.Folded = true;
				await OperationManager.DoAsync(new GroupFoldedOperation(this, group.Id?.ToString(), group.Caption, true));
			}
		}

		/// <summary>
		/// Moves the active item to the next (or previous) element of the diagram, wrapping
		/// round, and selects it alone.
		/// </summary>
		internal void TabCyclelActiveItems(bool forward)
		{
			var nodes = new List<DiagramNode>();
			foreach (DiagramNode node in diagram.Nodes)
				if (node is MBNode)
					nodes.Add(node);
			if (nodes.Count == 0) return;
			int index = nodes.IndexOf(diagram.ActiveItem as DiagramNode);
			index = forward ? (index + 1) % nodes.Count : (index <= 0 ? nodes.Count - 1 : index - 1);
			diagram.Selection.Clear();
			nodes[index].Selected = true;
			diagram.ActiveItem = nodes[index];
		}

		private IEnumerable<MBGroupNode> SelectedGroups()
		{
			foreach (DiagramNode node in diagram.Selection.Nodes)
				if (node is MBGroupNode group)
					yield return group;
		}
	}
}
