/*
 * Finds a catalog item's data connection, reads its table's fields and field groups on the queued
 * thread, and shows them in a modal read-only dialog. The dialog opener stops early when no data
 * connection is found. The reader flags each field by comparing its name, ignoring case, against
 * the table's key, shape metric, subtype and system-maintained field names. It then builds one
 * view model per field group, matching each group's field names to those flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The field groups dialog of a catalog item's table.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>
    /// Shows the field groups of the item's table with the fields they may hold. The dialog is read only: the
    /// engine declares no call that saves field groups.
    /// </summary>
    private async Task OpenFieldGroupsDialogAsync(object sourceItem)
    {
      ItemInfoValue? itemInfo = ToItemInfoValue(sourceItem);
      var dataConnection = await ItemInfoHelper.GetCIMDataConnectionFromItemInfoValueAsync(itemInfo);
      // Without a data connection there is nothing to read, so no dialog opens.
      if (dataConnection == null)
        return;
      // The table and its definition are opened inside QueuedTask.Run, and the results come back
      // as one tuple.
      var (fieldGroups, fields) = await QueuedTask.Run(() => ReadFieldGroups(dataConnection));
      // The dialog title is the catalog item's name, else the item info's name, else null.
      var dialog = new FieldGroupDialogViewModel(dataConnection, fieldGroups, fields, (sourceItem as Item)?.Name ?? itemInfo?.name) { ReadOnly = true };
      var view = new FieldGroupDialogView { DataContext = dialog, Owner = System.Windows.Application.Current?.MainWindow };
      view.ShowDialog();
    }

    /// <summary>The item info of a catalog item (or the item info handed on as it is).</summary>
    private static ItemInfoValue? ToItemInfoValue(object sourceItem) =>
      sourceItem is ItemInfoValue value ? value : sourceItem is Item item ? ItemInfoHelper.GetItemInfoValue(item.Path, item.TypeID) : null;

    /// <summary>The table's field groups and its fields, with the kinds of field the geodatabase keeps itself.</summary>
    private (List<FieldGroupViewModel>, List<FieldViewModel>) ReadFieldGroups(CIMDataConnection dataConnection)
    {
      var fields = new List<FieldViewModel>();
      string connectionXml = dataConnection.ToXml();
      using (var table = MapMember.OpenDatasetOfDataConnection<Table>(dataConnection))
      {
        // When the table cannot be opened, fields stays empty and every group field becomes a
        // placeholder below.
        if (table != null)
        {
          var definition = table.GetDefinition();
          var keys = new[] { definition.GetObjectIDField(), definition.GetGlobalIDField() };
          // For a plain table, which is not a feature class, both entries are null, so no field is
          // flagged as a shape metric.
          var metrics = new[] { (definition as FeatureClassDefinition)?.GetLengthField(), (definition as FeatureClassDefinition)?.GetAreaField() };
          string subtypeField = definition.GetSubtypeField();
          // Without the design view service, no field is flagged as system maintained.
          var systemMaintained = DesignViewService?.GetSystemMaintainedFieldNames(connectionXml) ?? Array.Empty<string>();
          foreach (var field in definition.GetFields())
          {
            // The match ignores case, so a field "OBJECTID" matches a key named "ObjectID".
            Func<string, bool> Named = name => string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase);
            // The field type is carried over by its numeric value.
            fields.Add(new FieldViewModel(field.Name, (esriFieldType)(int)field.FieldType)
            {
              IsKeyField = keys.Any(Named),
              IsTypeField = Named(subtypeField),
              IsShapeMetricField = metrics.Any(Named),
              IsSystemMaintained = systemMaintained.Any(Named),
              ReadOnly = !field.IsEditable,
            });
          }
        }
      }
      IFieldGroupInterop[] groups = null;
      // groups stays null when the service is missing or sets nothing, and that case yields an
      // empty list.
      DesignViewService?.GetFieldGroups(connectionXml, out groups);
      var fieldGroups = (groups ?? Array.Empty<IFieldGroupInterop>()).Select(group =>
      {
        // A group name with no table field, say "Status", gets a new string-typed field with no
        // flags.
        var groupFields = (group.GetFields() ?? Array.Empty<string>())
          .Select(name => fields.FirstOrDefault(f => string.Equals(f.Name.ToString(), name, StringComparison.OrdinalIgnoreCase)) ?? new FieldViewModel(name, esriFieldType.esriFieldTypeString))
          .Select(field => new FieldGroupsFieldViewModel(field));
        var model = new FieldGroupModel(group.GetName(), new ObservableCollection<FieldGroupsFieldViewModel>(groupFields)) { IsEditingRestrictive = group.GetIsEditingRestrictive() };
        return new FieldGroupViewModel(model);
      }).ToList();
      return (fieldGroups, fields);
    }
  }
}
