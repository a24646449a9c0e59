/*
 * Turns loosely typed assistant requests into layout values and calls. It converts request values
 * to doubles and page units, builds the envelope that positions a new element, creates predefined
 * shape graphics, summarizes a subject through a prompt, and parses "key: value" strings whose
 * result FindValue searches by tag. CreateShape starts from a default rectangle one unit in from
 * the left and top page edges. It sizes that rectangle with GetDefaultSize when an element type is
 * given and lets an explicit extent override it. The last three methods reach LayoutUtil's
 * FindProperty, InitialValue<T> and SetValue<T> by reflection, and GetSubjectSummary must run on
 * the CIM thread.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  internal static class AIUtil
  {
    /// <summary>
    /// Keys are matched case-sensitively, and each pair scales the page size: a MapFrame on an 11 x
    /// 8.5 page gets 7.81 x 6.205. LineElement has zero height, so its envelope is flat.
    /// </summary>
    static private readonly Dictionary<string, (double, double)> DefaultSizes = new Dictionary<string, (double, double)>
    {
        // (width fraction, height fraction)
        { "TextElement", (0.47, 0.05) },
        { "ParagraphTextElement", (0.59, 0.36) },
        { "MapFrame", (0.71, 0.73) },
        { "Legend", (0.24, 0.36) },
        { "ScaleLine", (0.29, 0.05) },
        { "SingleFillScaleBar", (0.29, 0.05) },
        { "DoubleFillScaleBar", (0.29, 0.05) },
        { "DualScaleBar", (0.29, 0.05) },
        { "NorthArrow", (0.09, 0.09) },
        { "TableFrame", (0.35, 0.23) },
        { "ChartFrame", (0.47, 0.27) },
        { "PictureElement", (0.24, 0.18) },
        { "PointElement", (0.02, 0.02) },
        { "LineElement", (0.35, 0d) },
        { "PolygonElement", (0.29, 0.23) }

    };

    internal static IElementFactory GetElementFactory()
    {
      return ElementFactory.Instance;
    }

    /// <summary>
    /// Boxed numbers are unboxed directly, strings are parsed with the invariant culture and other
    /// values go through Convert. Any failure returns defaultValue (NaN unless given). Because
    /// NumberStyles.Any allows group separators, "1,5" parses as 15.
    /// </summary>
    internal static double ParseDouble(object value, double defaultValue = double.NaN)
    {
      if (value == null) return defaultValue;
      if (value is double d1) return d1;
      if (value is float f1) return f1;
      if (value is int i1) return i1;
      if (value is long l1) return l1;
      if (value is decimal m1) return (double)m1;
      if (value is string s1 && double.TryParse(s1, NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
        return d;
      try
      {
        return Convert.ToDouble(value, CultureInfo.InvariantCulture);
      }
      catch
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Input is trimmed and lower-cased first, and null, blank or unrecognised text all yield
    /// inches, so a misspelt unit is not reported.
    /// </summary>
    public static LinearUnit ParsePageUnits(string units)
    {
      if (string.IsNullOrWhiteSpace(units)) return LinearUnit.Inches; // default
      switch (units.Trim().ToLowerInvariant())
      {
        case "in":
        case "inch":
        case "inches":
          return LinearUnit.Inches;
        case "mm":
        case "millimeter":
        case "millimeters":
          return LinearUnit.Millimeters;
        case "cm":
        case "centimeter":
        case "centimeters":
          return LinearUnit.Centimeters;
        case "pt":
        case "point":
        case "points":
          return LinearUnit.Points;
        default:
          return LinearUnit.Inches;
      }
    }

    internal static Geometry CreateShape(Layout layout, Dictionary<string, object> requestedProps, string elementType = null)
    {
      // The request's Extent is used only when it arrived as a JObject; any other value type
      // leaves the default placement in effect.
      System.Collections.Generic.Dictionary<string, object> extent = null;

      //We always define a position...for items below... but maybe in the future somone might ask for something else
      //in which case we need to deal with it.
      if (requestedProps.TryGetValue("Extent", out var extentRaw) && extentRaw is Newtonsoft.Json.Linq.JObject jo)
        extent = jo.ToObject<Dictionary<string, object>>();


      // Default is a quarter-page box whose top-left sits one unit in from the left and top edges.
      // On an 11 x 8.5 page that gives left 1, right 3.75, top 7.5, bottom 5.375.
      double left = 1;
      double right = left + layout.Page.Width / 4;
      double top = layout.Page.Height - 1;
      double bottom = top - layout.Page.Height / 4;

      // Use element-specific defaults if provided
      Coordinate2D lowerLeftCorner, upperRightCorner;
      if (!string.IsNullOrEmpty(elementType))
      {
        // Keeps the same top-left corner and replaces the size. For "Legend" on 11 x 8.5 the size
        // is 2.64 x 3.06, so right = 3.64 and bottom = 4.44.
        var (width, height) = GetDefaultSize(layout, elementType);
        right = left + width;
        bottom = top - height;
      }

      if(extent != null && extent.Any())
      {
        left = extent.TryGetValue("Left", out var l) ? Convert.ToDouble(l) : 0;
        bottom = extent.TryGetValue("Bottom", out var b) ? Convert.ToDouble(b) : 0;
        right = extent.TryGetValue("Right", out var r) ? Convert.ToDouble(r) : 0;
        top = extent.TryGetValue("Top", out var t) ? Convert.ToDouble(t) : 0;

      }

      lowerLeftCorner = new Coordinate2D(left, bottom);
      upperRightCorner = new Coordinate2D(right, top);

      return EnvelopeBuilderEx.CreateEnvelope(lowerLeftCorner, upperRightCorner);
    }

    /// <summary>
    /// Type names absent from DefaultSizes get a quarter of the page in each direction, the same
    /// size CreateShape uses when no type is given.
    /// </summary>
    internal static (double width, double height) GetDefaultSize(Layout layout, string elementType)
    {
      if (DefaultSizes.TryGetValue(elementType, out var size))
      {
        return (size.Item1 * layout.Page.Width, size.Item2 * layout.Page.Height);
      }

      // Default fallback size if element type not found
      return (0.25 * layout.Page.Width, 0.25 * layout.Page.Height);
    }

    internal static ArcGIS.Core.CIM.CIMPolygonGraphic CreatePredefinedShapeGraphic(
    ArcGIS.Desktop.Layouts.PredefinedShape shapeType,
    ArcGIS.Desktop.Internal.Core.AIRectangle extent, double defaultWidth = 0.0, double defaultHeight = 0.0)
    {
      // With no extent, the fallback is built from 1, 1, 1 + defaultWidth and 1 + defaultHeight,
      // so leaving both defaults at 0 gives a degenerate rectangle.
      if (extent == null)
        extent = new ArcGIS.Desktop.Internal.Core.AIRectangle(1, 1, 1 + defaultWidth, 1 + defaultHeight);

      var center = MapPointBuilderEx.CreateMapPoint(extent.Center.X, extent.Center.Y);
      // The shape is centred on the extent's centre and takes its width and height.
      var polygon = ArcGIS.Desktop.Layouts.GraphicFactory.Instance.CreatePredefinedShapeGraphic(shapeType, center, extent.Width, extent.Height);
      return polygon;
    }

    public static async Task<string> GetSubjectSummary(string subject)
    {
      // Checked before the blank test, so even a blank subject on the wrong thread fails here.
      LayoutUtil.EnsureCIMThread();

      if (string.IsNullOrWhiteSpace(subject)) return subject;
      try
      {

        // Asks the Mini model to summarize the request using the embedded SubjectSummary prompt,
        // with the subject passed as user_ask.
        var response = await ArcGIS.Desktop.Internal.Core.Assistant.AIAssistant.Instance.InvokeFunctionFromYamlAsync(
          "ArcGIS.Desktop.Layouts.AIAssistant.Prompts.SubjectSummary.yaml",
          System.Reflection.Assembly.GetExecutingAssembly(),
          new AIArguments { { "user_ask", subject } },
          modelName: ModelName.Mini
        );
        // The model output passes through the tag validator before being returned. Any exception
        // returns the original subject instead, so callers cannot tell a failed call from an
        // unchanged one.
        return ArcGISTagValidator.Validate(response);
      }
      catch
      {
      }
      return subject;
    }

    /// <summary>
    /// Splits each entry at its first colon, so values may contain colons: "Title: A:B" gives key
    /// "Title" and value "A:B". Keys compare case-insensitively and a later duplicate overwrites an
    /// earlier one.
    /// </summary>
    internal static Dictionary<string, string> PropertyAskToDictionary(string[] propertyAsk)
    {
      var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      if (propertyAsk == null) return result;

      foreach (var item in propertyAsk)
      {
        if (string.IsNullOrWhiteSpace(item)) continue;
        var idx = item.IndexOf(':');
        if (idx < 0) continue; // ignore malformed
        var key = item.Substring(0, idx).Trim();
        var value = item.Substring(idx + 1).Trim();
        if (!string.IsNullOrEmpty(key))
          result[key] = value;
      }
      return result;
    }

    /// <summary>
    /// The outer loop runs over keys, so dictionary order, not tag order, decides which match wins.
    /// Matching is a case-insensitive substring test, so tag "title" also matches key "Subtitle".
    /// Empty values are skipped.
    /// </summary>
    internal static string FindValue(Dictionary<string, string> props, string[] tags)
    {
      if (props == null || !props.Any() || props.Count == 0)
        return null;

      foreach (var key in props.Keys)
      {
        // Check if key contains any of the tags and get corresponding value
        foreach (var tag in tags)
          if (key.Contains(tag, StringComparison.OrdinalIgnoreCase) && props.TryGetValue(key, out var value) && (!string.IsNullOrEmpty(value)))
          {
            return value;
          }
      }

      return null;
    }

    /// <summary>
    /// Returns null when LayoutUtil has no FindProperty method or its result is not a PropertyInfo.
    /// </summary>
    internal static PropertyInfo FindProperty(object obj, string propertyPath)
    {
      // If LayoutUtil exposes FindProperty, call it
      var methodInfo = typeof(ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutUtil).GetMethod("FindProperty", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
      if (methodInfo == null) return null;

      var result = methodInfo.Invoke(null, new object[] { obj, propertyPath }) as PropertyInfo;
      return result;
    }

    internal static object GetInitialValue(object o, string propKey, Type propertyType)
    {
      try
      {
        // call <T> variant using reflection to get initial value with generic type
        var ivMi =
            typeof(ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutUtil)
            .GetMethod("InitialValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .MakeGenericMethod(propertyType);

        // Provide default value typed objects
        object defaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
        // InitialValue<T> receives the object wrapped in a one-item array, the key and default(T).
        var initial = ivMi.Invoke(null, new object[] { new object[] { o }, propKey, defaultValue });
        return initial;
      }
      catch (Exception)
      {
        // A null type makes MakeGenericMethod throw and skips this fallback, so the result is
        // null. Otherwise a new instance of the type is tried, which is the zero value for value
        // types.
        if (propertyType != null)
        {
          try
          {
            return Activator.CreateInstance(propertyType);

          }
          catch { }
        }

      }

      return null;
    }

    /// <summary>
    /// Unlike GetInitialValue, nothing is caught, so a missing SetValue method or a failure inside
    /// the invoked call propagates to the caller.
    /// </summary>
    internal static void SetProperty(object o, string propKey, Type propertyType, object value)
    {
      var setMi = typeof(ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutUtil)
      .GetMethod("SetValue", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
      .MakeGenericMethod(propertyType);

      setMi.Invoke(null, new object[] { o, propKey, value });
    }

  }

}
