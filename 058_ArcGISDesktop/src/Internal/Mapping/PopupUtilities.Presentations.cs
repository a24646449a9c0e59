using System;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class PopupUtilities
  {
    /// <summary>Visits the flow document element and every element under it, from the top (no parent, no parameter).</summary>
    public static void TraverseFlowdocumentElement<T>(T element, Action<FrameworkContentElement, FrameworkContentElement, Object> visitElement) =>
      TraverseFlowdocumentElement(element, visitElement, null, null);
  }
}
