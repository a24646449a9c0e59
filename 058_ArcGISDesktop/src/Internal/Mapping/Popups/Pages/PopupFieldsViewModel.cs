/*
 * Contracts around popup field lists: a parent that is told of field selection and asked for field
 * descriptions, the context-menu sort and reset commands, and a provider of current and original
 * fields and selections.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Popups.Html;
using System.Windows;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks.Dataflow;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages;

internal interface IPopupFieldParent
{
    /// <summary>
    /// selected carries the new state, so one method serves both select and unselect.
    /// </summary>
    void OnFieldSelected(PopupFieldViewModel field, bool selected);

    CIMPopupFieldDescription GetPopupFieldDescription(string fieldName);
}

internal interface IPopupFieldsContextMenu
{
    ICommand SortAscendingCmd { get; }

    ICommand SortDescendingCmd { get; }

    ICommand ResetToDataCmd { get; }
}

internal interface IPopupFieldsProvider
{
    ObservableCollection<PopupFieldViewModel> Fields { get; }

    List<bool> Selection { get; }

    List<PopupFieldViewModel> OriginalFields { get; }

    List<bool> OriginalSelection { get; }

    PopupData PopupData { get; }

    /// <summary>
    /// The only settable member of the provider.
    /// </summary>
    bool IsInternalChange { get; set; }

    string UndoRedoMessage { get; }
}

/// <summary>
/// Standard sender and args handler shape for PopupExpressionChangedEventArgs.
/// </summary>
internal delegate void PopupExpressionChangedEventHandler(object sender, PopupExpressionChangedEventArgs args);
