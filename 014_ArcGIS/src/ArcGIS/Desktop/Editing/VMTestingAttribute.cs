using System;

namespace ArcGIS.Desktop.Editing
{
  /// <summary>Marks a type that the view model tests use.</summary>
  [AttributeUsage(AttributeTargets.All, Inherited = false)]
  internal sealed class VMTestingAttribute : Attribute
  {
  }
}
