/*
 * Holds route-processing preferences: three flags, an offset value and two lists of field names.
 * These are read from the preference's JSON keys such as "hideoverlaps", "offsetvalue", "atsroute"
 * and "atsroute_c". After loading, a copy of the values is kept as a baseline. Each setter, add or
 * remove changes the live value and then recomputes Modified against that baseline. UndoChanges
 * copies the baseline back and clears Modified.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.PreferenceModels
{
  internal class ProcessRoutePreference : PreferenceModel
  {
    /// <summary>
    /// Baseline values captured by LoadFromJSON; CheckIfModified compares against them and
    /// UndoChanges copies them back.
    /// </summary>
    private bool _OriginalConcatenate = false;
    private bool _OriginalHideOverlaps = false;
    private bool _OriginalOffset = false;
    private double _OriginalOffsetValue = 0;
    private List<string> _OriginalATSRoute_Fields = null;
    private List<string> _OriginalATSRoute_C_Fields = null;

    /// <summary>
    /// Defaults are set first and overwritten only when p carries non-blank JSON, so a null p
    /// leaves false, 0 and empty lists.
    /// </summary>
    public ProcessRoutePreference(Preference p = null) : base(p)
    {
      _Type = PreferenceType.ProcessRoute;
      ATSRoutesC_Fields = new List<string>();
      ATSRoutes_Fields = new List<string>(); 
      _OriginalATSRoute_C_Fields = new List<string>();
      _OriginalATSRoute_Fields = new List<string>();
      HideOverlaps = false;
      Concatenate = false;
      Offset= false;
      OffsetValue = 0;
      if (p != null && !String.IsNullOrWhiteSpace(p.JSON))
      {
        LoadFromJSON();
      }
    }
    /// <summary>
    /// JSON is read only when json is non-blank; otherwise the flags keep their default false and
    /// 0.
    /// </summary>
    public ProcessRoutePreference(string json, string description, int oid) : base(json, description, oid)
    {      
      _Type = PreferenceType.ProcessRoute;
      ATSRoutesC_Fields = new List<string>();
      ATSRoutes_Fields = new List<string>();
      _OriginalATSRoute_C_Fields = new List<string>();
      _OriginalATSRoute_Fields = new List<string>();

      if (!String.IsNullOrWhiteSpace(json))
      {
        LoadFromJSON();
      }
    }

    public bool Concatenate { get; private set; }
    public bool HideOverlaps { get; private set; }
    public bool Offset { get; private set; }
    public double OffsetValue { get; private set; }
    public List<string> ATSRoutesC_Fields { get; private set; }
    public List<string> ATSRoutes_Fields { get; private set; }

    private bool _Modified = false;
    public bool Modified { get { return _Modified; } }

    /// <summary>
    /// Lists count as unchanged when their counts match and every current entry is in the baseline,
    /// so order is ignored. For example, baseline [A, B] against current [B, A] reports no change,
    /// while adding C gives counts 3 and 2 and reports a change.
    /// </summary>
    private bool ATSRouteFieldsChanged()
    {
      if(ATSRoutes_Fields.Count == _OriginalATSRoute_Fields.Count)
      {
        foreach(var field in ATSRoutes_Fields)
        {
          if (!_OriginalATSRoute_Fields.Contains(field)) return true;
        }
        return false;
      }
      return true;
    }

    private bool ATSRouteCFieldsChanged()
    {
      if (ATSRoutesC_Fields.Count == _OriginalATSRoute_C_Fields.Count)
      {
        foreach (var field in ATSRoutesC_Fields)
        {
          if (!_OriginalATSRoute_C_Fields.Contains(field)) return true;
        }
        return false;
      }
      return true;
    }

    /// <summary>
    /// The flag is recomputed from scratch after every edit, so setting a value back to its
    /// baseline clears Modified again.
    /// </summary>
    private void CheckIfModified()
    {
      if(HideOverlaps != _OriginalHideOverlaps || Concatenate != _OriginalConcatenate || Offset != _OriginalOffset || OffsetValue!= _OriginalOffsetValue || ATSRouteFieldsChanged() || ATSRouteCFieldsChanged())
      {
        _Modified = true;
        return;
      }
      _Modified = false;
    }

    private void LoadFromJSON()
    {
      HideOverlaps = JSONObj.Value<bool>("hideoverlaps");
      Concatenate = JSONObj.Value<bool>("concatenate");
      Offset = JSONObj.Value<bool>("offset");
      OffsetValue = JSONObj.Value<double>("offsetvalue");

      AddArrayToCollection(JSONObj, "atsroute_c", ATSRoutesC_Fields);
      AddArrayToCollection(JSONObj, "atsroute", ATSRoutes_Fields);

      //Create Original values for tracking Modifications
      _OriginalHideOverlaps = JSONObj.Value<bool>("hideoverlaps");
      _OriginalConcatenate = JSONObj.Value<bool>("concatenate");
      _OriginalOffset = JSONObj.Value<bool>("offset");
      _OriginalOffsetValue = JSONObj.Value<double>("offsetvalue");

      // The baseline lists are new copies, so later adds and removes on the live lists leave the
      // baseline untouched.
      _OriginalATSRoute_C_Fields = new List<string>(ATSRoutesC_Fields);
      _OriginalATSRoute_Fields = new List<string>(ATSRoutes_Fields);
    }

    public void SetConcatenate(bool value)
    {
      Concatenate = value;
      CheckIfModified();
    }

    public void SetHideOverlaps(bool value)
    {
      HideOverlaps = value;
      CheckIfModified();
    }

    public void SetOffset(bool value)
    {
      Offset = value;
      CheckIfModified();
    }

    public void SetOffsetValue(double value)
    {
      OffsetValue = value;
      CheckIfModified();
    }


    /// <summary>
    /// A case-insensitive match blocks the add, so "Name" and "NAME" never both appear; Modified is
    /// recomputed either way.
    /// </summary>
    public void AddATSRoute_Field(string field)
    {
      if(!ATSRoutes_Fields.Any(f=>f.Equals(field, StringComparison.OrdinalIgnoreCase)))
      {
        ATSRoutes_Fields.Add(field);
      }
      CheckIfModified();
    }

    public void AddATSRoute_C_Field(string field)
    {
      if (!ATSRoutesC_Fields.Any(f => f.Equals(field, StringComparison.OrdinalIgnoreCase)))
      {
        ATSRoutesC_Fields.Add(field);
      }
      CheckIfModified();
    }

    public void RemoveATSRoute_Field(string field)
    {
      if (ATSRoutes_Fields.Any(f => f.Equals(field, StringComparison.OrdinalIgnoreCase)))
      {
        // RemoveAll drops every case-insensitive match, not just the first.
        ATSRoutes_Fields.RemoveAll(f => f.Equals(field, StringComparison.OrdinalIgnoreCase));
      }
      CheckIfModified();
    }

    public void RemoveATSRoute_C_Field(string field)
    {
      if (ATSRoutesC_Fields.Any(f => f.Equals(field, StringComparison.OrdinalIgnoreCase)))
      {
        ATSRoutesC_Fields.RemoveAll(f => f.Equals(field, StringComparison.OrdinalIgnoreCase));
      }
      CheckIfModified();
    }

    public void UndoChanges()
    {
      HideOverlaps = _OriginalHideOverlaps;
      Concatenate = _OriginalConcatenate;
      Offset = _OriginalOffset;
      OffsetValue = _OriginalOffsetValue;
      // New copies replace the live lists, so a list reference a caller kept earlier no longer
      // follows this object, and the baseline stays intact for later undos.
      ATSRoutes_Fields = new List<string>(_OriginalATSRoute_Fields);
      ATSRoutesC_Fields = new List<string>(_OriginalATSRoute_C_Fields);
      // Set directly because every value now equals its baseline.
      _Modified = false;
    }
  }
}
