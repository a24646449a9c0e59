using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.Models
{
  /// <summary>
  /// The variable list that a properties dialog edits; tells its pages when the list's data source
  /// changes, so they read the list again.
  /// </summary>
  internal interface IVariableListModel
  {
    CIMBAVariableList VariableList { get; }

    event Action<IVariableListModel> DataSourceChanged;
  }
}
