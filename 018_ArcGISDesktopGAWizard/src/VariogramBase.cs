/*
 * Holds the variogram settings that are lists of values: the variable type per variable, nugget,
 * measurement error, sill and shifts, each built on param_vector_auto. Each class supplies newItem
 * to create and name its entries, and the nugget and sill lists rename and resize their entries
 * from _dl2ds after setFromXML has loaded them. When an override replaces _v, it raises "Values"
 * so bound views refresh. measurement_val turns a percentage into an absolute value using a base
 * value set by update_list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
  internal sealed class variogram_variable : param_vector_auto
  {
    /// <summary>
    /// Each pair joins a fixed identifier with its resource text, and every fixedListM entry
    /// chooses from these two options.
    /// </summary>
    readonly internal static KeyValuePair<string, string>[] variable_list =
        new KeyValuePair<string, string>[] {
          new KeyValuePair<string,string>( "Semivariogram", ga_res.items["VARIOGRAM_VARIABLE_S"].name),
          new KeyValuePair<string,string>("Covariance", ga_res.items["VARIOGRAM_VARIABLE_C"].name)
        };

    protected override paramBase newItem(string res_key, int idx)
    {
      var pit = new fixedListM(res_key, variable_list);
      // Names are one-based, so idx 0 gives "Var1".
      pit._new_name = string.Format("Var{0}", idx + 1);
      return pit;
    }
    internal void update_name(int idx, string name)
    {
      (_v[idx] as fixedListM).update_name(name);
    }
    public variogram_variable() : base("VARIOGRAM_VARIABLE")
    {
      this.Key = "PairsType";
      this._showAuto = false;
    }
    public override void setFromXML(XElement elem)
    {
      base.setFromXML(elem);
      // A single variable keeps an empty name instead of "Var1".
      if (_v.Count == 1)
      {
        (_v[0] as fixedListM)._new_name = string.Empty;
      }
    }
  }

  internal class param_vector_double_auto : param_vector_auto
  {
    protected override paramBase newItem(string res_key, int idx)
    {
      var pit = new param_doubleM(res_key);
      pit.Value = "0";
      // idx is used unchanged here, while param_nugget and param_measurement_error format with idx
      // + 1.
      pit._new_name = string.Format(param_vector_auto.suffix, idx);
      return pit;
    }

    public param_vector_double_auto(string res_key) : base(res_key)
    {
    }

    internal void update_name(int idx, string name)
    {
      (_v[idx] as param_doubleM).update_name(name);
    }
  }

  internal sealed class param_nugget : param_vector_double_auto
  {
    /// <summary>
    /// Variables whose Item2 values match form pairs, and each pair gets one nugget entry.
    /// </summary>
    internal IReadOnlyList<Tuple<string, int, int>> _dl2ds;
    protected override paramBase newItem(string res_key, int idx)
    {
      var pit = base.newItem(res_key, idx);
      (pit as param_doubleM)._new_name = string.Format(param_vector_auto.suffix, idx + 1);
      return pit;
    }
    public param_nugget() : base("VARIOGRAM_NUGGET")
    {
      this.Key = "Nugget";
      CheckInfo = ga_res.items["VARIOGRAM_NUGGET_CALC"].name;
    }
    public override void setFromXML(XElement elem)
    {
      base.setFromXML(elem);
      var nl = new List<paramBase>();
      // A childless element counts as the only value and is not a container of "v" children.
      var sx = !elem.HasElements ?
        new List<XElement>() { elem } :
        elem.Elements("v").ToList();
      var dt = _dl2ds != null ?
        _dl2ds.Count : 0;
      // i and k walk the upper triangle including the diagonal, and j counts how many loaded
      // entries have been used.
      for (int i = 0, j = 0; i < dt; i++)
      {
        for (int k = i; k < dt; k++)
        {
          if (_dl2ds[i].Item2 == _dl2ds[k].Item2)
          {
            // When one entry per variable was loaded (_v.Count == dt), only diagonal pairs reuse
            // entries. For example, with dt = 2 in one group, the pairs (0,0) and (1,1) reuse
            // _v[0] and _v[1], and (0,1) gets a new entry, so there are 3 in total.
            if (j < _v.Count && (i == k || _v.Count != dt))
            {
              string s1 = VariographyBase.make_variable_name(_dl2ds[i]);
              string s2 = VariographyBase.make_variable_name(_dl2ds[k]);
              (_v[j] as param_doubleM).update_name(s1 + " - " + s2);
              nl.Add(_v[j]);
              if (_v.Count != dt)
              {
                // This is the row-major position in a full dt-by-dt matrix, so pair (1,1) with dt
                // = 2 reads sx[3].
                var t = dt * i + k;
                _v[j].setFromXML(sx[t]);
              }
              j++;
              continue;
            }
            paramBase pit = newItem(_res_key, nl.Count);
            string s3 = VariographyBase.make_variable_name(_dl2ds[i]);
            string s4 = VariographyBase.make_variable_name(_dl2ds[k]);
            (pit as param_doubleM).update_name(s3 + " - " + s4);
            // New entries pass on their own changes, as the reused entries already do.
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(pit, "PropertyChanged", (o, e) => NotifyPropertyChanged(e));
            nl.Add(pit);
          }
        }
      }
      // The list is replaced only when the pairing changes the count, so that "Values" is not
      // raised when nothing changed.
      if (_v.Count != nl.Count)
      {
        _v = nl;
        NotifyPropertyChanged("Values");
      }
    }
  }

  internal sealed class param_measurement_error : param_vector_double_auto
  {
    internal sealed class measurement_val : param_doubleM
    {
      private double _naget_val;

      static List<string> _types = new List<string>() { ga_res.items["VARIOGRAM_ME_P"].name, ga_res.items["VARIOGRAM_ME_V"].name };

      public measurement_val(string res_key) : base(res_key)
      {
      }

      internal void update_list(double nv)
      {
        _naget_val = nv;
      }
      public static IReadOnlyList<string> ValueTypeList => _types;


      public string ValueD
      {
        get
        {
          // The stored value is a percentage of _naget_val, so a base of 4 with ValueT 25 gives
          // "1".
          return (_naget_val * this.ValueT / 100.0).ToString();
        }

        set
        {
          var val = _naget_val * this.ValueT / 100.0;
          var nv = Number.TryFromString<double>(value, false);
          // Converts an absolute value back to a percentage: 2 on a base of 4 stores 50. It is
          // skipped when the value is unchanged or the base is zero, which avoids a division by
          // zero.
          if (val != nv.Value && _naget_val != 0)
          {
            var nwv = nv.Value * 100 / _naget_val;
            Value = nwv.ToString();
          }
        }
      }

      private int _cur_sel;
      public int cur_sel
      {
        get
        {
          return _cur_sel;
        }

        set
        {
          if (SetProperty(ref _cur_sel, value))
            NotifyPropertyChanged("ValueType");
        }
      }
      public string ValueType
      {
        get
        {
          // Index 0 of ValueTypeList shows the percent sign, and any other index shows nothing.
          return _cur_sel == 0 ? "%" : string.Empty;
        }

        set
        {
          // The setter stores nothing and only makes bindings read the getter again.
          NotifyPropertyChanged("ValueType");
        }
      }
    }

    protected override paramBase newItem(string res_key, int idx)
    {
      var pit = new measurement_val(res_key);
      pit._new_name = string.Format(param_vector_auto.suffix, (idx + 1));
      return pit;
    }
    public param_measurement_error() : base("VARIOGRAM_MERROR")
    {
      this.Key = "MeasurementError100";
      _showAuto = false;
    }
  }

  internal sealed class param_sill : param_vector_double_auto
  {
    internal IReadOnlyList<Tuple<string, int, int>> _dl2ds;
    public param_sill(string res_key) : base(res_key)
    {
    }
    public override void setFromXML(XElement elem)
    {
      base.setFromXML(elem);
      var dt = _dl2ds != null ?
        _dl2ds.Count : 0;
      var nl = new List<paramBase>();
      for (int i = 0; i < dt; i++)
      {
        for (int j = i; j < dt; j++)
        {
          // Only upper-triangle cells of a row-major dt-by-dt list are kept: with dt = 2, indices
          // 0, 1 and 3 stay and index 2 is dropped.
          var k = dt * i + j;
          if (k < _v.Count)
          {
            string s1 = VariographyBase.make_variable_name(_dl2ds[i]);
            string s2 = VariographyBase.make_variable_name(_dl2ds[j]);
            (_v[k] as param_doubleM).update_name(s1 + " - " + s2);
            nl.Add(_v[k]);
          }
        }
      }
      if (_v.Count != nl.Count)
      {
        _v = nl;
        NotifyPropertyChanged("Values");
      }
    }
    public override XElement ToXML()
    {
      return base.ToXML();
    }
  }

  internal sealed class param_shifts : param_vector_auto
  {
    internal bool _isBivariate = false;
    protected override paramBase newItem(string res_key, int idx)
    {
      // Even indices make "X" entries and odd ones make "Y", so the entries alternate X, Y, X, Y.
      var odds = idx % 2 == 0;
      string v = odds ? "X" : "Y";
      string c = string.Format("{0}", ga_res.items[odds ? "VARIOGRAM_SHIFT_X" : "VARIOGRAM_SHIFT_Y"].name);

      var pit = new param_doubleM(res_key);
      pit.Key = v;
      pit.Value = "0";
      pit._new_name = c;
      return pit;
    }
    public param_shifts(string res_key) : base(res_key)
    {
    }
    public IReadOnlyList<paramBase[]> XY
    {
      get
      {
        var ca = _v.GroupBy(it => it.Key);
        // Groups are ordered by first appearance, so the first holds X and the last holds Y, and
        // the zip pairs the n-th X with the n-th Y.
        return ca.First().Zip(ca.Last(), (a, b) => new paramBase[] { a, b }).ToList();
      }
    }
    public override void setFromXML(XElement elem)
    {
      var cc = !elem.HasElements ?
        new List<XElement>() { elem } :
        elem.Elements("v").ToList();
      // A non-bivariate setup skips the first two value elements, both when sizing _v and when
      // loading it.
      var sx = this._isBivariate ? 0 : 2;
      if (cc.Count - sx != _v.Count)
      {
        int i = 0;
        _v = cc.Take(cc.Count - sx).Select(it => this.newItem(_res_key, i++)).ToList();
        this.NotifyPropertyChanged("Values");
        _v.ForEach(it => WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", (o, e) => NotifyPropertyChanged(e)));
        NotifyPropertyChanged("XY");
      }
      // Count() only forces the lazy Zip to run, so that each entry loads its matching element.
      cc.Skip(sx).Zip(_v, (a, b) => { b.setFromXML(a); return true; }).Count();
      if (this._showAuto && has_auto.update_value)
        this.IsChecked = elem.Attribute("auto").Value == "true";
    }
  }
}
