using System;

namespace ArcGIS.Core.Geometry
{
  /// <summary>Marks an enumeration that the native geometry engine shares.</summary>
  [AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
  internal sealed class GISEnumAttribute : Attribute { }

  /// <summary>Marks a structure that the native geometry engine shares.</summary>
  [AttributeUsage(AttributeTargets.Struct, AllowMultiple = false)]
  internal sealed class GISStructAttribute : Attribute { }
}
