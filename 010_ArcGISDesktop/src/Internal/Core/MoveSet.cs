/*
 * Pairs an item with its old and new indexes.
 */
using System;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// As a record struct, equality compares all three fields.
  /// </summary>
  internal record struct MoveSet : IEquatable<MoveSet>
  {
    public int oldIndex;
    public int newIndex;
    public object item;
  }
}
