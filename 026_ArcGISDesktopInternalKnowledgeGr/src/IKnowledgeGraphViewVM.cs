/*
 * Declares what a knowledge graph view's view model offers other code: names and captions, the
 * current selection in the table of contents and in the view, the managers for query results,
 * search, saved queries and save-edits messages, the busy and info-panel state, and per-type
 * property information. Callers change state through settable properties and methods, and learn of
 * changes through the DataUpdateComplete and IsVisibleChanged events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.KnowledgeGraph;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public interface IKnowledgeGraphViewVM
	{
		string Caption { get; set; }
		string GraphName { get; set; }
		string InvestigationName { get; set; }
		string InvestigationCimPath { get; }
		List<KnowledgeGraphTreeBaseViewModel> SelectedItemInTOC { get; set; }
		void RefreshListView();
		string ErrorMessage { get; set; }
		List<QueryResultValue_SelectableObject> SelectedItemsInView { get; set; }
		void ClearErrorMessage(string errorMessage);
		KnowledgeGraphModel Model { get; }
		QueryResultsManager QueryResultsManager { get; }
		KnowledgeGraphListViewModel GraphContent { get; set; }
		KnowledgeGraphViewDetailsControlVM DetailsContent { get; set; }
		void UpdateIsLoading();
		CIMWorkspaceConnection DataConnection { get; }
		List<IGraphProperty> GetEntityTypePropertiesTable(string type);
		List<IGraphProperty> GetRelationshipTypePropertiesTable(string type);
		TOCControlViewModel TocContent { get; }
		event EventHandler DataUpdateComplete;
		void DataUpdateCompleted();
		SaveEditsMessageControlManager SaveEditsControlMgr { get; }
		bool ShowInfoPanel { get; set; }
		bool ShowInfoPanelProgress { get; set; }
		string InfoPanelMessage { get; set; }
		InvestigationSearchScope SearchScope { get; }
		SearchPanelManager SearchPanelManager { get; }
		SavedQueryManager SavedQueryManager { get; }
		string FocusedProperty { get; set; }
		bool ShowSearchInfo { get; set; }
		void SetKgvBusy(string message, BackgroundProgressorSource bps);
		void ClearKgvBusy();
		/// <summary>
		/// The three Suspend flags are plain settable booleans, so any caller that sets one to true
		/// has to set it back to false itself, including when an exception ends its work early.
		/// </summary>
		bool SuspendQueryChangedEvent { get; set; }
		bool SuspendSearchModeChangedEvent { get; set; }
		bool SuspendTOCSelectionChanges { get; set; }
		uint InstanceID { get; }
		void UpdateMultipleItemsIncludingQuerySelected();
		Task SavePropertyInfosAsync(string typeName);
		/// <summary>
		/// Keyed by string, the same kind of value that SavePropertyInfosAsync takes as its type
		/// name.
		/// </summary>
		Dictionary<string, List<CIMKnowledgeGraphTypePropertyInfo>> PropertyInfos { get; }
		bool IsVisible { get; }
		event EventHandler<IsVisibleChangedArgs> IsVisibleChanged;
		void InvokeSelectedItemsInViewChanged(QueryResultsManager queryResultsMgr);
		bool ShowDomainCodeDescription { get; }
	}
}
