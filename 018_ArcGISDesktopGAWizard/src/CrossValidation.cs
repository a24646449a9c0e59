using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
  /// <summary>
  /// The last page of every method: the engine's cross-validation of the model, its summary
  /// (key/value pairs, shown through cv_converter) and the table of measured and predicted values
  /// per point (columns built by cv_column_builder; a header click sorts by that column).
  /// </summary>
  internal sealed class CrossValidation : WPageBase
  {
    public const string sID = "CrossValidation";
    public override string ID => sID;
    public override string Title => ga_res.items["CV_TITLE"].name;

    /// <summary>The per-point values: each row maps a column's name to its text.</summary>
    internal sealed class table : PropertyChangedBase
    {
      internal sealed class column : PropertyChangedBase
      {
        private string _header;
        public string header
        {
          get => _header;
          set => SetProperty(ref _header, value);
        }
        /// <summary>The binding path of the column's cells in a row.</summary>
        public string displaymemberbinding { get; internal set; }
        public ICommand on_click { get; internal set; }
        internal string name;
        internal bool descending;
      }

      private column[] _columns = new column[0];
      private List<Dictionary<string, string>> _rows = new List<Dictionary<string, string>>();

      public column[] columns => _columns;
      public IReadOnlyList<Dictionary<string, string>> rows => _rows;

      /// <summary>Reads the table node: column elements (name, header) and row elements whose
      /// attributes are named after the columns.</summary>
      internal void load(XElement node)
      {
        var sort = new RelayCommand(o => this.sort(o as column), o => o is column);
        _columns = node.Elements("column").Select(c => new column
        {
          name = (string)c.Attribute("name"),
          header = (string)c.Attribute("header") ?? (string)c.Attribute("name"),
          displaymemberbinding = "[" + (string)c.Attribute("name") + "]",
          on_click = sort,
        }).ToArray();
        _rows = node.Elements("row").Select(r => r.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value)).ToList();
        NotifyPropertyChanged(nameof(columns));
        NotifyPropertyChanged(nameof(rows));
      }

      /// <summary>Sorts the rows by the column, numbers by value, the other way round on each
      /// further click.</summary>
      internal void sort(column col)
      {
        if (col == null)
          return;
        Func<Dictionary<string, string>, string> text = r => r.TryGetValue(col.name, out var v) ? v : string.Empty;
        bool numeric = _rows.All(r => double.TryParse(text(r), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _));
        IEnumerable<Dictionary<string, string>> sorted = numeric
          ? (col.descending ? _rows.OrderByDescending(r => double.Parse(text(r), System.Globalization.CultureInfo.InvariantCulture)) : _rows.OrderBy(r => double.Parse(text(r), System.Globalization.CultureInfo.InvariantCulture)))
          : (col.descending ? _rows.OrderByDescending(text, StringComparer.CurrentCulture) : _rows.OrderBy(text, StringComparer.CurrentCulture));
        _rows = sorted.ToList();
        col.descending = !col.descending;
        NotifyPropertyChanged(nameof(rows));
      }
    }

    private readonly table _points = new table();
    private List<KeyValuePair<string, string>> _summary = new List<KeyValuePair<string, string>>();

    public table points => _points;
    public IEnumerable<KeyValuePair<string, string>> summary => _summary;

    public CrossValidation()
    {
      // Replies to the "cv-activate" command arrive under this key.
      _promis_map["cv-refresh"] = OnRefresh;
    }

    public override void Activate(WizardAPI.IGAWizard wizard)
    {
      base.Activate(wizard);
      _wizard?.Command(wizard_vm.make_command("cv-activate", "cv-refresh"));
    }

    private void OnRefresh(XElement root)
    {
      var summary = root.Element("summary");
      if (summary != null)
      {
        _summary = summary.Elements("item").Select(it => new KeyValuePair<string, string>((string)it.Attribute("key"), (string)it.Attribute("value") ?? it.Value)).ToList();
        NotifyPropertyChanged(nameof(summary));
      }
      var tbl = root.Element("table");
      if (tbl != null)
        _points.load(tbl);
    }
  }
}
