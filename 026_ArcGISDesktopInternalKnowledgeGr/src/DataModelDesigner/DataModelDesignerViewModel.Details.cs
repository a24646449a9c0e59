using System.Collections.Generic;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The details panel's upkeep: the indexes' change notification (as the properties' one in
  /// piece DataModelDesignerViewModel.CommandStates.cs), the revalidation of the shown properties and indexes, and the emptying of the
  /// panel before the data model is read again.
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    /// <summary>
    /// Copies the list under the lock and changes subscriptions outside it, as
    /// ManageTypePropertyChangeNotification does for the properties.
    /// </summary>
    private void ManageTypeIndexChangeNotification(bool subscribe)
    {
      List<TypeIndexInfo> indexes = new();
      lock (_propertiesSync)
      {
        indexes.AddRange(_typeIndexes);
      }

      foreach (var index in indexes)
      {
        if (subscribe)
          index.PropertyChanged += TypeIndex_PropertyChanged;
        else
          index.PropertyChanged -= TypeIndex_PropertyChanged;
      }
    }

    private void TypeIndex_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (sender is TypeIndexInfo)
      {
        switch (e.PropertyName)
        {
          // A renamed index can clash with another one, so all shown indexes are checked again.
          case "Name":
            ValidateCurrentIndexes();
            CheckCommandStates();
            break;

          case "ShowError":
            CheckCommandStates();
            break;

          case "IsNew":
          case "IsDeleted":
          case "IsModified":
            _currentConfiguration.CheckModifiedStatesBasedOnPropertiesAndIndexes();
            break;
        }
      }
    }

    /// <summary>
    /// Checks every shown property again (a name's clash depends on its siblings).
    /// </summary>
    private void ValidateCurrentProperties()
    {
      List<TypePropertyInfo> properties = new();
      lock (_propertiesSync)
      {
        properties.AddRange(_typeProperties);
      }
      foreach (var property in properties)
        property.Validate();
    }

    /// <summary>
    /// Checks every shown index again (its fields may name a renamed property).
    /// </summary>
    private void ValidateCurrentIndexes()
    {
      List<TypeIndexInfo> indexes = new();
      lock (_propertiesSync)
      {
        indexes.AddRange(_typeIndexes);
      }
      foreach (var index in indexes)
        index.Validate();
    }

    /// <summary>
    /// Empties the details panel: its properties, indexes and endpoints and their selections,
    /// with the change notification taken off first.
    /// </summary>
    private void ClearDetailsPanel()
    {
      ManageTypePropertyChangeNotification(false);
      ManageTypeIndexChangeNotification(false);
      lock (_propertiesSync)
      {
        _typeProperties.Clear();
        _typeIndexes.Clear();
        _typeEndpoints.Clear();
      }
      lock (_selectedPropertiesLock)
        _selectedProperties.Clear();
      lock (_selectedIndexesLock)
        _selectedIndexes.Clear();
      lock (_selectedEndpointsLock)
        _selectedEndpoints.Clear();
      CurrentItem = null;
    }
  }
}
