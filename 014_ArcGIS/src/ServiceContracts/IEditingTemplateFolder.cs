/*
 * Declares a COM interface for a folder tree: each folder returns its child folders, its template
 * references, a name and an expanded flag.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("AF0436B1-BC1C-48B1-9895-6C458CF159BC")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IEditingTemplateFolder
  {
    IEditingTemplateFolder[] GetFolders();

    IEditingTemplateReference[] GetTemplates();

    string GetName();

    bool GetExpanded();
  }
}
