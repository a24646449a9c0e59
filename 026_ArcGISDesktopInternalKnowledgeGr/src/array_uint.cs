using System;
using System.Collections;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An array of unsigned integers as the engine hands it over (the ID counts and IDs of a
  /// knowledge graph edit report, IKnowledgeGraphEdits): its length and its items by index.
  /// </summary>
  public sealed class array_uint : IEnumerable<uint>
  {
    private readonly uint[] _items;

    public array_uint(uint[] items)
    {
      _items = items ?? Array.Empty<uint>();
    }

    public int Count => _items.Length;

    public uint this[int index] => _items[index];

    public IEnumerator<uint> GetEnumerator() => ((IEnumerable<uint>)_items).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
  }
}
