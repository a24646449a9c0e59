/*
 * Holds path results for whichever analysis method a subclass passes in, and makes them available
 * for binding and item commands. On completion the old results are cleared, and the new list is
 * stored and merged into an observable collection under a lock. UpdateUi then raises change
 * notifications. A lazily built view sorts the items with PathSorter. The commands publish mark,
 * zoom and add-to-selection events with the selected path items themselves. CopyResults copies a
 * four-column header and one line per item.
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

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
    internal class LinkChartAnalysisPathResultsViewModel : LinkChartAnalysisResultsViewModel
    {
        /// <summary>
        /// The bound collection; it is changed only while holding _resultItemLock.
        /// </summary>
        private ObservableCollection<LinkChartPathResultItem> _resultItems = new ObservableCollection<LinkChartPathResultItem>();
        private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
        private object _resultItemLock = new object();

        private readonly string _header = $"{LinkChartAnalysisResultsViewRes.SourceNode} | {LinkChartAnalysisResultsViewRes.Path} | {LinkChartAnalysisResultsViewRes.TotalNodes} | {LinkChartAnalysisResultsViewRes.TargetNode}";

		#region Properities

		public IReadOnlyList<LinkChartPathResultItem> ResultItems
		{
			get
			{
				// Every read passes the collection and its lock to the helper before returning it.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}

		public string SourceNode
		{
			// Comes from the first item, or is an empty string when there are no items.
			get => ResultItems?.FirstOrDefault()?.SourceNode ?? string.Empty;
		}

		public override ICollectionView CollectionView
		{
			get
			{
				if (_collectionView == null)
				{
					// Built on the first read only. A ListCollectionView without a sorter gets
					// PathSorter, and an existing sorter is left in place.
					_collectionView = CollectionViewSource.GetDefaultView(ResultItems);
					ListCollectionView currentView = _collectionView as ListCollectionView;
					if (currentView != null && currentView.CustomSort == null)
					{
						currentView.CustomSort = new PathSorter();
					}
				}
				return _collectionView;
			}
			set => SetProperty(ref _collectionView, value);
		}

		#endregion Properties

		private List<LinkChartPathResultItem> Results { get; set; } = null;

		/// <summary>
		/// Based on the stored list, not on the bound collection.
		/// </summary>
		public override bool HasResults => Results != null && Results.Any();

		/// <summary>
		/// The method comes from the caller, so one class can serve several path methods.
		/// </summary>
		internal LinkChartAnalysisPathResultsViewModel(string linkChartUri, LinkChartAnalysisMethod method) : base(linkChartUri, method)
		{
		}

		/// <summary>
		/// There is no Distance here, so only four properties are notified.
		/// </summary>
		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
			NotifyPropertyChanged(nameof(SourceNode));
		}

		internal override void CopyResults()
		{
			// With no items the clipboard is left untouched.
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
			// Notifications are raised only when something was actually cleared.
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

		/// <summary>
		/// A shared instance is returned when the parameter cannot be cast; callers only call Any
		/// on it.
		/// </summary>
		private static List<LinkChartPathResultItem> emptyList = new List<LinkChartPathResultItem>();

		/// <summary>
		/// Items pass through as they are instead of being mapped to nodes. A single item becomes a
		/// one-element list, and a list is cast element by element. Null stays null. Any other
		/// object throws in a cast, which is logged, and emptyList is returned.
		/// </summary>
		private static List<LinkChartPathResultItem> GetPathItemsFromCommandParameter(object obj)
		{
			if (obj is null)
				return null;

			try
			{
				var item = obj as LinkChartPathResultItem;
				if (item is not null)
				{
					return new List<LinkChartPathResultItem> { item };
				}

				var items = ((IList)obj)?.Cast<LinkChartPathResultItem>()?.ToList();
				if (items != null)
				{
					return items;
				}
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.Error, "Unable to cast link chart analysis selected result(s).");
			}
			return emptyList;
		}

		#region Command Methods

		protected override void OnResultItemClickedCommand(object obj)
		{
			// Needed because the helper returns null for null, and paths.Any() would throw.
			if (obj is null)
				return;

			var paths = GetPathItemsFromCommandParameter(obj);
			// No event is published for an empty selection or a failed cast.
			if (paths.Any())
			{
				GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, paths));
			}
		}

		protected override void OnZoomToResultItemContextMenuCommand(object obj)
		{
			if (obj is null)
				return;

			var paths = GetPathItemsFromCommandParameter(obj);
			if (paths.Any())
			{
				GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, paths));
			}
		}

		protected override void OnAddToSelectionContextMenuCommand(object obj)
		{
			if (obj is null)
				return;

			var paths = GetPathItemsFromCommandParameter(obj);
			if (paths.Any())
			{
				GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, paths));
			}
		}

		#endregion Command Methods

		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// Clearing first keeps stale paths from surviving a result of an unexpected type.
			ClearResults();

			// For another list type the safe cast gives null, so no items are added, but
			// notifications still go out.
			List<LinkChartPathResultItem> results = args.Results as List<LinkChartPathResultItem>;
			if (results is not null)
			{
				Results = results;
				lock (_resultItemLock)
				{
					_resultItems.MergeRange(Results);
				}
			}
			UpdateUi();
		}
	}
}
