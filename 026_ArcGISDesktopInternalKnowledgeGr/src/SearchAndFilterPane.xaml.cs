/*
 * Chooses how grouped saved-query entries in a combo box are styled, and declares the contract a
 * saved-query host implements so it can be told of selection changes and saves and asked for its
 * search mode, current search or query definition and caption. The selector only inspects the
 * group it is handed, and the host interface's nested enum lists why a selection changed.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using ArcGIS.Desktop.Internal.GeoProcessing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Search;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class SavedQueryComboBoxGroupTemplateSelector : StyleSelector
  {
    public Style NewItemGroupStyle { get; set; }
    public Style MultipleItemGroupStyle { get; set; }

    public override Style SelectStyle(object item, DependencyObject container)
    {
      // A non-group item leaves group null, so the check below fails and the multiple-item style
      // is used. A group whose only item is a new item gets NewItemGroupStyle; a lone ordinary
      // item does not.
      var group = item as CollectionViewGroup;
      if (group?.ItemCount == 1 && group.Items[0] is SavedQueryGroupItem { IsNewItem: true })
        return NewItemGroupStyle;

      return MultipleItemGroupStyle;
    }
  }

  public interface ISavedQueryManagerHelper
  {
    /// <summary>
    /// This default body throws, so any implementer whose InstanceID is read must supply its own.
    /// </summary>
    uint InstanceID => throw new NotSupportedException();
    void SavedQuerySelectionChanged(SavedQueryGroupItem query, SavedQuerySelectionChangedReason reason);

    void QuerySaved(SavedQueryGroupItem query);

    InvestigationSearchMode? GetSearchMode();
    CIMObject GetCurrentCIMSearchOrQueryDef();

    enum SavedQuerySelectionChangedReason
    {
      DirectExternalRequest,
      UserInvokedSaveAs,
      UserInvokedSave,
      TOCSelection,
      EditDiscarded,
      SaveQuery,
      QueryDeleted,
      QueryUpdatedWithConflicts,
      QueryUpdatedNoConflicts,
      /// <summary>A pick in the saved query list (the investigation view then selects its node in the contents).</summary>
      SavedQueryListSelectionChanged = 10,
      /// <summary>
      /// Following the explicit 10, this member takes the value 11; the members above run from 0
      /// through 8.
      /// </summary>
      QueryUpdatedNotSelected
    }


    string Caption { get; }
  }

}
