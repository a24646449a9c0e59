/*
 * Holds the results of a neighborhood analysis on a link chart and makes them available for
 * binding and item commands. When an analysis completes, the old results are cleared, and the new
 * list is stored and merged into an observable collection under a lock. UpdateUi then raises
 * change notifications. A lazily built view sorts the items with NeighborhoodSorter. The item
 * commands map the selected items to their nodes and publish events carrying the chart URI and
 * analysis method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Intelligence.Analysis;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal sealed class LinkChartAnalysisNeighborhoodResultsViewModel : LinkChartAnalysisResultsViewModel
    {
        /// <summary>
        /// The bound collection; every change to it is made while holding _resultItemLock.
        /// </summary>
        private ObservableCollection<LinkChartAnalysisNeighborhoodResultItem> _resultItems = new ObservableCollection<LinkChartAnalysisNeighborhoodResultItem>();
        private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
        private object _resultItemLock = new object();
        /// <summary>
        /// The clipboard header joins the three column names with " | ", so names A, B and C give
        /// "A | B | C".
        /// </summary>
        private readonly string _header = $"{LinkChartAnalysisResultsViewRes.SourceNode} | {LinkChartAnalysisResultsViewRes.NodeLabel} | {LinkChartAnalysisResultsViewRes.Distance}";

		#region Properties

		public IReadOnlyList<LinkChartAnalysisNeighborhoodResultItem> ResultItems
		{
			get
			{
				// This runs on every read, so the collection always reaches the helper together
				// with its lock before any caller or binding uses it.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}

		public override ICollectionView CollectionView
		{
			get
			{
				// The view is created on the first read only; later reads return the same view
				// unless the setter replaces it.
				if (_collectionView == null)
				{
					_collectionView = CollectionViewSource.GetDefaultView(ResultItems);
					ListCollectionView currentView = _collectionView as ListCollectionView;
					// Only a ListCollectionView offers CustomSort, and an existing sorter is kept.
					if (currentView != null && currentView.CustomSort == null)
					{
						currentView.CustomSort = new NeighborhoodSorter();
					}
				}
				return _collectionView;
			}
			set => SetProperty(ref _collectionView, value);
		}

		public string SourceNode
        {
			// Taken from the first item; with no items this is an empty string.
			get => ResultItems?.FirstOrDefault()?.SourceNode ?? string.Empty;
        }

		public string Distance
		{
			// The first item's distance as text, or an empty string when there are no items.
			get => ResultItems?.FirstOrDefault()?.Distance.ToString() ?? string.Empty;
		}

		#endregion Properties

		private List<LinkChartAnalysisNeighborhoodResultItem> Results { get; set; } = null;

		/// <summary>
		/// Reads the stored list rather than the bound collection.
		/// </summary>
		public override bool HasResults => Results != null && Results.Any();

		internal LinkChartAnalysisNeighborhoodResultsViewModel(string linkChartUri) : base(linkChartUri, LinkChartAnalysisMethod.Neighborhood)
		{
		}

		/// <summary>
		/// Notifies every property derived from the results so that bindings re-read them.
		/// </summary>
		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
			NotifyPropertyChanged(nameof(SourceNode));
			NotifyPropertyChanged(nameof(Distance));
		}

		internal override void CopyResults()
		{
			// With no items nothing is copied, and the clipboard keeps its current content.
			if (!ResultItems.Any())
				return;

			StringBuilder sb = new StringBuilder();
			sb.AppendLine(_header);
			for (int i = 0; i < ResultItems.Count; i++)
			{
				var resultItem = ResultItems[i];
				sb.AppendLine(resultItem.CopyResult);
			}
			VirtualClipboard.SetText(sb.ToString());
		}

		internal override void ClearResults()
		{
			// Tracks whether anything was cleared, so clearing an already empty model raises no
			// notifications.
			bool needsUpdate = false;

			if (Results != null)
			{
				Results = null;
				needsUpdate = true;
			}

			if (ResultItems != null && ResultItems.Any())
			{
				lock (_resultItemLock)
				{
					_resultItems.Clear();
				}
				needsUpdate = true;
			}

			if (needsUpdate)
			{
				UpdateUi();
			}
		}

		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// Clearing first means that a result of another type leaves the model empty instead of
			// showing stale items.
			ClearResults();

			// The safe cast gives null when the event carries another list type; then no items are
			// added, but UpdateUi still runs.
			List<LinkChartAnalysisNeighborhoodResultItem> results = args.Results as List<LinkChartAnalysisNeighborhoodResultItem>;
			if (results is not null)
			{
				Results = results;
				lock (_resultItemLock)
				{
					// After the merge, Results and the bound collection hold the same items.
					_resultItems.MergeRange(Results);
				}
			}
			UpdateUi();
		}

		#region Command Methods

		/// <summary>
		/// A shared instance is returned when the cast fails; callers only test it with Any.
		/// </summary>
		private static List<INode> _emptyList = new List<INode>(); // return an empty list.
		/// <summary>
		/// A single INode becomes a one-item list, and a list of result items becomes their
		/// NodeItem values. Null stays null. Any other object fails the IList cast or the element
		/// cast; the failure is logged and the shared empty list is returned.
		/// </summary>
		private static List<INode> GetNodesFromCommandParameter(object obj)
		{
			if (obj is null)
				return null;

			try
			{
				var item = obj as INode;
				if (item is not null)
				{
					return new List<INode> { item };
				}

				var items = ((IList)obj)?.Cast<LinkChartAnalysisNeighborhoodResultItem>()?.ToList();
				if (items != null)
				{
					return items.Select(x => x.NodeItem).ToList();
				}
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, "Unable to cast link chart analysis selected result(s).");
			}

			return _emptyList;
		}

		protected override void OnResultItemClickedCommand(object obj)
		{
			// This guard is needed because the helper returns null for null, and nodes.Any() would
			// then throw.
			if (obj is null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			// An empty selection or a failed cast publishes nothing.
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnZoomToResultItemContextMenuCommand(object obj)
		{
			if (obj is null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnAddToSelectionContextMenuCommand(object obj)
		{
			if (obj is null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		#endregion
	}
}
