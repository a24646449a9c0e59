/*
 * Reads a GPS text file and builds the field mappings from its header row. The row at the 1-based
 * HeaderRow is split into columns, and the selectable fields come from the header names, or from
 * column numbers when the file has no headers. After ResetFieldMappings takes that list, the GPS,
 * frames, orientation and standard-deviation index updaters run as the import flags select. A
 * name-mismatch check then starts without being awaited, and validity and the sample record are
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
internal partial class ImportGPSInfoViewModel : ViewModelBase
{
    #region private methods

    private void ParseFieldNamesFromGPSFile(string path, bool fromAngleFormat = false)
    {
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return;
      // A missing or empty path is ignored. Any exception raised while parsing, such as a
      // HeaderRow past the end of the file, goes to OrthoUtils.ProcessException and does not
      // propagate.
      try
      {
        var lines = CreateGpsLines(path);
        if (lines.Count == 0) 
          return;
        OrientationParameters.NumLines = lines.Count();
        // HeaderRow counts from 1, so a HeaderRow of 1 reads lines[0].
        var header = lines[OrientationParameters.HeaderRow - 1];
        if (header == null || header.Length == 0)
          return;
        var splitted = SplitGPSLine(header);
        if (splitted == null)
          return;
        if (splitted.Length < 4)
        {
          // header didn't have at least Name,X,Y,Z headers
          ResetFieldMappings();
          UpdateSampleRecord(path);
          UpdateIsNameFieldMatch(true);
          return;
        }

        IEnumerable<KeyValuePair<int, string>> fieldsList = null;
        if (!OrientationParameters.HasHeaders)
        {
          // No headers, genericize the field names
          var fields = new List<KeyValuePair<int, string>> { new(-1, "") }; // none
          // A leading empty "none" entry with key -1 comes first, then one entry per column
          // labelled from 1. For example, four columns give keys -1, 0, 1, 2, 3 with labels "",
          // "1", "2", "3", "4".
          foreach (var index in Enumerable.Range(0, splitted.Length)) 
            fields.Add(new KeyValuePair<int, string>(index, (index + 1).ToString(System.Globalization.CultureInfo.InvariantCulture)));
          fieldsList = fields.AsEnumerable();

        }
        else
        {
          fieldsList = CreateFieldsList(splitted);
        }
        var normalizedPolicyConverterRegex = new Regex(@":\s+");
        // Collapses any run of whitespace after a colon into one space, so "Angle:   deg" becomes
        // "Angle: deg".
        fieldsList = fieldsList.Select(kvp => new KeyValuePair<int, string>(kvp.Key, normalizedPolicyConverterRegex.Replace(kvp.Value, ": ")));
        ResetFieldMappings(fieldsList);
        if (OrientationParameters.HasHeaders)
        {
          var fields = new List<string>(splitted);

          if (fromAngleFormat)
          {
            UpdateIOFieldIndices(fields, fromAngleFormat);
          }
          else
          {
            if (IsImportingGPSInfo)
              UpdateGPSInfoFieldIndices(fields);

            if (IsImportingFrames)
              UpdateFramesFieldIndices(fields);

            // This runs whenever orientation info is loaded or frames are being imported.
            if (OrientationParameters.LoadOrientationInfo || (!OrientationParameters.LoadOrientationInfo && 
                IsImportingFrames)) 
              UpdateIOFieldIndices(fields, fromAngleFormat);

            if (OrientationParameters.LoadStdInfo)
              UpdateStdFieldIndices(fields);
          }
        }
        else
        {
          // add no headers versions
          if (this.IsImportingGPSInfo)
            this.UpdateGPSInfoFieldIndicesNoHeaders(splitted.Length);
          if (OrientationParameters.LoadOrientationInfo)
            this.UpdateIOFieldIndicesNoHeaders(splitted.Length);
          if (OrientationParameters.LoadStdInfo)
            this.UpdateStdFieldIndicesNoHeaders(splitted.Length);
        }

        // Because this call is not awaited, EnsureIsValid and UpdateSampleRecord can run before
        // the mismatch check finishes.
        Util.NonAwaitCall(async () =>
        {
          await CheckMisMatchAsync(OrientationParameters.NameIndex);
        }, "ParseFieldNamesFromGPSFile");

        this.EnsureIsValid();
        this.UpdateSampleRecord(path);
      }
      catch (Exception ex)
      {
        OrthoUtils.ProcessException("ImportGPSInfoViewModel", nameof(ParseFieldNamesFromGPSFile), ex);
      }
    }
    #endregion
}
}
