/*
 * Declares the contracts that grid and detail view models implement: property domain info, current
 * and highlighted items, lifecycle and clipboard hooks, custom sorting, grid focus and advanced
 * selection. ISupportAdvancedSelection.UpdateSelection takes a SelectionOperation, which ties that
 * enum to the selection members.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public interface ISupportPropertyDomains
    {
        public void InitializeDomain(quaraRel.IDomain domain);
        object Value { get; set; }
        CodedValueInfoModel CurrentCodedValue { get; set; }
        string CurrentCodedValueDescription { get; set; }
        object Minimum { get; }
        object Maximum { get; }
        SupportedEsriFieldType DomainDataType { get; }
        List<CodedValueInfoModel> CodedValues { get; }
        bool HasDomain { get; }
        bool HasCodedValueDomain { get; }
        bool HasRangeDomain { get; }
        bool HasDomainError { get; }
        string DomainErrorMessage { get; }
    }

    public interface ISupportCurrentItem
    {
        ISupportIsCurrentItem CurrentItem { get; set; }
    }

    public interface ISupportItemHighlighting
    {
        object CurrentHighlightedItem { get; set; }
    }

    public interface ISupportLifeCycleNotification
    {
        event Action<object> InitializationFinished;
    }

    public interface ISupportIsCurrentItem
    {
        bool IsCurrentItem {get;set;}
    }

    public interface ISupportCopyToClipboard
    {
        string PrepareClipboardData();
    }

    /// <summary>
    /// Replace, Add, Remove and Toggle take the values 0 to 3, and each alias shares its target's
    /// value. A switch can therefore list only one name per value, and ToString on an aliased value
    /// may return either name.
    /// </summary>
    public enum SelectionOperation
    {
        Replace,
        Add,
        Remove,
        Toggle,
        NewSelection = Replace,
        AddSelection = Add,
        AddToSelection = Add,
        RemoveSelection = Remove,
        RemoveFromSelection = Remove,
        InvertSelection = Toggle,
        /// <summary>
        /// It follows the alias InvertSelection (3), so it takes the next value, 4, and stays
        /// distinct from every other operation.
        /// </summary>
        ClearSelection
    }

    public interface ISupportCustomSort
    {
        /// <summary>
        /// Both the requested direction and the returned direction are nullable, so null is a third
        /// state beside ascending and descending.
        /// </summary>
        Task<ListSortDirection?> PerformSortAsync(string sortPath, bool? forward);
    }

    public interface ISupportGridContext
    {
        public object CurrentViewModel { get; }
    }

    public interface ISupportAdvancedDataGridFocus
    {
        /// <summary>
        /// Both coordinates are nullable, so a row can be set while the column is still unset.
        /// </summary>
        public (int? RowIndex, int? ColumnIndex) CurrentFocusIndex{ get; set; }
        public void UpdateFocus(int? row, int? column);
    }

    public interface ISupportAdvancedSelection
    {
        void SelectAll();
        void SwitchSelection();
        void ClearSelection();
        void UpdateSelection(List<object> selectedKeys, SelectionOperation selectionOperation);
        List<object> GetCurrentSelectedKeys();

        public bool ShowAllRecords { get; }

        public bool IsDraggingSelection { get; set; }
        public (int? RowIndex, int? ColumnIndex) CurrentSelectionIndex { get; set; }
        public (int? RowIndex, int? ColumnIndex) LastSelectionIndex { get; set; }
        public List<object> AllItems { get;  }

        public int CurrentRowIndex { get; set; }
    }
}
