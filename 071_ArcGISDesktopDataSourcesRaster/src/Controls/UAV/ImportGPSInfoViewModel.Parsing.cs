using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
  internal partial class ImportGPSInfoViewModel
  {
    /// <summary>The GPS file's lines, blank ones included, so HeaderRow and ImportRow count them (1-based).</summary>
    private static List<string> CreateGpsLines(string path)
    {
      return File.ReadAllLines(path).ToList();
    }

    /// <summary>
    /// A line's fields: the delimiter is the set of characters any of which separates fields (",", ";",
    /// " ", "\t", " \t"); with consecutive delimiters a run of them counts as one. Fields are trimmed
    /// and lose their surrounding quotes.
    /// </summary>
    private static string[] SplitLine(string line, object delimiter, object consecutiveDelimiters)
    {
      if (line == null)
        return null;
      string separators = delimiter as string;
      if (string.IsNullOrEmpty(separators))
        separators = ",";
      bool merge = consecutiveDelimiters is bool b && b;
      var options = merge ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
      return line.Split(separators.ToCharArray(), options).Select(f => f.Trim().Trim('"')).ToArray();
    }

    /// <summary>The columns to pick from: "none" (-1) first, then each header by its index.</summary>
    private static IEnumerable<KeyValuePair<int, string>> CreateFieldsList(string[] headers)
    {
      var fields = new List<KeyValuePair<int, string>> { new(-1, "") };
      for (int i = 0; i < headers.Length; i++)
        fields.Add(new KeyValuePair<int, string>(i, headers[i]));
      return fields;
    }

    /// <summary>
    /// Hands every mapping the file's columns; a mapping whose column the file no longer has (or all of
    /// them, without columns) goes back to none.
    /// </summary>
    private void ResetFieldMappings(IEnumerable<KeyValuePair<int, string>> fieldsList = null)
    {
      var mappings = OrientationParameters.FieldMappings as ObservableCollection<object>;
      if (mappings == null)
        return;
      var fields = fieldsList?.ToList();
      int columns = fields == null ? 0 : fields.Count(f => f.Key >= 0);
      foreach (dynamic mapping in mappings)
      {
        mapping.Fields = fields;
        if (mapping.FieldIndex >= columns)
          mapping.FieldIndex = -1;
      }
    }

    /// <summary>
    /// Points the named mapping at the header that names it: its name or label, a header that starts
    /// with its name ("Latitude" for Lat) or that its name starts with ("Image" for ImageID); a
    /// perspective centre also takes a bare "X", "Y" or "Z".
    /// After an angle format change the angles are matched by their new labels and lose a column no
    /// header names.
    /// </summary>
    private void UpdateFieldIndexInMapping(List<string> fieldsList, string field, bool fromAngleFormat)
    {
      dynamic mapping = GetItemFromCollection(OrientationParameters.FieldMappings, field);
      if (mapping == null || fieldsList == null)
        return;
      string name = Normalize(field);
      string label = Normalize(mapping.DisplayName as string);
      string bare = name.StartsWith("perspective", StringComparison.Ordinal) ? name.Substring("perspective".Length) : null;
      int index = fieldsList.FindIndex(header =>
      {
        string h = Normalize(header);
        if (h.Length == 0)
          return false;
        if (fromAngleFormat)
          return h == label;
        return h == name || h == label || h.StartsWith(name, StringComparison.Ordinal) || (h.Length >= 3 && name.StartsWith(h, StringComparison.Ordinal)) || h == bare;
      });
      if (index >= 0)
        mapping.FieldIndex = index;
      else if (fromAngleFormat)
        mapping.FieldIndex = -1;
    }

    private static string Normalize(string text) =>
      new string((text ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();

    private void UpdateGPSInfoFieldIndices(List<string> fieldsList) =>
      _gpsFields.ForEach(field => UpdateFieldIndexInMapping(fieldsList, field, false));

    private void UpdateFramesFieldIndices(List<string> fieldsList) =>
      _framesFields.ForEach(field => UpdateFieldIndexInMapping(fieldsList, field, false));

    /// <summary>
    /// Fills the sample record from the first imported line (ImportRow, 1-based): each field shows the
    /// value of its mapped column, empty while none is mapped; the GPS point's Lat and Lon are kept for
    /// the transformations' extent.
    /// </summary>
    private void UpdateSampleRecord(string path)
    {
      var samples = OrientationParameters.SampleRecord as ObservableCollection<object>;
      if (samples == null)
        return;
      string[] values = null;
      if (!string.IsNullOrEmpty(path) && File.Exists(path))
      {
        var lines = CreateGpsLines(path);
        int row = Convert.ToInt32(OrientationParameters.ImportRow ?? 1);
        if (row >= 1 && row <= lines.Count)
          values = SplitGPSLine(lines[row - 1]);
      }
      foreach (dynamic sample in samples)
      {
        var mapping = GetItemFromCollection(OrientationParameters.FieldMappings, sample.Name as string);
        int index = mapping == null ? -1 : (int)mapping.FieldIndex;
        UpdateValueInCollection(samples, sample.Name as string, values != null && index >= 0 && index < values.Length ? values[index] : string.Empty);
      }
      OrientationParameters.Lat = ParseSampleValue(samples, "Lat");
      OrientationParameters.Lon = ParseSampleValue(samples, "Lon");
    }

    private static double? ParseSampleValue(ObservableCollection<object> samples, string name)
    {
      var sample = GetItemFromCollection(samples, name);
      string text = sample == null ? null : sample.Value as string;
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : null;
    }
  }
}
