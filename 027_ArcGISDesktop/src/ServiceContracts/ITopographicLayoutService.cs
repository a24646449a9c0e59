/*
 * Declares one COM call that returns a two-dimensional object array of values for the named fields
 * of one layout element.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
  [EditorBrowsableAttribute(EditorBrowsableState.Never)]
  [ComImport(), Guid("73A110E4-F978-406C-B6F1-46EF9E35A25E"), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ITopographicLayoutService
  {
    // Needs to be of type object for interop
    object[,] QueryElementValues(int repositoryID, string layoutPath, string elementName, string[] fieldNames);

  }
}
