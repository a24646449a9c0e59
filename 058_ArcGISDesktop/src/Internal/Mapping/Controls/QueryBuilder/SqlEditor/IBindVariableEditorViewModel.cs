using ArcGIS.Core.CIM;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder.SqlEditor
{
  /// <summary>
  /// This is the view-model contract for the bind variable editor window. Result holds the
  /// CIMBindVariable the editor built, and EditorDismissed is raised when the window closes.
  /// </summary>
  internal interface IBindVariableEditorViewModel
  {
    event EventHandler<EventArgs> EditorDismissed; // triggered when the editor is closed
    CIMBindVariable Result { get; } // The BindVariable created by this editor
  }
}
