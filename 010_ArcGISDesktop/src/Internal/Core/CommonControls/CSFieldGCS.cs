/*
 * Edits a geographic coordinate system as one selectable row followed by datum and prime meridian
 * rows. Initialize must run first: it builds those two sub-rows, fills their choices and loads the
 * starting definition. Changes to the datum's validity feed Validate, which sets CanSaveCS.
 * Choosing a predefined system fills the sub-rows through Copy, while a custom one keeps what was
 * typed. UpdatePCS and GetCoordinateSystem read the rows back out, either into a projected
 * system's definition or into a name and WKT pair built on the queued task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.DesktopService;
using CoordinateSystemUtil = ArcGIS.Desktop.Internal.DesktopService.CoordinateSystemUtil;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// A geographic coordinate system: chosen among the predefined (and favorite) ones, or custom
  /// with its own datum (and spheroid) and prime meridian. It is the editor of a geographic system
  /// and the geographic rows of a projected one.
  /// </summary>
  internal class CSFieldGCS : CSFieldCoordinateSystem
  {
    /// <summary>
    /// Guards the sub-row teardown against running twice; base.Dispose still runs on every call,
    /// before this guard is checked.
    /// </summary>
    private bool _isDisposed;
    private CSFieldDatum _datum;
    private CSFieldPrimeMeridian _primeMeridian;

    ~CSFieldGCS()
    {
      Dispose(true);
    }

    public override void Dispose(bool garbageCollector)
    {
      base.Dispose(garbageCollector);
      if (_isDisposed)
        return;
      // The finalizer passes true, so only an explicit Dispose(false) detaches the datum's
      // PropertyChanged handler; the datum is disposed on both paths.
      if (!garbageCollector && _datum != null)
        _datum.PropertyChanged -= Datum_PropertyChanged;
      _datum?.Dispose(garbageCollector);
      _isDisposed = true;
    }

    protected override void Validate()
    {
      // Saving needs both a valid name row and a valid datum; a missing Name row or a datum not
      // yet built (before Initialize) gives false.
      CanSaveCS = Name?.IsValid() == true && _datum?.IsValid == true;
    }

    public override void Initialize(string projectionName, int factoryCode, string srcWKT, CSFieldPreferences prefs)
    {
      base.Initialize(projectionName, factoryCode, srcWKT, prefs);

      _datum = new CSFieldDatum() { Label = CoordinateSystemRes.Datum };
      // Changes to the datum's IsValid and Error come back through this handler and re-run
      // Validate.
      _datum.PropertyChanged += Datum_PropertyChanged;
      _primeMeridian = new CSFieldPrimeMeridian() { Label = CoordinateSystemRes.CS_PrimeMeridian };
      try
      {
        _datum.PopulateChoices(prefs);
        _primeMeridian.PopulateChoices(prefs);

        // A new system starts from 4326 (WGS 1984), as a new projected one starts from 32611.
        int tmp = IsNew ? 4326 : factoryCode;
        // The definition is read for the factory code, with srcWKT passed along; a null result
        // leaves the sub-rows as PopulateChoices left them.
        IGeographicCoordinateSystemInterop speRef = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryGeographicCoordinateSystemInfo(tmp, srcWKT);
        if (speRef != null)
          AssignSubFields(speRef);
      }
      catch (Exception ex) { System.Diagnostics.Debug.WriteLine(ex); }
      // Runs whether or not loading failed, because an exception is only written to debug output
      // and the editor still has to know whether it can save.
      Validate();
    }

    private void Datum_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the datum's validity matters here; its other property changes are ignored.
      if (string.Equals(e.PropertyName, "IsValid") || string.Equals(e.PropertyName, "Error"))
        Validate();
    }

    private void AssignSubFields(IGeographicCoordinateSystemInterop gcs)
    {
      _datum?.AssignDefaultsFromGCS(gcs);
      _primeMeridian?.AssignDefaultsFromGCS(gcs);
    }

    public override void PopulateChoices(CSFieldPreferences prefs)
    {
      // A second call keeps the list as it is instead of adding every system again.
      if (ChoiceCount > 0)
        return;

      // The custom choice goes in first; the factory's systems then pass through the same
      // duplicate check as favorites do.
      AddChoice(new CSCustomGCS());
      IGeographicCoordinateSystemInterop[] choices = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryGeographicCoordinateSystems();
      if (choices != null)
        AddCustomChoices(choices);
    }

    /// <summary>
    /// Adds the systems (the user's favorites) that are not already choices.
    /// </summary>
    public void AddCustomChoices(IEnumerable<IGeographicCoordinateSystemInterop> gcsList)
    {
      foreach (var gcs in gcsList)
      {
        if (gcs == null)
          continue;
        string name = gcs.GetName();
        // Names compare case-insensitively, so a favorite named "gcs_wgs_1984" is skipped when
        // "GCS_WGS_1984" is already a choice.
        if (Choices.Any(c => string.Equals(c.UnformattedName, name, StringComparison.OrdinalIgnoreCase)))
          continue;
        // The display name is shown when there is one, otherwise the name; the name itself stays
        // as UnformattedName, which is used for matching and for writing back.
        AddChoice(new CSPredefinedGCS { FieldValue = CoordinateSystemUtil.ParseString(gcs.GetDisplayName() ?? name), UnformattedName = name, GcsInterop = gcs });
      }
    }

    /// <summary>
    /// Selects the projected system's geographic system (the custom choice where it is no predefined one).
    /// </summary>
    public void AssignDefaultValue(IProjectedCoordinateSystemInterop pcs)
    {
      IGeographicCoordinateSystemInterop gcs = pcs?.GetGeographicCoordinateSystem();
      if (gcs == null)
        return;
      // A name that no choice has selects the custom choice, through SetSelectedField's fallback.
      SetSelectedField(gcs.GetName());
      // Only false skips this, so a null or custom selection fills the sub-rows from the projected
      // system's own GCS; a predefined, non-custom one keeps what Copy gave them.
      if ((FieldValue as CSPredefinedGCS)?.IsCustom != false)
        AssignSubFields(gcs);
    }

    protected override void Copy(CSPredefinedField src)
    {
      // Copy runs from OnFieldValueChanged each time a different choice is selected.
      base.Copy(src);
      // A predefined system fills the datum and prime meridian rows from its definition.
      if (src is CSPredefinedGCS gcs && gcs.GcsInterop != null)
        AssignSubFields(gcs.GcsInterop);
    }

    public override void AddToDataGrid(ObservableCollection<CSField> dataGrid)
    {
      // The system's row goes in first, then the datum's rows, then the prime meridian's rows,
      // which is the order the grid shows.
      base.AddToDataGrid(dataGrid);
      _datum?.AddToDataGrid(dataGrid);
      _primeMeridian?.AddToDataGrid(dataGrid);
    }

    private void UpdateGCS(IGeographicCoordinateSystemInterop gcs)
    {
      // Needs Initialize to have built both sub-rows; the longitude row's value is parsed to a
      // double before it is written.
      gcs.SetDatum(_datum.SelectedFieldUnformattedName());
      gcs.SetPrimeMeridianName(_primeMeridian.SelectedFieldUnformattedName());
      gcs.SetPrimeMeridian(CoordinateSystemUtil.ParseDouble(_primeMeridian.Longitude.FieldValue));
    }

    /// <summary>
    /// Gives the projected system the chosen geographic system, or the custom one the rows define.
    /// </summary>
    public void UpdatePCS(IProjectedCoordinateSystemInterop pcs)
    {
      // A predefined system that has a definition is handed over unchanged; anything else edits
      // the projected system's current GCS in place.
      if (FieldValue is CSPredefinedGCS predefined && !predefined.IsCustom && predefined.GcsInterop != null)
      {
        pcs.SetGeographicCoordinateSystem(predefined.GcsInterop);
        return;
      }
      IGeographicCoordinateSystemInterop gcs = pcs.GetGeographicCoordinateSystem();
      // The name comes from the Name row, or from this row's own value when there is no Name row.
      gcs.SetName(CoordinateSystemUtil.ParseString(Name?.FieldValue ?? FieldValue));
      UpdateGCS(gcs);
      pcs.SetGeographicCoordinateSystem(gcs);
    }

    public override Task<Dictionary<string, string>> GetCoordinateSystem()
    {
      return QueuedTask.Run((Func<Dictionary<string, string>>)(() =>
      {
        // The 4326 definition is only a template: its name, datum and prime meridian are all
        // overwritten from the rows.
        IGeographicCoordinateSystemInterop speRef = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryGeographicCoordinateSystemInfo(4326, string.Empty);
        speRef.SetName(CoordinateSystemUtil.ParseString(Name.FieldValue));
        UpdateGCS(speRef);
        // Callers read the result by two keys: GCSNAME for the name and GCS for its well-known
        // text.
        return new Dictionary<string, string>
        {
          { "GCSNAME", speRef.GetName() },
          { "GCS", speRef.GenerateWkt() }
        };
      }));
    }
  }
}
