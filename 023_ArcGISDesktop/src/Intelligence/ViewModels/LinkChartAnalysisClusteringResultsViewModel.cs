/*
 * Holds the results of a clustering analysis for one link chart and turns user commands on those
 * results into published chart events. When an analysis completes, the old results are cleared.
 * The new list is then stored and merged into a lock-guarded observable collection, and the bound
 * properties are re-notified. The list view sorts rows through a sorter attached once to the
 * collection's default view. The click, zoom and add-to-selection commands each turn their
 * parameter into graph nodes and publish a mark, zoom or selection event carrying the chart URI
 * and method.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Intelligence.Analysis;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Data;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	internal class LinkChartAnalysisClusteringResultsViewModel : LinkChartAnalysisResultsViewModel
	{
		public IReadOnlyList<LinkChartAnalysisClusteringResultItem> ResultItems
		{
			get
			{
				// Registers the lock with the binding helper on each read, so bound views can read
				// the collection while other code changes it under that same lock.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}
		private ObservableCollection<LinkChartAnalysisClusteringResultItem> _resultItems = new ObservableCollection<LinkChartAnalysisClusteringResultItem>();
		private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
		private object _resultItemLock = new object();

		public override ICollectionView CollectionView
		{
			get
			{
				if (_collectionView == null)
				{
					// GetDefaultView hands back the shared default view for this collection, and
					// the sorter is attached only when it has no custom sort yet, so an existing
					// sort is kept.
					_collectionView = CollectionViewSource.GetDefaultView(ResultItems);
					if (_collectionView is ListCollectionView listCollectionView
						&& listCollectionView.CustomSort == null)
					{
						listCollectionView.CustomSort = new ClusteringSorter();
					}
				}
				return _collectionView;
			}
			set => SetProperty(ref _collectionView, value);
		}

		public string ClusterID => ResultItems?.FirstOrDefault()?.ClusterID.ToString() ?? string.Empty;

		private readonly string _header
			= $"{LocalResources.LinkChartAnalysisResultsViewRes.ClusterID} | " +
			$"{LocalResources.LinkChartAnalysisResultsViewRes.NodesCount} | " +
			$"{LocalResources.LinkChartAnalysisResultsViewRes.Cluster}";

		private List<LinkChartAnalysisClusteringResultItem> Results { get; set; }

		/// <summary>
		/// HasResults is based on the stored Results list, not on ResultItems, so it turns false as
		/// soon as ClearResults nulls that list.
		/// </summary>
		public override bool HasResults => Results != null && Results.Any();

		internal LinkChartAnalysisClusteringResultsViewModel(string linkChartUri,
			LinkChartAnalysisMethod method) : base(linkChartUri, method)
		{
		}

		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
			NotifyPropertyChanged(nameof(ClusterID));
		}

		internal override void CopyResults()
		{
			if (!ResultItems.Any())
			{
				return;
			}

			// Create a StringBuilder that contents to copy to the clipboard.
			StringBuilder builder = new StringBuilder();

			// Add the column header text to the end of the StringBuilder.
			builder.AppendLine(_header);

			for (int i = 0; i < ResultItems.Count; i++)
			{
				var item = ResultItems[i];

				// For each result item, add a line to the clipboard.
				builder.AppendLine(item.CopyResult);
			}

			// Copy the StringBuilder content to the clipboard.
			VirtualClipboard.SetText(builder.ToString());
		}

		internal override void ClearResults()
		{
			// Tracks whether anything was actually cleared, so clearing results that are already
			// empty raises no property notifications.
			bool hasUpdatedUi = false;
			if (Results != null)
			{
				Results = null;
				hasUpdatedUi = true;
			}

			if (ResultItems != null && ResultItems.Any())
			{
				lock (_resultItemLock)
				{
					// Cleared under the same lock that was registered for collection
					// synchronization, so bound readers never see a half-cleared list.
					_resultItems.Clear();
				}
				hasUpdatedUi = true;
			}

			if (hasUpdatedUi)
			{
				UpdateUi();
			}
		}

		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// Clearing first means that if args.Results is not a clustering list, the view ends up
			// empty rather than showing stale results, and UpdateUi still runs.
			ClearResults();

			if (args.Results is List<LinkChartAnalysisClusteringResultItem> results)
			{
				Results = results;

				lock (_resultItemLock)
				{
					_resultItems.MergeRange(Results);
				}
			}
			UpdateUi();
		}

		private static List<INode> _emptyList = new List<INode>();

		/// <summary>
		/// Returns the nodes of a single result item. For a list of items, such as a
		/// multi-selection, it returns the distinct nodes across all of them: clusters {A,B} and
		/// {B,C} give {A,B,C}. Null input returns null. A parameter that is neither an item nor a
		/// list makes Cast throw, which is logged and yields the shared empty list.
		/// </summary>
		private static List<INode> GetNodesFromCommandParameter(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			try
			{
				if (obj is LinkChartAnalysisClusteringResultItem item)
				{
					return item.Nodes;
				}

				var items = (obj as System.Collections.IList).Cast<LinkChartAnalysisClusteringResultItem>()?.ToList();
				if (items is List<LinkChartAnalysisClusteringResultItem> results)
				{
					return results.Select(x => x.Nodes).SelectMany(x => x).Distinct().ToList();
				}
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error,
					$"Unable to cast link chart analysis selected result(s).");
			}
			return _emptyList;
		}

		protected override void OnResultItemClickedCommand(object obj)
		{
			if (obj == null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);
			// obj is already known to be non-null here, so the helper returns a list rather than
			// null, and an empty list publishes nothing.
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
				new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnZoomToResultItemContextMenuCommand(object obj)
		{
			if (obj == null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnAddToSelectionContextMenuCommand(object obj)
		{
			if (obj == null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}
	}
}
