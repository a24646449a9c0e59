/*
 * Saves and loads export presets: an export format object, its optional map series options and
 * whether it targets a map, layout or presentation, stored as semicolon-separated text in a file
 * with the .xprt extension. SaveToFile builds the text through GetFileContents and writes it,
 * creating the folder when needed. ReadFromoFile reads the text and splits it with SplitSafe so
 * semicolons inside the JSON parts are kept. It then restores the target flag, the format object
 * from its assembly-qualified type name, and the map series options. Reading also derives Ext and
 * TypeName, which saving never sets, and both methods report outcomes through a result code and
 * message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using System.Text.Json;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Export
{
  public class ExportPreset
  {
    #region Private Fields
    private ExportFormat _expFormat;
    /// <summary>
    /// Filled only by ReadFromoFile, from the stored type name or the format's file extension; they
    /// stay empty on an instance that has never been read into.
    /// </summary>
    private string _ext = "", _typeName = "";
    private MapSeriesExportOptions _mapSeriesExportOptions;
    /// <summary>
    /// Saving checks IsMap, then IsPresentation, and writes Layout otherwise, so IsLayout itself is
    /// never consulted when writing.
    /// </summary>
    private bool _isMap = false, _isLayout = false, _isPresentation = false;
    #endregion Private Fields

    #region Properties
    public ExportFormat Format { get { return _expFormat; } set { _expFormat = value; } }
    public MapSeriesExportOptions MapSeriesOptions { get { return _mapSeriesExportOptions; } set { _mapSeriesExportOptions = value; } }
    public string Ext => _ext;
    public string TypeName => _typeName;
    public bool IsMap { get { return _isMap; } set { _isMap = value; } }
    public bool IsLayout { get { return _isLayout; } set { _isLayout = value; } }
    public bool IsPresentation { get { return _isPresentation; } set { _isPresentation = value; } }

    #endregion Properties

    #region Private Methods

    /// <summary>
    /// Returns JSON string of the contents - this will be saved to the file. The content will be separated by the
    /// file content marker symbol ';'.
    /// Map/Layout;type.name;exp.json;
    /// becomes
    /// Map/Layout;type.name,assembly.name;exp.json_content;mapseriesexportoptions.json_content
    /// </summary>
    /// <returns>string</returns>
    private string GetFileContents()
    {
      // The runtime type is used so the JSON holds the concrete format's members and the written
      // type name can recreate that exact type on read.
      Type t = _expFormat.GetType();

      bool isEmptyObj = false;
      if (string.IsNullOrEmpty(JsonSerializer.Serialize(_expFormat, t)))
        isEmptyObj = true;

      if (isEmptyObj)
        return null;

      string mopt = string.Empty;
      if (_mapSeriesExportOptions != null)
      {
        mopt = JsonSerializer.Serialize(_mapSeriesExportOptions);
      }

      // The target tag comes first; for example, a presentation preset with no map series options
      // gives "Presentation;<type name>;<format JSON>" with no trailing separator.
      string fileContents = IsMap ? "Map;" : (IsPresentation ? "Presentation;" : "Layout;");
      fileContents += t.AssemblyQualifiedName + ";" + JsonSerializer.Serialize(_expFormat, t);
      if (!string.IsNullOrEmpty(mopt))
      {
        fileContents += ";" + mopt;
      }
      return fileContents;
    }
    #endregion Private Methods

    #region Public Methods
    // Returns a result with an error code and message if the file cannot be saved.
    public SaveResult SaveToFile(string filePath)
    {
      SaveResult retVal;
      // The extension is lowercased before comparing, so ".XPRT" is accepted too; a null or empty
      // path fails before any file work.
      if (string.IsNullOrEmpty(filePath) || (Path.GetExtension(filePath).ToLower() != ".xprt"))
      {
        retVal = new SaveResult()
        {
          Code = SaveResultCode.UnableToSave,
          Message = Resources.ExportInvalidInput
        };

        return retVal;
      }

      retVal = new SaveResult() { Code = SaveResultCode.Success, Message = "" };
      var fileContents = GetFileContents();
      // A null result from GetFileContents returns InvalidExportFormat without a message.
      if (string.IsNullOrEmpty(fileContents))
      {
        retVal = new SaveResult() { Code = SaveResultCode.InvalidExportFormat };
        return retVal;
      }


      var fileFolder = System.IO.Path.GetDirectoryName(filePath);
      // A missing folder is created, along with any missing parent folders, before the file is
      // written.
      if (!Directory.Exists(fileFolder) && !Directory.CreateDirectory(fileFolder).Exists)
      {
        var errorMsg = Resources.UnableToCreatePreset + " " + fileFolder;
        retVal = new SaveResult()
        {
          Code = SaveResultCode.UnableToSave,
          Message = errorMsg
        };

        return retVal;
      }

      try
      {
        File.WriteAllText(filePath, fileContents);
        // Existence is checked after the write; any exception from writing is caught below, logged
        // as a warning and returned as UnableToSave with its message.
        if (!File.Exists(filePath))
        {
          retVal.Message = Resources.ErrorWriitingPresetFile + " " + filePath;
          retVal.Code = SaveResultCode.UnableToSave;
        }
      }
      catch (Exception e)
      {
        retVal.Message = Resources.UnableToSavePreset + " " + e.Message;
        retVal.Code = SaveResultCode.UnableToSave;
        EventLog.Write(EventLog.EventType.Warning, "ExportDockPaneVM.SavePreset: " + e.Message, false);
      }

      return retVal;
    }

    /// <summary>
    /// Splits on semicolons outside JSON strings and braces, giving at most maxParts pieces; once
    /// maxParts - 1 pieces are found, the rest of the input, semicolons included, becomes the last
    /// piece. For example, Map;T, A;{"n":"a;b"};{"x":1} with maxParts 4 gives Map, "T, A",
    /// {"n":"a;b"} and {"x":1}. Input with no such separator comes back as one piece.
    /// </summary>
    static string[] SplitSafe(string input, int maxParts)
    {
      var results = new List<string>();
      int last = 0;
      int braceDepth = 0;
      bool inString = false;

      for (int i = 0; i < input.Length && results.Count < (maxParts - 1); i++)
      {
        char c = input[i];

        if (inString && c == '\\')
        {
          // A backslash inside a string escapes the next character, so that character is skipped.
          i++;
          continue;
        }

        // Escaped characters were skipped above, so only unescaped quotes toggle the string state,
        // and braces inside strings leave the depth unchanged.
        if (c == '"')
        {
        inString = !inString;
        }

        if (!inString)
        {
          if (c == '{') braceDepth++;
          if (c == '}') braceDepth--;
      }

        if (c == ';' && braceDepth == 0 && !inString)
        {
          results.Add(input.Substring(last, i - last));
          last = i + 1;
      }
      }

      // The final piece starts after the last split and is empty when the input ends with a
      // separator.
      results.Add(input.Substring(last));
      return results.ToArray();
    }

    // Read all the contents from Preset files. 
    public ReadResult ReadFromoFile(string filePath)
    {

      ReadResult retVal = new ReadResult() { Code = ReadResultCode.Success, Message = "" };

      // The extension check is case-insensitive, matching SaveToFile.
      if (Path.GetExtension(filePath).ToLower() != ".xprt")
      {
        retVal.Code = ReadResultCode.InvalidFile;
        retVal.Message = Resources.InvalidExportPresetFile;
        return retVal;
      }

      string fmt = "", tn = "";
      string from;
      try
      {
        from = File.ReadAllText(filePath);
      }
      catch (Exception e) when (e is FileNotFoundException || e is DirectoryNotFoundException)
      {
        // A missing file or folder gets its own code; any other read error becomes UnableToRead.
        // Both carry the exception message.
        retVal.Code = ReadResultCode.FileNotFound;
        retVal.Message = e.Message;
        return retVal;
      }
      catch (Exception e)
      {
        retVal.Code = ReadResultCode.UnableToRead;
        retVal.Message = e.Message;
        return retVal;
      }

      // Four parts at most: target tag, type name, format JSON and optional map series JSON.
      var arr = SplitSafe(from, 4);
      if (arr.Length < 2)
      {
        retVal.Code = ReadResultCode.InvalidFile;
        retVal.Message = Resources.InvalidExportPresetFile;
        return retVal;
      }
      fmt = arr[0];
      // Only the matching flag is set to true; flags left from an earlier read on the same
      // instance are not cleared.
      if (fmt == "Map")
      {
        IsMap = true;
      }
      else if (fmt == "Layout")
      {
        IsLayout = true;
      }
      else if (fmt == "Presentation")
      {
        IsPresentation = true;
      }
      else
      {
        retVal.Code = ReadResultCode.InvalidExportFormat;
        return retVal;
      }

      tn = arr[1];
      // The class name is taken from before the first comma and its last dotted segment kept; for
      // example, "X.Y.PDFFormat, X.Y" gives TypeName "PDFFormat" and Ext "PDF", the text before
      // "Format".
      var part1 = tn.Split(',').First().Split('.');
      _typeName = part1.Last<string>();
      int index = _typeName.IndexOf("Format");
      _ext = _typeName.Substring(0, index);

      try
      {
        // The type is resolved from the stored assembly-qualified name and must derive from
        // ExportFormat before its JSON is deserialized.
        var t = Type.GetType(tn);
        if (t == null || !typeof(ExportFormat).IsAssignableFrom(t))
        {
          _expFormat = null;
        }
        else
        {
          // With only two parts, arr[2] throws and the catch below leaves the format null.
          _expFormat = JsonSerializer.Deserialize(arr[2], t) as ExportFormat;
          if (string.IsNullOrEmpty(_expFormat.Heading))
            _expFormat.Heading = System.IO.Path.GetFileNameWithoutExtension(filePath);

          if (IsPresentation && _expFormat is VideoFormatBase)
          {
            var exts = ArcGIS.Desktop.Internal.Mapping.Utilities.GetExportFormatExtensions(_expFormat);
            if ((exts != null) && (exts.Count > 0))
            {
              // The last reported extension replaces both values; for example, ".mp4" becomes
              // "MP4".
              _ext = exts.Last().TrimStart('.').ToUpper();
              _typeName = _ext;
            }
          }
        }
      }
      catch (Exception)
      {
        _expFormat = null;
      }

      // A missing format marks the result invalid, but reading goes on, so map series options can
      // still be loaded.
      if (_expFormat == null)
      {
        retVal.Code = ReadResultCode.InvalidExportFormat;
      }

      //set the ext for SVGFormat
      if (_expFormat is SVGFormat svgf)
      {
        if (svgf.DoCompressToSVGZ)
        _ext = "SVGZ";
      }

      if (arr.Length > 3)
      {
        try
        {
          // Unreadable map series JSON only clears the options; the result code is left as it was.
          _mapSeriesExportOptions = JsonSerializer.Deserialize<MapSeriesExportOptions>(arr[3]);
        }
        catch (Exception)
        {
          _mapSeriesExportOptions = null;
        }
      }
      return retVal;
    }

    /// <summary>
    /// Outcome of ReadFromoFile; Message is empty on success and also on some failures, such as an
    /// unknown target tag.
    /// </summary>
    public struct ReadResult
    {
      public ReadResultCode Code;
      public string Message;
    }

    public enum ReadResultCode
    {
      Success = 0,
      InvalidFile,
      InvalidExportFormat,
      UnableToRead,
      FileNotFound,
    }

    /// <summary>
    /// Outcome of SaveToFile; Message is empty on success and on InvalidExportFormat.
    /// </summary>
    public struct SaveResult
    {
      public SaveResultCode Code;
      public string Message;
    }

    public enum SaveResultCode
    {
      Success = 0,
      InvalidExportFormat,
      UnableToSave
    }

    #endregion Public Methods
  }
}
