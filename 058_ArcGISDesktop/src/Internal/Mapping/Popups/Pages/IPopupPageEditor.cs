/*
 * Declares what a popup page editor offers its items: an edit command, the popup data, the ordered
 * PopupItems collection, grid column widths, and border styling. Field menus come both as
 * properties and as Get methods that take a selection callback.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
    internal interface IPopupPageEditor
    {
        ICommand EditPopupItemCmd { get; }
        PopupData PopupData { get; }
        PopupHierarchicalFieldMenuItem FieldsMenu { get; }
        PopupHierarchicalFieldMenuItem AttachmentsFieldsMenu { get; }
        PopupHierarchicalFieldMenuItem NumericFieldsMenu { get; }
        /// <summary>
        /// Both flags default to false, so a call with only the callback adds neither option.
        /// </summary>
        PopupHierarchicalFieldMenuItem GetFieldsMenu(
             Action<PopupHierarchicalFieldMenuItem> selectionCallback,
             bool addNoneItem = false,
             bool addRasterFields = false
             );
        PopupHierarchicalFieldMenuItem GetAttachmentsFieldsMenu(
            Action<PopupHierarchicalFieldMenuItem> selectionCallback
            );
        /// <summary>
        /// Unlike GetFieldsMenu, addNoneItem has no default here, so every caller must pass it.
        /// </summary>
        PopupHierarchicalFieldMenuItem GetNumericFieldsMenu(
           Action<PopupHierarchicalFieldMenuItem> selectionCallback,
           bool addNoneItem
           );
        void RefreshFieldsMenu();
        void SyncMediaArray();
        ObservableCollection<IPageItemViewModel> PopupItems { get; }
        double[] ColumnWidths { get; }
        CIMColor SelectedBorderColor { get; }
        double BorderWidth { get; }
        /// <summary>
        /// The new item comes back through a Task, typed only as IPageItemViewModel.
        /// </summary>
        Task<IPageItemViewModel> AddNewElement(PopupItemTypes itemType);
    }
}
