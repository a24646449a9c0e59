/*
 * Translates chart text, line, marker and color settings between CIM objects and the strings or
 * flags a picker works with, and loads the chart theme gallery. ApplyTextFormatStyle and
 * QueryTextFormatStyle work in opposite directions over a list of text properties, packing
 * per-item values into one semicolon-separated string. CompareColorPickerChanges reduces an old
 * and a new value to flags for what differs. ApplyColorPickerChanges uses those flags either to
 * copy just those parts into the old object in place or to hand a value to the caller's setter.
 * GetThemeItemCollectionAsync builds the gallery once from predefined and user theme files and
 * caches it in a shared field.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.Ribbon;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Charts
{
  /// <summary>
  /// Internal Helper methods for Charts.
  /// </summary>
  internal static partial class ChartUtils
  {
    #region Private Methods

    /// <summary>
    /// Applies the format style given by <paramref name="formatStyleString"/> to each text property.
    /// </summary>
    internal static async Task ApplyTextFormatStyle(List<CIMChartTextProperties> textPropertiesList, FormatStyleType formatStyleType, string formatStyleString)
    {
      // The string holds one entry per text item, split on ';'. Item i takes entry i and falls
      // back to entry 0 when there are fewer entries, so "Arial;Calibri" over three items gives
      // Arial, Calibri, Arial. A string without ';' yields one entry that every item receives.
      string[] formatStringList = formatStyleString.Split(';');
      for (int i = 0; i < textPropertiesList.Count; i++)
      {
        switch (formatStyleType)
        {
          case FormatStyleType.enumStyleType_FontName:
            textPropertiesList[i].FontFamilyName = i < formatStringList.Length ? formatStringList[i] : formatStringList[0];
            break;
          case FormatStyleType.enumStyleType_FontStrikethrough:
            // Like TextColor, this case converts the whole string rather than a per-item entry, so
            // every item gets the same value.
            textPropertiesList[i].TextStrikethrough = Convert.ToBoolean(formatStyleString);
            break;
          case FormatStyleType.enumStyleType_FontStyle:
            string fontStyle = i < formatStringList.Length ? formatStringList[i] : formatStringList[0];
            // Italic is detected from the word anywhere in the entry. For example, "Bold Italic"
            // gives italic Bold, "Italic" gives italic Regular and "Light" gives upright Light,
            // matching the names QueryTextFormatStyle produces.
            textPropertiesList[i].FontItalic = fontStyle.Contains("Italic");
            // Regular, or Italic alone, is tested before Bold, and a style matching none becomes Light.
            if (fontStyle.Contains("Regular") || fontStyle.Trim() == "Italic")
              textPropertiesList[i].FontWeight = ChartFontWeight.Regular;
            else if (fontStyle.Contains("Bold"))
              textPropertiesList[i].FontWeight = ChartFontWeight.Bold;
            else
              textPropertiesList[i].FontWeight = ChartFontWeight.Light;
            break;
          case FormatStyleType.enumStyleType_TextColor:
            // Deserialization goes through QueuedTask.Run and is awaited for each item, so each
            // text property gets its own CIMColor parsed from the same XML.
            await QueuedTask.Run(() => textPropertiesList[i].FontFillColor = XmlUtil.DeserializeXMLEx<CIMColor>(formatStyleString, false));
            break;
          case FormatStyleType.enumStyleType_TextSize:
            // Parsing uses the current culture, the same culture FontSize.ToString uses in
            // QueryTextFormatStyle, so a queried size string round-trips. A non-numeric entry
            // throws FormatException.
            textPropertiesList[i].FontSize = i < formatStringList.Length ?
              double.Parse(formatStringList[i], CultureInfo.CurrentCulture) :
              double.Parse(formatStringList[0], CultureInfo.CurrentCulture);
            break;
          case FormatStyleType.enumStyleType_Visibility:
            // bool.Parse accepts only "True" or "False", ignoring case, and throws on any other
            // text.
            textPropertiesList[i].Visible = i < formatStringList.Length ? bool.Parse(formatStringList[i]) : bool.Parse(formatStringList[0]);
            break;
        }
      }
    }

    /// <summary>
    /// Queries the format style from a <paramref name="textPropertiesList"/>.
    /// </summary>
    internal static async Task<string> QueryTextFormatStyle(List<CIMChartTextProperties> textPropertiesList, FormatStyleType formatStyleType)
    {
      string queryString = string.Empty;
      // An empty list yields an empty string for every style type before First() could be reached.
      if (textPropertiesList.Count == 0)
        return queryString;
      switch (formatStyleType)
      {
        case FormatStyleType.enumStyleType_FontName:
          // Font names are always listed per item, even when all are equal, so three Arial items
          // give "Arial;Arial;Arial".
          queryString = string.Join(";", textPropertiesList.Select(p => p.FontFamilyName));
          break;
        case FormatStyleType.enumStyleType_FontStrikethrough:
          queryString = Convert.ToString(textPropertiesList.First().TextStrikethrough);
          // Mixed values collapse to "False" rather than to a per-item list, because
          // ApplyTextFormatStyle sets strikethrough from a single value for all items.
          if (!textPropertiesList.TrueForAll(p => p.TextStrikethrough == textPropertiesList.First().TextStrikethrough))
            queryString = Convert.ToString(false);
          break;
        case FormatStyleType.enumStyleType_FontStyle:
          queryString = string.Join(";", textPropertiesList.Select(p =>
          {
            // Each weight and italic pair maps to a name that ApplyTextFormatStyle parses back.
            // Any other weight becomes an empty entry, which that method reads as upright Light.
            switch (p.FontWeight)
            {
              case ChartFontWeight.Bold:
                return p.FontItalic ? "Bold Italic" : "Bold";
              case ChartFontWeight.Regular:
                return p.FontItalic ? "Italic" : "Regular";
              case ChartFontWeight.Light:
                return p.FontItalic ? "Light Italic" : "Light";
              default:
                return "";
            }
          }));
          break;
        case FormatStyleType.enumStyleType_TextColor:
          // When all items agree, the first item's color stands for the whole list.
          queryString = await QueuedTask.Run(() => {
            return XmlUtil.SerializeCartoXObject(textPropertiesList.First().FontFillColor);
          });
          // Colors are compared by their Values arrays only. If any item differs, a color built
          // from zeros is returned instead of a per-item list.
          if (!textPropertiesList.TrueForAll(p => p.FontFillColor.Values.SequenceEqual(textPropertiesList.First().FontFillColor.Values)))
          {
            queryString = await QueuedTask.Run(() => {
              return XmlUtil.SerializeCartoXObject(CIMColor.CreateRGBColor(0, 0, 0, 0));
            });
          }
          break;
        case FormatStyleType.enumStyleType_TextSize:
          // A uniform size gives one value, such as "10". Mixed sizes give every item's size, such
          // as "10;12;10", which ApplyTextFormatStyle splits back by position.
          queryString = textPropertiesList.First().FontSize.ToString();
          if (!textPropertiesList.TrueForAll(p => p.FontSize == textPropertiesList.First().FontSize))
            queryString = string.Join(";", textPropertiesList.Select(p => p.FontSize.ToString()));
          break;
        case FormatStyleType.enumStyleType_Visibility:
          queryString = textPropertiesList.First().Visible.ToString();
          if (!textPropertiesList.TrueForAll(p => p.Visible == textPropertiesList.First().Visible))
            queryString = string.Join(";", textPropertiesList.Select(p => p.Visible.ToString()));
          break;
      }
      return queryString;
    }

    /// <summary>
    /// Returns flags for the parts that differ between the old value p1 and the new value p2. The
    /// branch is chosen by p2's runtime type, and p1 is treated as the same type. The result is
    /// None when either value is null, when p2 is another type, or when nothing differs.
    /// </summary>
    public static ColorPickerElement CompareColorPickerChanges(object p1, object p2)
    {
      ColorPickerElement changes = ColorPickerElement.None;

      if (p2 is CIMColor)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMColor oldColor = p1 as CIMColor;
          CIMColor newColor = p2 as CIMColor;

          // Transparency changed
          if (oldColor.Alpha != newColor.Alpha)
          {
            changes = changes | ColorPickerElement.Transparency;
          }

          // Color changed
          if ((oldColor.Values.Count() != newColor.Values.Count()) ||
              (oldColor.ColorSpace?.ToJson() != newColor.ColorSpace?.ToJson()))
          {
            // A different number of values or a different color space counts as a color change
            // outright, and the per-value loop is skipped.
            changes |= ColorPickerElement.Color;
          }
          else
          {
            // Iterate to see if the actual r,g,b color changed
            for (int i = 0; i < oldColor.Values.Count() - 1; i++)
            {
              // The loop stops one short of the last entry, so for four values only indices 0 to 2
              // are compared. A difference in the last entry alone does not set Color.
              if (oldColor.Values[i] != newColor.Values[i])
              {
                changes |= ColorPickerElement.Color;
                break;
              }
            }
          }

          // Opaque (no transparency) and Simple Fill can be applied together.
          if (changes.HasFlag(ColorPickerElement.Transparency) && changes.HasFlag(ColorPickerElement.Color))
          {
            // When both alpha and color changed, None is returned. ApplyColorPickerChanges then
            // passes the new color to the setter whole, alpha included, instead of merging parts.
            return ColorPickerElement.None;
          }
        }
      }
      else if (p2 is CIMChartLineSymbolProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartLineSymbolProperties oldLine = p1 as CIMChartLineSymbolProperties;
          CIMChartLineSymbolProperties newLine = p2 as CIMChartLineSymbolProperties;

          // Dash Style changed.
          if (oldLine.Style != newLine.Style)
          {
            changes |= ColorPickerElement.LineDashStyle;
          }

          // Width changed.
          if (oldLine.Width != newLine.Width)
          {
            changes |= ColorPickerElement.LineWidth;
          }
        }
      }
      else if (p2 is CIMChartMarkerSymbolProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartMarkerSymbolProperties oldMarker = p1 as CIMChartMarkerSymbolProperties;
          CIMChartMarkerSymbolProperties newMarker = p2 as CIMChartMarkerSymbolProperties;

          // Style changed.
          if (oldMarker.Style != newMarker.Style)
          {
            changes |= ColorPickerElement.PointStyle;
          }

          // Size changed.
          if ((oldMarker.Width != newMarker.Width) || (oldMarker.Height != newMarker.Height))
          {
            // A difference in either width or height counts as a single PointSize change, and
            // ApplyColorPickerChanges copies both dimensions together.
            changes |= ColorPickerElement.PointSize;
          }
        }
      }
      else if (p2 is CIMChartTextProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartTextProperties oldText = p1 as CIMChartTextProperties;
          CIMChartTextProperties newText = p2 as CIMChartTextProperties;

          // Size
          if (oldText.FontSize != newText.FontSize)
          {
            changes |= ColorPickerElement.FontSize;
          }

          // Name
          if (oldText.FontFamilyName != newText.FontFamilyName)
          {
            changes |= ColorPickerElement.FontFamilyName;
          }

          // Style
          if ((oldText.FontWeight != newText.FontWeight) || (oldText.FontItalic != newText.FontItalic))
          {
            changes |= ColorPickerElement.FontStyle;
          }
        }
      }

      // Only the CIMColor branch sets Transparency; the line, marker and text branches never
      // produce it here.
      return changes;
    }

    /// <summary>
    /// For line, marker and text values, and for a CIMColor whose only flag is Transparency, the
    /// flagged parts are copied from p2 into p1 in place and setter is not called. The caller must
    /// therefore hold p1 as its live object. setter is called only when there are no flags, when p1
    /// is null, or when a color's Color flag is set.
    /// </summary>
    public static void ApplyColorPickerChanges(object p1, object p2, Action<object> setter, ColorPickerElement changes)
    {
      // When there are no distinct changes or no previous value, the new value is passed to the setter directly.
      if (changes.Equals(ColorPickerElement.None) || p1 == null)
      {
        // For example, a color whose alpha and RGB both changed gets None from
        // CompareColorPickerChanges and lands here, so p2 is stored as it is.
        setter(p2);
        return;
      }

      if (p2 is CIMColor)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMColor oldColor = p1 as CIMColor;
          CIMColor newColor = p2 as CIMColor;

          if (changes.HasFlag(ColorPickerElement.Transparency))
          {
            // The old color is changed in place. If Color is also flagged, this updated alpha then
            // carries into the clone below.
            oldColor.Alpha = newColor.Alpha;
          }

          if (changes.HasFlag(ColorPickerElement.Color))
          {
            // Keep the old alpha when only the color changed.
            newColor.Alpha = oldColor.Alpha;
            // newColor is modified before cloning, so the caller's p2 also ends up with the old
            // alpha. The setter receives the clone, not p2 itself.
            setter(CIMObject.Clone(newColor));
          }
        }
      }
      else if (p2 is CIMChartLineSymbolProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartLineSymbolProperties oldLine = p1 as CIMChartLineSymbolProperties;
          CIMChartLineSymbolProperties newLine = p2 as CIMChartLineSymbolProperties;

          if (changes.HasFlag(ColorPickerElement.Transparency))
          {
            // The alpha is copied through each line's Color, so both lines need a Color whenever
            // Transparency is flagged.
            oldLine.Color.Alpha = newLine.Color.Alpha;
          }

          if (changes.HasFlag(ColorPickerElement.LineDashStyle))
          {
            oldLine.Style = newLine.Style;
          }

          if (changes.HasFlag(ColorPickerElement.LineWidth))
          {
            oldLine.Width = newLine.Width;
          }
        }
      }
      else if (p2 is CIMChartMarkerSymbolProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartMarkerSymbolProperties oldMarker = p1 as CIMChartMarkerSymbolProperties;
          CIMChartMarkerSymbolProperties newMarker = p2 as CIMChartMarkerSymbolProperties;

          if (changes.HasFlag(ColorPickerElement.Transparency))
          {
            oldMarker.Color.Alpha = newMarker.Color.Alpha;
          }

          if (changes.HasFlag(ColorPickerElement.PointStyle))
          {
            oldMarker.Style = newMarker.Style;
          }

          if (changes.HasFlag(ColorPickerElement.PointSize))
          {
            oldMarker.Width = newMarker.Width;
            oldMarker.Height = newMarker.Height;
          }
        }
      }
      else if (p2 is CIMChartTextProperties)
      {
        if ((p1 != null) && (p2 != null))
        {
          CIMChartTextProperties oldText = p1 as CIMChartTextProperties;
          CIMChartTextProperties newText = p2 as CIMChartTextProperties;

          if (changes.HasFlag(ColorPickerElement.Transparency))
          {
            oldText.FontFillColor.Alpha = newText.FontFillColor.Alpha;
          }

          if (changes.HasFlag(ColorPickerElement.FontSize))
          {
            oldText.FontSize = newText.FontSize;
          }

          if (changes.HasFlag(ColorPickerElement.FontFamilyName))
          {
            oldText.FontFamilyName = newText.FontFamilyName;
          }

          if (changes.HasFlag(ColorPickerElement.FontStyle))
          {
            // Weight and italic move together because a single FontStyle flag covers both.
            oldText.FontWeight = newText.FontWeight;
            oldText.FontItalic = newText.FontItalic;
          }
        }
      }
    }

    #endregion Private Methods

    #region Internal Methods

    /// <summary>
    /// Gets the theme item collection asynchronously.
    /// </summary>
    /// <returns>ObservableCollection&lt;ChartThemeGalleryItem&gt;.</returns>
    internal static async Task<ObservableCollection<ChartThemeGalleryItem>> GetThemeItemCollectionAsync()
    {
      // Once _themeItemCollection is assigned, every later call returns that instance without
      // rereading any files, even after a failed or partial load.
      if (_themeItemCollection != null)
        return _themeItemCollection;

      // The field is assigned before any await. A call made while an earlier load is still running
      // therefore returns the same collection while it is being filled.
      _themeItemCollection = new ObservableCollection<ChartThemeGalleryItem>();
      try
      {
        string folderName = string.Empty;
        // The styles folder sits beside the executable's folder. For an executable in <root>\bin,
        // the path is <root>\Resources\Charts\styles.
        var parentPath = System.IO.Directory.GetParent(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName));
        folderName = Path.Combine(parentPath.FullName,
                             "Resources", "Charts", "styles");

        bool bExists = false;
        CultureInfo currentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
        if (currentUICulture != null)
        {
          // Culture subfolders are tried from most to least specific. For fr-FR, styles\fr-FR is
          // tried first, then styles\fr, and otherwise styles itself is used.
          string folderNameUICulture = Path.Combine(folderName, currentUICulture.Name);
          if (System.IO.Directory.Exists(folderNameUICulture))
          {
            folderName = folderNameUICulture;
            bExists = true;
          }
        }

        if (!bExists && currentUICulture != null)
        {
          string folderNameUICultureISO = Path.Combine(folderName, currentUICulture.TwoLetterISOLanguageName);
          if (System.IO.Directory.Exists(folderNameUICultureISO))
          {
            folderName = folderNameUICultureISO;
            bExists = true;
          }
        }

        {
          _themeItemCollection.Clear();

          FileInfo[] filesPredefinedGallery;
          string folderNamePredefined = Path.Combine(folderName, "PredefinedGallery");
          if (Directory.Exists(folderNamePredefined))
          {
            DirectoryInfo di = new DirectoryInfo(folderNamePredefined);
            // Light themes sort first, then Medium, then the rest. OrderBy is stable, so files of
            // the same rank keep the order GetFiles returned.
            filesPredefinedGallery = di.GetFiles("*.ctx").OrderBy(p => p.Name.Contains("Light") ? 1 : (p.Name.Contains("Medium") ? 2 : 3)).ToArray();
            foreach (FileInfo file in filesPredefinedGallery)
            {
              // Reading and parsing go through QueuedTask.Run one file at a time. A failure leaves
              // earlier items in the collection and ends the load in the catch.
              string xmlstring = await QueuedTask.Run(() => { return System.IO.File.ReadAllText(file.FullName); });
              ChartTheme currTheme = await QueuedTask.Run(() => { return XmlUtil.DeserializeXML<ChartTheme>(xmlstring, false); });

              currTheme.UpdateThemeVerison();

              string name;
              var resM = ChartPaneRes.ResourceManager;
              // A theme named X looks up the resource "ThemeX" for its display name and falls back
              // to the raw name when that resource is absent.
              name = resM.GetString("Theme" + currTheme.ThemeName) == null ? currTheme.ThemeName : resM.GetString("Theme" + currTheme.ThemeName);
              // Predefined items pass false as the last constructor argument; custom items below
              // pass true.
              _themeItemCollection.Add(new ChartThemeGalleryItem(name, currTheme, null, await CreateThemeIcon(currTheme), ChartPaneRes.PredefinedGallery, file.FullName, false));
            }
          }

          // User themes come from a gallery folder under the roaming application data folder,
          // keyed by the product ID. If that folder is missing, only the predefined items are
          // returned.
          folderNamePredefined = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), string.Format(@"Esri\{0}\CustomGallery", FrameworkApplication.ProductID));
          if (!Directory.Exists(folderNamePredefined))
            return _themeItemCollection;
          else
          {
            DirectoryInfo di = new DirectoryInfo(folderNamePredefined);
            // Custom themes are listed oldest first by creation time and keep their stored names
            // without any resource lookup.
            filesPredefinedGallery = di.GetFiles("*.ctx").OrderBy(p => p.CreationTime).ToArray();
            foreach (FileInfo file in filesPredefinedGallery)
            {
              string xmlstring = await QueuedTask.Run(() => { return System.IO.File.ReadAllText(file.FullName); });
              ChartTheme currTheme = await QueuedTask.Run(() => { return XmlUtil.DeserializeXML<ChartTheme>(xmlstring, false); });

              currTheme.UpdateThemeVerison();

              _themeItemCollection.Add(new ChartThemeGalleryItem(currTheme.ThemeName, currTheme, null, await CreateThemeIcon(currTheme), ChartPaneRes.CustomGallery, file.FullName, true));
            }
          }
        }

        return _themeItemCollection;
      }
      catch (Exception)
      {
        // Any exception returns the items added so far. Because the field stays assigned, later
        // calls return this same partial collection.
        return _themeItemCollection;
      }
    }
    #endregion Internal Methods
  }
}
