using System;

namespace ArcGIS.Desktop.Internal.Framework.Diagnostics
{
  /// <summary>
  /// Marks a method that the diagnostic monitor leaves out of the calls it lists (small helpers that
  /// only hand work on to the worker thread).
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, Inherited = false)]
  public sealed class HideInArcMonAttribute : Attribute
  {
  }
}
