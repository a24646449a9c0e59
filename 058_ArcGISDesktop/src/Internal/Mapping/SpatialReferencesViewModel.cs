/*
 * Builds three lists of name/value rows describing coordinate systems, on a thread-pool task. The
 * horizontal system comes from WKT when present, else from a positive WKID, and its projected and
 * geographic parts become rows. The vertical rows come straight from the given vertical WKID and
 * WKT. The Has flags follow the list counts, and only HasSpatialReferenceProperties is announced
 * when filling ends.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.DataSources;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// A data source's horizontal and vertical coordinate systems as name/value rows: projected
  /// (name, projection, WKID, unit), geographic (name, WKID, angular unit, spheroid, ..., datum at 5)
  /// and vertical (name, WKID, ..., datum at 6).
  /// </summary>
  public class SpatialReferencesViewModel : ViewModelBase
  {
    public ObservableCollection<NameValuePairViewModel> PCSProperties { get; } = new();
    public ObservableCollection<NameValuePairViewModel> GCSProperties { get; } = new();
    public ObservableCollection<NameValuePairViewModel> VCSProperties { get; } = new();

    public bool HasProjectedCoordSystem => PCSProperties.Count > 0;
    public bool HasGeographicalCoordSystem => GCSProperties.Count > 0;
    public bool HasVerticalCoordSystem => VCSProperties.Count > 0;
    public bool HasSpatialReferenceProperties => HasProjectedCoordSystem || HasGeographicalCoordSystem || HasVerticalCoordSystem;

    public Task Initialize(int? wkid, string wkt, int? vcsWkid, string vcsWkt) => Task.Run(() =>
    {
      SpatialReference sr = null;
      try
      {
        // WKT wins over WKID. A null or non-positive WKID with no WKT yields no reference, and a
        // build that throws is swallowed, so the lists are just cleared.
        sr = !string.IsNullOrEmpty(wkt) ? SpatialReferenceBuilder.CreateSpatialReference(wkt)
           : wkid > 0 ? SpatialReferenceBuilder.CreateSpatialReference(wkid.Value) : null;
      }
      catch { }
      // Clearing first makes a second call replace the rows instead of appending to them.
      PCSProperties.Clear(); GCSProperties.Clear(); VCSProperties.Clear();
      if (sr != null)
      {
        if (sr.IsProjected)
        {
          Add(PCSProperties, "Name", sr.Name);
          Add(PCSProperties, "Projection", sr.Name);
          Add(PCSProperties, "WKID", sr.Wkid.ToString());
          Add(PCSProperties, "Linear Unit", sr.Unit?.Name);
        }
        // A geographic reference describes itself; a projected one contributes its underlying
        // geographic system.
        var gcs = sr.IsGeographic ? sr : sr.Gcs;
        if (gcs != null)
        {
          Add(GCSProperties, "Name", gcs.Name);
          Add(GCSProperties, "WKID", gcs.Wkid.ToString());
          Add(GCSProperties, "Angular Unit", gcs.Unit?.Name);
          Add(GCSProperties, "Prime Meridian", "Greenwich");
          Add(GCSProperties, "Spheroid", gcs.Datum?.SpheroidName);
          Add(GCSProperties, "Datum", gcs.Datum?.Name);
        }
      }
      if (vcsWkid > 0 || !string.IsNullOrEmpty(vcsWkt))
      {
        Add(VCSProperties, "Name", vcsWkt);
        Add(VCSProperties, "WKID", vcsWkid?.ToString());
        // Pads with blank rows up to six so that Datum lands at index 6; with Name and WKID
        // already added, i runs from 2 to 5, adding four blanks.
        for (int i = VCSProperties.Count; i < 6; i++)
          Add(VCSProperties, "", "");
        Add(VCSProperties, "Datum", vcsWkt);
      }
      NotifyPropertyChanged(nameof(HasSpatialReferenceProperties));
    });

    private static void Add(ObservableCollection<NameValuePairViewModel> rows, string name, string value) =>
      rows.Add(new NameValuePairViewModel(name, value ?? ""));
  }
}
