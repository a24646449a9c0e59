using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using System;

namespace ArcGIS.Desktop.Internal.Layouts.Events
{
  /// <summary>
  /// Has no static helpers, so users call GetEvent on the event aggregator directly. It shares its
  /// argument type with PropertyPageChanged.
  /// </summary>
  internal class PropertyPageQuery : CompositePresentationEvent<PropertyPageChangedArgs>
  {

  }

  internal class PropertyPageChanged : CompositePresentationEvent<PropertyPageChangedArgs>
  {
  }

  /// <summary>
  /// Name and Value are set once at construction. Value is object, so receivers must cast it to the
  /// type expected for Name.
  /// </summary>
  internal class PropertyPageChangedArgs : EventArgs
  {
    public PropertyPageChangedArgs(string propertyName, object propertyValue)
    {
      Name = propertyName;
      Value = propertyValue;
    }
    /// <summary>
    /// Return the Name of the Property
    /// </summary>
    public string Name { get; private set; }
    /// <summary>
    /// Return the Value of the Property
    /// </summary>
    public object Value { get; private set; }
  }
}
