/*
 * A symmetric 7×7 matrix editor whose rows and columns are hot/cold confidence categories numbered
 * -3 to 3. HotSpotRow holds one row's cells as strings and keeps a snapshot so a grid edit can be
 * cancelled. ssMatrixViewModel rebuilds the rows from weights keyed "column;row" and mirrors each
 * off-diagonal value. It reads the upper triangle back as a raw string or as a text file, which
 * SaveData then adds to the active map as a standalone table. CheckValueMatrix accepts only
 * numbers from 0 to 1, and BackGroundConverter picks header brushes by category label.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Geoprocessing.Controls
{
  public class HotSpotRow : ViewModelBase, IEditableObject
  {
    /// <summary>
    /// Current cell values; because HotSpotData is a struct, assigning it to _backupData copies
    /// every field.
    /// </summary>
    private HotSpotData _hotSpotData;
    private HotSpotData _backupData;
    private struct HotSpotData
    {
      internal int _id;
      internal string _low99;
      internal string _low95;
      internal string _low90;
      internal string _nosig;
      internal string _high90;
      internal string _high95;
      internal string _high99;
      internal string _header;
    }

    /// <summary>
    /// Keeps BeginEdit from overwriting the snapshot when it is called again before EndEdit or
    /// CancelEdit.
    /// </summary>
    private bool inTxn;
    void IEditableObject.BeginEdit()
    {
      if (!inTxn)
      {
        _backupData = _hotSpotData;
        inTxn = true;
      }
    }

    void IEditableObject.CancelEdit()
    {
      if (inTxn)
      {
        // Restores all cells from the snapshot in one struct copy.
        _hotSpotData = _backupData;
        inTxn = false;
      }
    }

    void IEditableObject.EndEdit()
    {
      if (inTxn)

      {
        _backupData = new HotSpotData();
        inTxn = false;
      }
    }

    /// <summary>
    /// values must hold at least seven entries ordered from 99% cold to 99% hot; fewer throw
    /// IndexOutOfRangeException.
    /// </summary>
    public HotSpotRow(string header, int id, string[] values)
    {
      _hotSpotData = new HotSpotData();
      _hotSpotData._id = id;
      _hotSpotData._header = header;
      _hotSpotData._low99 = values[0];
      _hotSpotData._low95 = values[1];
      _hotSpotData._low90 = values[2];
      _hotSpotData._nosig = values[3];
      _hotSpotData._high90 = values[4];
      _hotSpotData._high95 = values[5];
      _hotSpotData._high99 = values[6];
    }

    public int Id
    {
      get { return _hotSpotData._id; }
    }

    public string Header
    {
      get { return _hotSpotData._header; }
      set { SetProperty(ref _hotSpotData._header, value, () => Header); }
    }

    /// <summary>
    /// The Cold properties are backed by the _low fields and the Hot properties by the _high
    /// fields.
    /// </summary>
    public string Cold99
    {
      get { return _hotSpotData._low99; }
      set { SetProperty(ref _hotSpotData._low99, value, () => Cold99); }
    }

    public string Cold95
    {
      get { return _hotSpotData._low95; }
      set { SetProperty(ref _hotSpotData._low95, value, () => Cold95); }
    }

    public string Cold90
    {
      get { return _hotSpotData._low90; }
      set { SetProperty(ref _hotSpotData._low90, value, () => Cold90); }
    }

    public string NoSig
    {
      get { return _hotSpotData._nosig; }
      set { SetProperty(ref _hotSpotData._nosig, value, () => NoSig); }
    }

    public string Hot90
    {
      get { return _hotSpotData._high90; }
      set { SetProperty(ref _hotSpotData._high90, value, () => Hot90); }
    }

    public string Hot95
    {
      get { return _hotSpotData._high95; }
      set { SetProperty(ref _hotSpotData._high95, value, () => Hot95); }
    }

    public string Hot99
    {
      get { return _hotSpotData._high99; }
      set { SetProperty(ref _hotSpotData._high99, value, () => Hot99); }
    }
  } // class HotSpotRow

  internal class ssMatrixViewModel : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    //declare the BackgroundColorHeadersHotSpot dictionary object and define items
    public static Dictionary<string, SolidColorBrush> BackgroundColorHeadersHotSpot = new Dictionary<string, SolidColorBrush>
        {
            { Properties.Resources.ssCold99, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4575B5")) },
            { Properties.Resources.ssCold95, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#849EBA")) },
            { Properties.Resources.ssCold90, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#C0CCBE")) },
            { Properties.Resources.ssNoSig, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F7F7F2")) },
            { Properties.Resources.ssHot90, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FAB984")) },
            { Properties.Resources.ssHot95, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ED7551")) },
            { Properties.Resources.ssHot99, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#D62F27")) },
        };
    //declare the ForegroundColorHeadersHotSpot dictionary object and define items
    public static Dictionary<string, SolidColorBrush> ForegroundColorHeadersHotSpot = new Dictionary<string, SolidColorBrush>
        {
            { Properties.Resources.ssCold99, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF")) },
            { Properties.Resources.ssCold95, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) },
            { Properties.Resources.ssCold90, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) },
            { Properties.Resources.ssNoSig, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) },
            { Properties.Resources.ssHot90, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) },
            { Properties.Resources.ssHot95, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) },
            { Properties.Resources.ssHot99, new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF")) },
        };

    /// <summary>
    /// Property names in category order, so index = category id + 3 (id -3 → "Cold99", id 3 →
    /// "Hot99"); used by reflection to reach a cell by column index.
    /// </summary>
    public static List<string> ColumnsIds = new List<string>()
    {
      "Cold99",
      "Cold95",
      "Cold90",
      "NoSig",
      "Hot90",
      "Hot95",
      "Hot99",
    };

    public ICommand OnSave
    {
      get
      {
        return new ArcGIS.Desktop.Framework.RelayCommand(() => { SaveData(); }, true);
      }
    }

    private bool _hasChangedMatrix = false;
    public bool HasChangedMatrix
    {
      get { return _hasChangedMatrix; }
      set { SetProperty(ref _hasChangedMatrix, value, () => HasChangedMatrix); }
    }

    private bool _isHotSpotData = false;
    public bool IsHotSpotData
    {
      get { return _isHotSpotData; }
      set { SetProperty(ref _isHotSpotData, value, () => IsHotSpotData); }
    }

    /// <summary>
    /// Returns the category id for a header label, e.g. the ssHot95 label gives "2"; gives "" for
    /// unknown labels or when the columns did not match hot spot categories.
    /// </summary>
    public string GetId(string header)
    {
      if (!IsHotSpotData)
        return "";

      if (_hot_label.ContainsKey(header))
        return _hot_label[header];

      return "";
    }

    /// <summary>
    /// Maps each category label to its id; SetValuesInMatrix also takes the row order from the
    /// enumeration of these keys.
    /// </summary>
    private readonly Dictionary<string, string> _hot_label
    = new Dictionary<string, string>
    {
        {Properties.Resources.ssCold99, "-3"},
        {Properties.Resources.ssCold95, "-2"},
        {Properties.Resources.ssCold90, "-1"},
        {Properties.Resources.ssNoSig, "0"},
        {Properties.Resources.ssHot90, "1"},
        {Properties.Resources.ssHot95, "2"},
        {Properties.Resources.ssHot99, "3"}
    };

    private object _lock = new object();
    private ObservableCollection<HotSpotRow> _hotSpotRows = new ObservableCollection<HotSpotRow>();
    public ObservableCollection<HotSpotRow> HotSpotRows
    {
      get => _hotSpotRows;
      set
      {
        SetProperty(ref _hotSpotRows, value, () => HotSpotRows);
      }
    }

    private List<string> _columnIds = new List<string>();
    public List<string> ColumnIds
    {
      get => _columnIds;
      set
      {
        SetProperty(ref _columnIds, value, () => ColumnIds);
      }
    }
    public ssMatrixViewModel()
    {
      // Lets HotSpotRows be changed from non-UI threads while WPF reads it, provided writers hold
      // _lock.
      BindingOperations.EnableCollectionSynchronization(_hotSpotRows, _lock);
    }

    /// <summary>
    /// Removes every character except letters, digits and spaces, and also an "s" right after a
    /// quote; e.g. "Joe's #1" becomes "Joe 1".
    /// </summary>
    public static string CleanStringFromSpecialCharacters(string input)
    {
      Regex rgx = new Regex("(?:[^a-z0-9 ]|(?<=['\"])s)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
      return rgx.Replace(input, string.Empty);
    }

    /// <summary>
    /// Sorts the caller's list in place as strings, then returns that same list if any entry is not
    /// an integer. Otherwise it returns a new list sorted by integer value and reformatted, e.g.
    /// ["10","-1","02"] gives ["-1","2","10"].
    /// </summary>
    private static List<string> SortNumericalInputs(List<string> values, bool ascendent = true)
    {
      List<int> intValues = new List<int>();
      values.Sort();

      foreach (string v in values)
      {
        int returnParse;
        if (int.TryParse(v, out returnParse))
        {
          intValues.Add(returnParse);
        }
        else
        {
          return values;
        }
      }

      if (ascendent)
      {
        intValues.Sort();
      }
      else
      {
        intValues.Sort(
            delegate (int x, int y)
            {
              return y.CompareTo(x);
            });
      }

      List<string> returnList = new List<string>();

      foreach (int v in intValues)
      {
        returnList.Add(v.ToString());
      }
      return returnList;
    }

    /// <summary>
    /// True only if all seven ids "-3" to "3" are present and the count is exactly seven, so extra
    /// or duplicate entries fail, e.g. adding "4" gives false.
    /// </summary>
    private static bool IsHotData(List<string> cols)
    {
      List<int> idHotValues = new List<int>
            {
                -3,
                -2,
                -1,
                0,
                1,
                2,
                3
            };

      foreach (int idHot in idHotValues)
      {
        if (!cols.Contains(idHot.ToString()))
        {
          return false;
        }
      }
      if (cols.Count != 7) return false;

      return true;
    }

    /// <summary>
    /// Only records whether the columns are hot spot categories and returns that result.
    /// </summary>
    public bool CreateColumns(List<string> cols)
    {
      this.IsHotSpotData = IsHotData(cols);

      return IsHotSpotData;
    }

    public void SetValuesInMatrix(List<string> rows, Dictionary<string, double> data)
    {
      //reorder the rows
      rows = SortNumericalInputs(rows);

      List<string> emptyRow = new List<string>
            {
                "0", "0", "0", "0", "0", "0", "0"
            };

      // Rebuilds seven zero-filled rows before filling, so cells missing from data stay "0".
      HotSpotRows.Clear();

      List<string> headers = new List<string>(this._hot_label.Keys);
      int id = 0;
      foreach (string header in headers)
      {
        if (header != "Header")
        {
          HotSpotRow row = new HotSpotRow(header, id, emptyRow.ToArray());
          HotSpotRows.Add(row);
          id++;
        }
      }

      // fill matrix with the information
      foreach (string i in rows)
      {
        int idRow;
        if (int.TryParse(i, out idRow))
        {
          foreach (string j in rows)
          {
            int idCol;
            if (int.TryParse(j, out idCol))
            {
              // Keys are "column;row". Ids map to indices by +3, e.g. i="-1", j="2" gives key
              // "2;-1", row 2, column 5. Ids outside -3..3 index past the seven rows and throw.
              string key = j + ";" + i;
              int idRowMatrix = int.Parse(i) + 3;
              int idColMatrix = int.Parse(j) + 3;
              if (data.ContainsKey(key))
              {
                // Off-diagonal values are also written to the mirrored cell, which keeps the
                // matrix symmetric; the later pair (i,j) overwrites the earlier one if both keys
                // exist.
                if (idRowMatrix != idColMatrix)
                {
                  //for rows
                  typeof(HotSpotRow).GetProperty(ColumnsIds[idColMatrix]).SetValue(HotSpotRows[idRowMatrix], data[key].ToString(), null);

                  //for cols
                  typeof(HotSpotRow).GetProperty(ColumnsIds[idRowMatrix]).SetValue(HotSpotRows[idColMatrix], data[key].ToString(), null);
                }
                else
                {
                  //for rows
                  typeof(HotSpotRow).GetProperty(ColumnsIds[idColMatrix]).SetValue(HotSpotRows[idRowMatrix], data[key].ToString(), null);
                }
              }
            }
          }
        }
      }
    }

    public static double FormatValue(double value)
    {
      string text = string.Format("{0:0.#####}", value);
      // Values below 0.0001, including zero and negatives, are returned unrounded; others are
      // rounded to at most five decimals through a format-and-parse round trip, e.g. 0.1234567
      // gives 0.12346.
      if (value < 0.0001)
      {
        return value;
      }

      double near;

      double.TryParse(text, out near);

      return near;
    }

    /// <summary>
    /// Walks only the upper triangle including the diagonal, since SetValuesInMatrix mirrors
    /// values. Indices are turned back into ids by -3, and only weights in (0, 1] are emitted. For
    /// example, row 0, column 6 holding "0.5" gives "'-3' '3' 0.5".
    /// </summary>
    private List<string> GetInfoFromMatrix(string format = "'{0}' '{1}' {2}")
    {
      List<string> result = new List<string>();

      for (int i = 0; i < HotSpotRows.Count; i++)
      {
        for (int j = i; j < HotSpotRows.Count; j++)
        {
          double near;
          string cell = (string)typeof(HotSpotRow).GetProperty(ColumnsIds[j]).GetValue(this.HotSpotRows[i], null);
          string sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
          // Both ',' and '.' are replaced by the current culture's decimal separator so cells
          // typed in either style parse.
          cell = cell?.Replace(",", sep).Replace(".", sep);
          if (double.TryParse(cell, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out near))
          {
            if (near > 0 && near <= 1)
            {
              int idRow = i - 3;
              int idCol = j - 3;
              result.Add(string.Format(format, idRow.ToString(), idCol.ToString(), near));
            }
          }
        }
      }

      return result;
    }

    public string GetRawData()
    {
      List<string> result = GetInfoFromMatrix();

      // Produces the quoted triples joined by ';' on a single line.
      return string.Join(";", result);
    }

    private void CreateOutputFile(string outputFile)
    {
      // Writes unquoted triples under a header line; File.WriteAllLines overwrites any existing
      // file.
      List<string> result = GetInfoFromMatrix("{0} {1} {2}");
      result.Insert(0, "CATEGORY1 CATEGORY2 WEIGHT");
      System.IO.File.WriteAllLines(outputFile, result);
    }

    private static string _prev_input_location = string.Empty;
    private static string _prev_output_location = string.Empty;
    /// <summary>
    /// Separate static folders from the browse control's; unlike that version, this one does not
    /// set SaveLocation on the dialog.
    /// </summary>
    protected static void SaveLocation(BrowseEnvironment browseEnv)
    {
      Item selectedParent = browseEnv.SelectedParent;
      if (selectedParent != null)
      {
        string path = selectedParent.Path;
        if (browseEnv.IsSaveMode)
        {
          _prev_output_location = path ?? _prev_output_location;
        }
        else
        {
          _prev_input_location = path ?? _prev_input_location;
        }
      }
    } // SaveLocation

    protected static void RestoreLocation(BrowseEnvironment vm)
    {
      string location = vm.IsSaveMode ? _prev_output_location : _prev_input_location;
      if (location == string.Empty)
      {
        if (_prev_input_location != string.Empty)
        {
          location = _prev_input_location;
        }
        else if (_prev_output_location != string.Empty)
        {
          location = _prev_output_location;
        }
        else if (Project.Current != null)
        {
          location = Project.Current.HomeFolderPath;
        }
        if (location == string.Empty)
          return;
      }

      // Set only when a location was found, together with the initial location.
      vm.AlwaysUseInitialLocation = true;
      vm.InitialLocation = location;
    } // RestoreLocation

    /// <summary>
    /// Runs from the OnSave command; the dialog is restricted to .txt files and opens in save mode.
    /// </summary>
    private async void SaveData()
    {
      // create the browser dialog
      BrowseProjectFilter fileFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      fileFilter.Name = "*.txt";
      fileFilter.BrowsingFilesMode = true;
      fileFilter.BlockAllFileIdentification = false;
      fileFilter.FileExtension = "*.txt";
      var filters = new List<BrowseProjectFilter>() { fileFilter };

      var browser = FiltersUtil.createBrowserDialog(filters);
      browser.IsSaveMode = true;
      browser.Title = Properties.Resources.ssExport;

      RestoreLocation(browser);

      bool? ok = BrowseDialog.ShowDialog(browser);
      // if cancel
      if (!ok.HasValue || !ok.Value)
        return;

      SaveLocation(browser);

      // The output path is the chosen parent folder joined with the typed file name; a null parent
      // ends the save silently.
      Item item = browser.SelectedParent;

      if (item == null)
        return;

      // save on disk the file
      try
      {
        // The file is written before the table is created, so a write failure skips table creation
        // and shows its message through the catch below.
        this.CreateOutputFile(System.IO.Path.Combine(item.Path, browser.SelectedText));
        string fileName = System.IO.Path.Combine(item.Path, browser.SelectedText);
        //To be able to import the file into a table in catalog pane.
        await QueuedTask.Run(() =>
        {
          MapView viewMap = MapView.Active;
          StandaloneTableCreationParams para = new StandaloneTableCreationParams(new Uri(fileName));
          var sTbl = StandaloneTableFactory.Instance.CreateStandaloneTable(para, viewMap.Map);
        });
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
      }
    }
  } // class ssMatrixViewModel

  /// <summary>
  /// Cells are valid only if they parse as numbers from 0 to 1 inclusive. A cell of 0 passes but is
  /// left out of the export, which keeps only values above 0.
  /// </summary>
  internal class CheckValueMatrix : ValidationRule
  {
    public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
    {
      try
      {
        if (value == null)
        {
          return new ValidationResult(false, "It is not numeric");
        }
        // A non-string value throws InvalidCastException here, which the catch turns into the same
        // invalid result.
        string val = (string)value;

        // The separator the culture does not use is swapped for the one it does, e.g. "0,5"
        // becomes "0.5" under a '.' culture.
        if (cultureInfo.NumberFormat.NumberDecimalSeparator == ".")
        {
          val = val.Replace(',', '.');
        }

        if (cultureInfo.NumberFormat.NumberDecimalSeparator == ",")
        {
          val = val.Replace('.', ',');
        }

        double res;
        if (Double.TryParse(val, System.Globalization.NumberStyles.Float, cultureInfo, out res))
        {
          if (res < 0 || res > 1)
          {
            return new ValidationResult(false, "It is not numeric");
          }
          else
          {
            return ValidationResult.ValidResult;
          }
        }
        else
        {
          return new ValidationResult(false, "It is not numeric");
        }
      }
      catch
      {
        return new ValidationResult(false, "It is not numeric");
      }
    }
  }

  /// <summary>
  /// The converter parameter chooses the Background or Foreground brush table by header label; a
  /// null input, an unknown label or any other parameter gives the Esri_Gray120 resource, which
  /// TryFindResource returns as null if it is missing.
  /// </summary>
  internal class BackGroundConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter,
                          System.Globalization.CultureInfo culture)
    {
      string header = value as string;
      string background = parameter as string;

      if (header == null || background == null)
      {
        return Application.Current.TryFindResource("Esri_Gray120");
      }

      if (background == "Background" && ssMatrixViewModel.BackgroundColorHeadersHotSpot.ContainsKey(header))
      {
        return ssMatrixViewModel.BackgroundColorHeadersHotSpot[header];
      }

      if (background == "Foreground" && ssMatrixViewModel.ForegroundColorHeadersHotSpot.ContainsKey(header))
      {
        return ssMatrixViewModel.ForegroundColorHeadersHotSpot[header];
      }

      return Application.Current.TryFindResource("Esri_Gray120");
    }

    public object ConvertBack(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
    {
      // One-way only: converting back always throws.
      throw new NotSupportedException();
    }
  }
} // namespace Geoprocessing.Controls
