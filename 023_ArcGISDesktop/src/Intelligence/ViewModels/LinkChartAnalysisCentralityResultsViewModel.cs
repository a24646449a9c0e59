/*
 * Shows the scored nodes of a centrality analysis of one link chart as bound rows, and turns row
 * clicks and context menu picks into link chart events. A completed analysis replaces the rows:
 * the old ones are cleared, then the new list is kept as Results and merged into the observable
 * collection under a lock shared with the binding helper. Copying puts a header and one line per
 * row on the clipboard, and the five sealed classes at the end each fix one centrality method.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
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
	/// <summary>
	/// Results of a centrality analysis of one link chart: one row a node with its score. The
	/// centrality methods differ only in the method they are fixed to.
	/// </summary>
	internal class LinkChartAnalysisCentralityResultsViewModel : LinkChartAnalysisResultsViewModel
	{
		/// <summary>
		/// The rows the view binds to; they are written only while holding _resultItemLock.
		/// </summary>
		private ObservableCollection<LinkChartAnalysisCentralityResultItem> _resultItems = new ObservableCollection<LinkChartAnalysisCentralityResultItem>();
		private CollectionBindingHelper _resultItemCollectionBindingHelper = new CollectionBindingHelper();
		private object _resultItemLock = new object();
		private readonly string _header = $"{LocalResources.LinkChartAnalysisResultsViewRes.NodeLabel} | {LocalResources.LinkChartAnalysisResultsViewRes.Score}";

		public IReadOnlyList<LinkChartAnalysisCentralityResultItem> ResultItems
		{
			get
			{
				// Registers the lock on every read, so the view reads the collection under the
				// same lock that ClearResults and HandleOnAnalysisCompleted take when they write
				// to it.
				_resultItemCollectionBindingHelper.EnableCollectionSynchronization(_resultItems, _resultItemLock);
				return _resultItems;
			}
		}

		public override ICollectionView CollectionView
		{
			// Created from ResultItems on the first read; the setter replaces it and raises the
			// change.
			get => _collectionView ??= CollectionViewSource.GetDefaultView(ResultItems);
			set => SetProperty(ref _collectionView, value);
		}

		private List<LinkChartAnalysisCentralityResultItem> Results { get; set; }

		/// <summary>
		/// Judged by the kept Results list rather than by the rows, so it turns false as soon as
		/// ClearResults drops the list.
		/// </summary>
		public override bool HasResults => Results != null && Results.Any();

		internal LinkChartAnalysisCentralityResultsViewModel(string linkChartUri,
			LinkChartAnalysisMethod method) : base(linkChartUri, method)
		{
		}

		internal override void UpdateUi()
		{
			NotifyPropertyChanged(nameof(HasResults));
			NotifyPropertyChanged(nameof(Results));
			NotifyPropertyChanged(nameof(ResultItems));
		}

		internal override void CopyResults()
		{
			// With no rows nothing is copied, and the clipboard is left as it was.
			if (!ResultItems.Any())
				return;

			StringBuilder builder = new StringBuilder();
			// The "label | score" header comes first, then each row's CopyResult line, in row
			// order.
			builder.AppendLine(_header);
			for (int i = 0; i < ResultItems.Count; i++)
				builder.AppendLine(ResultItems[i].CopyResult);
			VirtualClipboard.SetText(builder.ToString());
		}

		internal override void ClearResults()
		{
			// The property changes are raised only when there was a list or a row to drop, so
			// clearing empty results raises nothing.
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
				UpdateUi();
		}

		internal override void HandleOnAnalysisCompleted(LinkChartAnalysisCompletedEventArgs args)
		{
			// The old rows are dropped first, so results of any other type leave the view empty
			// rather than showing the previous run.
			ClearResults();

			if (args.Results is List<LinkChartAnalysisCentralityResultItem> results)
			{
				Results = results;
				lock (_resultItemLock)
				{
					_resultItems.MergeRange(Results);
				}
			}
			// Raised even when no new results arrived, after any update the clear above already
			// raised.
			UpdateUi();
		}

		/// <summary>
		/// A shared instance returned for parameters that give no nodes; the callers only test it
		/// with Any.
		/// </summary>
		private static List<INode> _emptyList = new List<INode>();

		/// <summary>
		/// A single item gives its node, a list of items their nodes; null gives null, and anything
		/// else is logged and gives the shared empty list.
		/// </summary>
		private static List<INode> GetNodesFromCommandParameter(object obj)
		{
			if (obj == null)
				return null;

			try
			{
				if (obj is LinkChartAnalysisCentralityResultItem item)
					return new List<INode> { item.NodeItem };

				// A parameter that is not a list makes Cast throw on null, and a list holding
				// other item types throws on ToList; both land in the catch, are logged, and give
				// the empty list.
				var items = (obj as System.Collections.IList).Cast<LinkChartAnalysisCentralityResultItem>()?.ToList();
				if (items != null)
					return items.Select(x => x.NodeItem).ToList();
			}
			catch (Exception)
			{
				ProDiagnosticsEventLogger.Instance?.EventLogWrite(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error,
					"Unable to cast link chart analysis selected result(s).");
			}
			return _emptyList;
		}

		protected override void OnResultItemClickedCommand(object obj)
		{
			// Null is rejected here, so GetNodesFromCommandParameter, which returns null only for
			// null, cannot hand null to Any below.
			if (obj == null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			// Publishes a mark event carrying the chart's URI, the method and the nodes; the zoom
			// and add-to-selection commands below differ only in the event type.
			if (nodes.Any())
				GenericBaseEvent<LinkChartAnalysisMarkResultEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
		}

		protected override void OnZoomToResultItemContextMenuCommand(object obj)
		{
			if (obj == null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
				GenericBaseEvent<LinkChartAnalysisZoomToResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
		}

		protected override void OnAddToSelectionContextMenuCommand(object obj)
		{
			if (obj == null)
				return;

			var nodes = GetNodesFromCommandParameter(obj);
			if (nodes.Any())
				GenericBaseEvent<LinkChartAnalysisAddToSelectionResultsEvent, LinkChartAnalysisResultsEventArgsBase>.Publish(
					new LinkChartAnalysisResultsEventArgsBase(LinkChartUri, Method, nodes));
		}
	}

	/// <summary>
	/// Each sealed class only fixes the analysis method passed to the base constructor.
	/// </summary>
	internal sealed class LinkChartAnalysisBetweennessCentralityResultsViewModel(string linkChartUri)
		: LinkChartAnalysisCentralityResultsViewModel(linkChartUri, LinkChartAnalysisMethod.BetweennessCentrality);

	internal sealed class LinkChartAnalysisClosenessCentralityResultsViewModel(string linkChartUri)
		: LinkChartAnalysisCentralityResultsViewModel(linkChartUri, LinkChartAnalysisMethod.ClosenessCentrality);

	internal sealed class LinkChartAnalysisDegreeCentralityResultsViewModel(string linkChartUri)
		: LinkChartAnalysisCentralityResultsViewModel(linkChartUri, LinkChartAnalysisMethod.DegreeCentrality);

	internal sealed class LinkChartAnalysisEigenvectorCentralityResultsViewModel(string linkChartUri)
		: LinkChartAnalysisCentralityResultsViewModel(linkChartUri, LinkChartAnalysisMethod.EigenvectorCentrality);

	internal sealed class LinkChartAnalysisPageRankCentralityResultsViewModel(string linkChartUri)
		: LinkChartAnalysisCentralityResultsViewModel(linkChartUri, LinkChartAnalysisMethod.PageRankCentrality);
}
