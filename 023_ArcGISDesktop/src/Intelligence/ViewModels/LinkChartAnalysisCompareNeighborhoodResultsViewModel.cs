using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Intelligence.Analysis;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Enums;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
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
	/// <summary>
	/// Compare Neighborhood analysis result view model
	/// </summary>
	internal sealed class LinkChartAnalysisCompareNeighborhoodResultsViewModel
		: LinkChartAnalysisResultsViewModel
	{
		/// <summary>
		/// List of comparison results
		/// </summary>
		public IReadOnlyList<LinkChartAnalysisCompareNeighborhoodResultItem> ResultItems
		{
			get
			{
				// Pairs the collection with _resultItemLock, the same lock held while
				// HandleOnAnalysisCompleted merges results into it.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}
		private ObservableCollection<LinkChartAnalysisCompareNeighborhoodResultItem> _resultItems = new ObservableCollection<LinkChartAnalysisCompareNeighborhoodResultItem>();

		/// <inheritdoc/>
		public override ICollectionView CollectionView
		{
			get
			{
				if (_collectionView == null)
				{
					_collectionView = CollectionViewSource.GetDefaultView(ResultItems);
					// The default view is shared by everything bound to ResultItems. The sorter is
					// attached only when the view is first created and no custom sort exists, so a
					// sort set elsewhere is kept.
					if (_collectionView is ListCollectionView listCollectionView
						&& listCollectionView.CustomSort == null)
					{
						listCollectionView.CustomSort = new CompareNeighborhoodSorter();
					}
				}
				return _collectionView;
			}
			set => SetProperty(ref _collectionView, value);
		}

		/// <summary>
		/// Source node label of the first result item (empty string if there are no results). Useful for displaying to the user.
		/// </summary>
		public string SourceNode => ResultItems?.FirstOrDefault()?.SourceNode ?? string.Empty;

		/// <summary>
		/// Target node label of the first result item (empty string if there are no results). Useful for displaying to the user.
		/// </summary>
		public string TargetNode => ResultItems?.FirstOrDefault()?.TargetNode ?? string.Empty;

		/// <summary>
		/// Distance between the source and target of the first result item (empty string if there are no results). Useful for displaying to the user.
		/// </summary>
		public string Distance => ResultItems?.FirstOrDefault()?.Distance.ToString() ?? string.Empty;

		/// <summary>
		/// Four columns joined by " | ". CopyResults writes each item's CopyResult as one line
		/// beneath this header.
		/// </summary>
		private readonly string _header
			= $"{LocalResources.LinkChartAnalysisResultsViewRes.SourceNode} | " +
			$"{LocalResources.LinkChartAnalysisResultsViewRes.TargetNode} | " +
			$"{LocalResources.LinkChartAnalysisResultsViewRes.NodeLabel} | " +
			$"{LocalResources.LinkChartAnalysisResultsViewRes.Distance}";

		private List<LinkChartAnalysisCompareNeighborhoodResultItem> Results { get; set; }

		/// <inheritdoc/>
		public override bool HasResults => Results != null && Results.Any();

		private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
		private object _resultItemLock = new object();

		internal LinkChartAnalysisCompareNeighborhoodResultsViewModel(string linkChartUri)
			: base(linkChartUri, LinkChartAnalysisMethod.NeighborhoodCompare)
		{
		}

		/// <inheritdoc/>
		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
			NotifyPropertyChanged(nameof(SourceNode));
			NotifyPropertyChanged(nameof(TargetNode));
			NotifyPropertyChanged(nameof(Distance));
		}

		/// <inheritdoc/>
		internal override void CopyResults()
		{
			// With no items the clipboard is left untouched instead of getting a lone header.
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

		/// <inheritdoc/>
		internal override void ClearResults()
		{
			bool hasUpdatedUi = false;
			if (Results != null)
			{
				Results = null;
				hasUpdatedUi = true;
			}
			
			lock (_resultItemLock)
			{
				if (ResultItems != null && ResultItems.Any())
				{
					_resultItems.Clear();
					hasUpdatedUi = true;
				}
			}

			// Property change notifications are raised only when something was actually cleared.
			if (hasUpdatedUi)
			{
				UpdateUi();
			}
		}

		/// <inheritdoc/>
		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// Clearing first leaves the view empty when the payload is not a compare neighborhood
			// result list. UpdateUi runs either way.
			ClearResults();
			
			if (args.Results is List<LinkChartAnalysisCompareNeighborhoodResultItem> results)
			{
				Results = results;

				lock (_resultItemLock)
				{
					_resultItems.MergeRange(Results);
				}
			}
			UpdateUi();
		}

		/// <summary>
		/// Shared across calls, so callers must only read it.
		/// </summary>
		private static List<INode> _emptyList = new List<INode>();

		/// <summary>
		/// Handle casting of ResultItem objects
		/// </summary>
		/// <param name="obj">Object to cast</param>
		/// <returns>Nodes.</returns>
		private static List<INode> GetNodesFromCommandParameter(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			try
			{
				if (obj is INode node)
				{
					return new List<INode>() { node };
				}

				var items = (obj as System.Collections.IList).Cast<LinkChartAnalysisCompareNeighborhoodResultItem>()?.ToList();
				if (items is List<LinkChartAnalysisCompareNeighborhoodResultItem> results)
				{
					return results.Select(x => x.NodeItem).ToList();
				}
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error,
					$"Unable to cast link chart analysis selected result(s).");
			}
			return _emptyList;
		}

		/// <summary>
		/// Command to mark selected result item(s) in the viewer
		/// </summary>
		/// <param name="obj">Selected result item(s)</param>
		protected override void OnResultItemClickedCommand(object obj)
		{
			if (obj == null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
			{
				GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		/// <summary>
		/// Command to perform the zoom to selected items.
		/// </summary>
		/// <param name="obj">The selected item parameter.</param>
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

		/// <summary>
		/// Command to perform the Add to Selection action for the selected items
		/// </summary>
		/// <param name="obj">The selected item parameter.</param>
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
