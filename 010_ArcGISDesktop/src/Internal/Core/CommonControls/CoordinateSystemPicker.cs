/*
 * Fills a list with the predefined coordinate systems that the properties' flags ask for.
 * Geographic and projected systems come from one query, and vertical ones from a second query
 * appended after them. Selecting an entry builds a spatial reference from its wkid and hands it to
 * the properties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Lists the factory's geographic coordinate systems, and its projected and vertical ones as the
  /// properties ask; the one selected becomes the properties' spatial reference (a vertical one is
  /// added to the horizontal one chosen before).
  /// </summary>
  public class CoordinateSystemPicker : UserControl
  {
    private readonly ListBox _list = new ListBox { DisplayMemberPath = nameof(Entry.Name) };
    private CoordinateSystemPickerProperties _properties;

    private sealed class Entry
    {
      public int Wkid { get; set; }
      public string Name { get; set; }
      public bool IsVertical { get; set; }
    }

    public CoordinateSystemPicker()
    {
      Content = _list;
      _list.SelectionChanged += (s, e) => OnSelected(_list.SelectedItem as Entry);
    }

    public CoordinateSystemPickerProperties Properties
    {
      get => _properties;
      set
      {
        _properties = value;
        // Setting the properties reloads the list, and setting null empties it.
        _list.ItemsSource = value == null ? null : ReadEntries(value);
      }
    }

    private static List<Entry> ReadEntries(CoordinateSystemPickerProperties props)
    {
      // The flags combine into one filter, so geographic and projected systems come back from a
      // single query.
      var filter = props.ShowGcs ? CoordinateSystemFilter.GeographicCoordinateSystem : (CoordinateSystemFilter)0;
      if (props.ShowPcs)
        filter |= CoordinateSystemFilter.ProjectedCoordinateSystem;
      var entries = GeometryEngine.Instance.GetPredefinedCoordinateSystemList(filter)
        .Select(e => new Entry { Wkid = e.Wkid, Name = e.Name }).ToList();
      if (props.ShowVcs)
        entries.AddRange(GeometryEngine.Instance.GetPredefinedCoordinateSystemList(CoordinateSystemFilter.VerticalCoordinateSystem)
          .Select(e => new Entry { Wkid = e.Wkid, Name = e.Name, IsVertical = true }));
      return entries;
    }

    private void OnSelected(Entry entry)
    {
      // A cleared selection arrives as null and changes nothing.
      if (entry == null || _properties == null)
        return;
      // A horizontal entry replaces the spatial reference, while a vertical one is joined to the
      // current horizontal wkid. For example, 4326 followed by a vertical 5703 gives
      // CreateSpatialReference(4326, 5703); a vertical entry is ignored when nothing has been
      // chosen yet.
      if (!entry.IsVertical)
        _properties.SetSpatialReference(SpatialReferenceBuilder.CreateSpatialReference(entry.Wkid));
      else if (_properties.SpatialReference != null)
        _properties.SetSpatialReference(SpatialReferenceBuilder.CreateSpatialReference(_properties.SpatialReference.Wkid, entry.Wkid));
    }
  }
}
