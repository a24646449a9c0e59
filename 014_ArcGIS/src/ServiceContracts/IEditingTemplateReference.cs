/*
 * Declares a COM interface, returned by template folders, that exposes a template's name and its
 * layer URI string.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("A8754A57-5102-45C3-8556-202568719C92")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface IEditingTemplateReference
  {
    string GetLayerURI();

    string GetTemplateName();
  }
}
