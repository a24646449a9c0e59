using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Intelligence.yFiles.Events;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	/// <summary>
	/// View model for the results of a link chart reachability analysis
	/// </summary>
	internal sealed class LinkChartAnalysisReachabilityResultsViewModel : LinkChartAnalysisResultsViewModel
	{
		#region Private Members

		private ObservableCollection<LinkChartAnalysisReachabilityResultItem> _resultItems = new ObservableCollection<LinkChartAnalysisReachabilityResultItem>();
		private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
		private object _resultItemLock = new object();
		private readonly string _header = $"{LinkChartAnalysisResultsViewRes.SourceNode} | {LinkChartAnalysisResultsViewRes.NodeLabel} | {LinkChartAnalysisResultsViewRes.Distance}";

		#endregion Private Members

		#region Constructor

		internal LinkChartAnalysisReachabilityResultsViewModel(string linkChartUri) : base(linkChartUri, Enums.LinkChartAnalysisMethod.Reachability)
		{

		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Binding field for the results that are shown in the UI. 
		/// </summary>
		public IReadOnlyList<LinkChartAnalysisReachabilityResultItem> ResultItems
		{
			get
			{
				// Enables WPF collection synchronization on every read, with the same lock the
				// merge in HandleOnAnalysisCompleted takes, so bound views can read the list while
				// it is refilled.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}

		public override ICollectionView CollectionView
		{
			get
			{
				if (_collectionView == null)
				{
					// The default view is shared by every binding to this collection, so the sort
					// set here applies to all of them.
					_collectionView = CollectionViewSource.GetDefaultView(ResultItems);
					// A sort already set on the shared view is kept; the reachability sorter is
					// only a fallback.
					if (_collectionView is ListCollectionView listView && listView.CustomSort is null)
					{
						listView.CustomSort = new Internal.Intelligence.Analysis.ReachabilitySorter();
					}
				}

				return _collectionView;
			}
			set
			{
				SetProperty(ref _collectionView, value);
			}
		}

		/// <summary>
		/// Every item is read as coming from the same source, so the first one supplies it; empty
		/// when there are no results.
		/// </summary>
		public string SourceNode => ResultItems?.FirstOrDefault()?.SourceNode ?? string.Empty;

		private List<LinkChartAnalysisReachabilityResultItem> Results { get; set; }

		/// <summary>
		/// Based on the raw result list, not the displayed items.
		/// </summary>
		public override bool HasResults => Results != null && Results.Any();

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Copy the result items to the clipboard in a usefull format.
		/// </summary>
		internal override void CopyResults()
		{
			// An empty result set leaves the clipboard untouched.
			if (!ResultItems.Any())
			{
				// there is nothing to copy
				return;
			}
			System.Text.StringBuilder paddedStrings = new System.Text.StringBuilder();
			// Column header first, then one line per item in list order.
			paddedStrings.AppendLine(_header);

			for (int i = 0; i < ResultItems.Count; i++)
			{
				var item = ResultItems[i];
				paddedStrings.AppendLine(item.CopyResult);
			}

			VirtualClipboard.SetText(paddedStrings.ToString());
		}

		/// <summary>
		/// Clears the search results
		/// </summary>
		internal override void ClearResults()
		{
			bool resultsUpdated = false;
			if (Results != null)
			{
				Results = null;
				resultsUpdated = true;
			}

			if (ResultItems != null && ResultItems.Any())
			{
				lock (_resultItemLock)
				{
					_resultItems.Clear();
				}
				resultsUpdated = true;
			}

			if (resultsUpdated)
			{
				UpdateUi();
			}
		}

		/// <summary>
		/// This is the event handler for when a link chart analysis is completed
		/// </summary>
		/// <param name="args"></param>
		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// Clearing first means a result of any other type leaves the panel empty rather than
			// showing the previous run.
			ClearResults();

			// The type pattern already rejects null, so only a reachability result list is
			// accepted.
			if (args.Results is List<LinkChartAnalysisReachabilityResultItem> reachabilityResults && reachabilityResults != null)
			{
				Results = reachabilityResults;

				lock (_resultItemLock)
				{
					// Now create the result items for the UI
					_resultItems.MergeRange(Results);
				}
			}

			// Runs even when nothing was cleared or loaded, so bindings always refresh after a
			// run.
			UpdateUi();
		}

		#endregion Public Methods

		#region Internal Methods

		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
			NotifyPropertyChanged(nameof(SourceNode));
		}

		#endregion Internal Methods

		#region Protected Methods

		protected override void OnResultItemClickedCommand(object obj)
		{
			if (obj is null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);

			// Nothing is published when the parameter yields no nodes, including after a failed
			// cast.
			if (nodes.Any())
			{
				// Publish the marking request
				LinkChartAnalysisMarkResultEvent.Publish(new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnZoomToResultItemContextMenuCommand(object obj)
		{
			if (obj is null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);

			if (nodes.Any())
			{
				// Publish the zoom request
				LinkChartAnalysisZoomToResultsEvent.Publish(new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		protected override void OnAddToSelectionContextMenuCommand(object obj)
		{
			if (obj is null)
			{
				return;
			}

			var nodes = GetNodesFromCommandParameter(obj);

			if (nodes.Any())
			{
				// Publish the selection request
				LinkChartAnalysisAddToSelectionResultsEvent.Publish(new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
			}
		}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// We want to get the yFiles <see cref="INode"/>(s) for the properties that are stored in the result set.
		/// This is used for context menu options of search results. It will handle an IList of (result items) or a single node.
		/// </summary>
		/// <param name="obj">This is the binding property sent when the UI event happens.</param>
		/// <returns>An <see cref="IList{INode}"/> that are the nodes in the Result Items.</returns>
		private static List<INode> GetNodesFromCommandParameter(object obj)
		{
			if (obj == null)
			{
				return null;
			}

			try
			{
				// This can be a single node, or a list of items. We want to handle both
				// We also don't want to have it explode if some action cannot take place, but we
				// do want to (silently) log that the error happened.
				if (obj is INode node && !(node is null))
				{
					return new List<INode>() { node };
				}

				// A parameter that is not an IList, or holds other item types, throws here and is
				// logged below.
				if (((IList)obj).Cast<LinkChartAnalysisReachabilityResultItem>().ToList() is var resultsAsList && !(resultsAsList is null))
				{
					return resultsAsList.Select(x => x.NodeItem).ToList();
				}
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventType.External, "Unable to cast link chart analysis selected result(s).");
			}
			// Every failing call returns this one shared static list, so callers only read it.
			return _emptyList;
		}

		#endregion Private Methods

		#region Private Members

		private static List<INode> _emptyList = new List<INode>();

		#endregion Private Members
	}
}
