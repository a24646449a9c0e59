/*
 * Declares the contract for one item on a popup editor page: drag-and-drop placement, selection,
 * an Initialize/Uninitialize lifecycle around an untyped data object, editing, committing and
 * field-menu building. It inherits INotifyPropertyChanged and IDisposable, so views can bind to it
 * and owners can dispose it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
    internal interface IPageItemViewModel : IDisposable, System.ComponentModel.INotifyPropertyChanged, IGridElement
    {
        /// <summary>
        /// Of the drag-drop members, only DragDropState has a setter; these three flags are
        /// read-only.
        /// </summary>
        bool IsDragDropReplace { get; }
        bool IsDragDropInsertBeforeRow { get; }
        bool IsDragDropInsertAfterRow { get; }
        DragDropState DragDropState { get; set; }
        bool IsSelected { get; set; }
        bool CanHaveMultiple { get; }
        object Data { get; }
        /// <summary>
        /// Data is untyped, so each implementation casts it to its own item kind.
        /// </summary>
        void Initialize(object data);
        void Uninitialize();
        bool IsInitialized { get; }
        void RemoveFromPopup();
        void StartEditing();
        bool CanStartEditing { get; } 
        void OnExpressionsChanged(PopupExpressionChangedEventArgs args);
        bool IsNewItem { get; set; }
        void SetIsDirty(bool value);

        /// <summary>
        /// Commit runs asynchronously with a message; CanCommit and CanCommitDefinition are
        /// separate settable flags.
        /// </summary>
        Task Commit(String message);
        void CopyCellInfo(CIMMediaInfo source, CIMMediaInfo dest);

        String TimeStamp { get; }
        string DisplayText { get; set; }
        PopupItemTypes Type { get; }
        string TypeName { get; }
        void CreateFieldsMenu(Action<PopupHierarchicalFieldMenuItem> selectionCallback);
        PopupHierarchicalFieldMenuItem FieldsMenu { get; }
        bool IsEditable { get; }
        bool CanCommit { get; set; }
        bool CanCommitDefinition { get; set; }
    }
}
