/*
 * Supplies, for each image-metadata field such as latitude, altitude, yaw or an RTK value, an
 * ordered list of XMP tag names, plus a lowercased copy of that list. On first read, each public
 * list getter fills its protected static backing list with built-in defaults if nothing has been
 * assigned, so a list placed in the backing property beforehand replaces the defaults. Each
 * LowercaseKeys getter then copies its public list once, lowercases every entry in order and
 * caches the result. That cache is never rebuilt, so the backing lists must be set before the
 * first lowercase read.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
  /// <summary>
  /// All members are static, so an instance holds no state of its own, and the JsonProperty names
  /// on the protected backing lists match keys in the embedded JSON text.
  /// </summary>
  internal class XMPImageTagConfiguration
  {
    /// <summary>
    /// Embedded JSON keyed by field category, with each key holding an ordered array of tag names;
    /// prefixed names such as "drone-dji:RtkFlag" sit beside bare names such as "GPSLatitude".
    /// </summary>
    private static string JSON = @"{
      ""rtkHeight"": [
        ""drone-dji:RtkStdHgt""
      ],
      ""rtkFlag"": [
        ""drone-dji:RtkFlag""
      ],
      ""rtkLon"": [
        ""drone-dji:RtkStdLon""
      ],
      ""rtkLat"": [
        ""drone-dji:RtkStdLat""
      ],
      ""altitude"": [
        ""drone-dji:AbsoluteAltitude""
      ],
      ""yaw"": [
        ""drone-dji:GimbalYawDegree"",
        ""Camera:Yaw"",
        ""sensefly:Heading"",
        ""camera:GlobalGimbalYawDegree""
      ],
      ""pitch"": [
        ""drone-dji:GimbalPitchDegree"",
        ""Camera:Pitch"",
        ""sensefly:PitchAngle"",
        ""camera:GlobalGimbalPitchDegree""

      ],
      ""roll"": [
        ""drone-dji:GimbalRollDegree"",
        ""Camera:Roll"",
        ""sensefly:RollAngle"",
        ""camera:GlobalGimbalRollDegree""

      ],
      ""relativeAltitude"": [
        ""drone-dji:RelativeAltitude""
      ],
      ""xmpLatitude"": [
        ""GPSLatitude"",
        ""RtkStdLat""
      ],
      ""xmpLongitude"": [
        ""RtkStdLon"",
        ""GPSLongtitude"",
        ""GPSLongitude""

      ],
      ""xmpAltitude"": [
        ""AbsoluteAltitude"",
        ""GPSAltitude""
      ],
      ""xmpRelativeAltitude"": [
        ""RtkStdHgt"",
        ""RelativeAltitude"",
        ""AboveGroundAltitude"",
        ""AboveHomeAltitude""
      ],
      ""xmpDewarpFlag"": [
        ""drone-dji:DewarpFlag""
      ],
      ""xmpDewarpData"": [
        ""drone-dji:DewarpData""
      ],
      ""HorizCS"": [
        ""HorizCS""
      ],
      ""VertCS"": [
        ""VertCS""
      ]
    }";

    [JsonIgnore]
    public static IReadOnlyList<string> XmpLatitude
    {
      get
      {
        // ??= assigns only while _xmpLatitude is null, so the getter never returns null, and a
        // list assigned earlier through the backing property is returned unchanged.
        _xmpLatitude ??= new() { "GPSLatitude", "RtkStdLat" };
        return _xmpLatitude;
      }
    }

    /// <summary>
    /// Being protected, this property can be set from a derived class; its JsonProperty name ties
    /// it to the "xmpLatitude" key.
    /// </summary>
    [JsonProperty(PropertyName = "xmpLatitude")]
    protected static List<string> _xmpLatitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpLongitude
    {
      get
      {
        // The default order puts the RTK longitude tag ahead of the GPS one, and the lowercase
        // copy keeps that order: "rtkstdlon", then "gpslongitude".
        _xmpLongitude ??= new() {"RtkStdLon","GPSLongitude"};
        return _xmpLongitude;
      }
    }
    [JsonProperty(PropertyName = "xmpLongitude")]
    protected static List<string> _xmpLongitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpRelativeAltitude
    {
      get
      {
        // Four defaults, from "RtkStdHgt" to "AboveHomeAltitude", with their order kept in
        // XmpRelativeAltitudeLowercaseKeys.
        _xmpRelativeAltitude ??= new() { "RtkStdHgt", "RelativeAltitude", "AboveGroundAltitude", "AboveHomeAltitude" };
        return _xmpRelativeAltitude;
      }
    }
    [JsonProperty(PropertyName = "xmpRelativeAltitude")]
    protected static List<string> _xmpRelativeAltitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpAltitude
    {
      get
      {
        _xmpAltitude ??= new() { "AbsoluteAltitude", "GPSAltitude" };
        return _xmpAltitude;
      }
    }
    [JsonProperty(PropertyName = "xmpAltitude")]
    protected static List<string> _xmpAltitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> RtkHeight
    {
      get
      {
        // The RTK lists hold the full prefixed tag name, unlike the bare names in the Xmp
        // latitude, longitude and altitude lists.
        _rtkHeight ??= new() { "drone-dji:RtkStdHgt" };
        return _rtkHeight;
      }
    }
    [JsonProperty(PropertyName = "rtkHeight")]
    protected static List<string> _rtkHeight { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> RtkFlag
    {
      get
      {
        _rtkFlag ??= new() { "drone-dji:RtkFlag" };
        return _rtkFlag;
      }
    }
    [JsonProperty(PropertyName = "rtkFlag")]
    protected static List<string> _rtkFlag { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> RtkLongitude
    {
      get
      {
        // The getter name RtkLongitude differs from the backing name _rtkLon and from its JSON key
        // "rtkLon"; code that looks the list up by key must use the short form.
        _rtkLon ??= new() { "drone-dji:RtkStdLon" };
        return _rtkLon;
      }
    }
    [JsonProperty(PropertyName = "rtkLon")]
    protected static List<string> _rtkLon { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> RtkLatitude
    {
      get
      {
        _rtkLat ??= new() { "drone-dji:RtkStdLat" };
        return _rtkLat;
      }
    }
    [JsonProperty(PropertyName = "rtkLat")]
    protected static List<string> _rtkLat { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> AbsoluteAltitude
    {
      get
      {
        // AbsoluteAltitude is backed by _altitude under the JSON key "altitude" and holds the
        // prefixed tag, while XmpAltitude holds the bare "AbsoluteAltitude" name instead.
        _altitude ??= new() { "drone-dji:AbsoluteAltitude" };
        return _altitude;
      }
    }
    [JsonProperty(PropertyName = "altitude")]
    protected static List<string> _altitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> Yaw
    {
      get
      {
        // Yaw, Pitch and Roll each default to a single gimbal-angle tag; a list assigned to a
        // backing property may hold several alternatives, and the lowercase copies keep their
        // order.
        _yaw ??= new() { "drone-dji:GimbalYawDegree" };
        return _yaw;
      }
    }
    [JsonProperty(PropertyName = "yaw")]
    protected static List<string> _yaw { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> Pitch
    {
      get
      {
        _pitch ??= new() { "drone-dji:GimbalPitchDegree" };
        return _pitch;
      }
    }
    [JsonProperty(PropertyName = "pitch")]
    protected static List<string> _pitch { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> Roll
    {
      get
      {
        _roll ??= new() { "drone-dji:GimbalRollDegree" };
        return _roll;
      }
    }
    [JsonProperty(PropertyName = "roll")]
    protected static List<string> _roll { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> RelativeAltitude
    {
      get
      {
        _relativeAltitude ??= new() { "drone-dji:RelativeAltitude" };
        return _relativeAltitude;
      }
    }
    [JsonProperty(PropertyName = "relativeAltitude")]
    protected static List<string> _relativeAltitude { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpBandName
    {
      get
      {
        // The band-name list has no JsonProperty attribute and no matching key in the embedded
        // JSON; its default is one prefixed tag.
        _xmpBandName ??= new() { "Camera:BandName" };
        return _xmpBandName;
      }
    }
    protected static List<string> _xmpBandName { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpDewarpFlag
    {
      get
      {
        // Like the band-name list, the two dewarp lists carry no JsonProperty attribute.
        _xmpDewarpFlag ??= new() { "drone-dji:DewarpFlag" };
        return _xmpDewarpFlag;
      }
    }
    protected static List<string> _xmpDewarpFlag { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> XmpDewarpData
    {
      get
      {
        _xmpDewarpData ??= new() { "drone-dji:DewarpData" };
        return _xmpDewarpData;
      }
    }
    protected static List<string> _xmpDewarpData { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> HorizCS
    {
      get
      {
        // HorizCS and VertCS default to a tag whose name equals the property and the JSON key, so
        // their lowercase copies are "horizcs" and "vertcs".
        _horizCS ??= new() { "HorizCS" };
        return _horizCS;
      }
    }
    [JsonProperty(PropertyName = "HorizCS")]
    protected static List<string> _horizCS { get; set; }

    [JsonIgnore]
    public static IReadOnlyList<string> VertCS
    {
      get
      {
        _vertCS ??= new() { "VertCS" };
        return _vertCS;
      }
    }
    [JsonProperty(PropertyName = "VertCS")]
    protected static List<string> _vertCS { get; set; }

    /// <summary>
    /// Cache for RelativeAltitudeLowercaseKeys; once it is non-null it is never rebuilt.
    /// </summary>
    private static IReadOnlyList<string> _relativeAltitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RelativeAltitudeLowercaseKeys
    {
      get
      {
        // ToList copies the public list so that ConvertAll builds a new List<string> and leaves
        // the source untouched; for example, "drone-dji:RelativeAltitude" becomes
        // "drone-dji:relativealtitude".
        _relativeAltitudeLowercaseKeys ??= (RelativeAltitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _relativeAltitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _yawLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> YawLowercaseKeys
    {
      get
      {
        // Trace: Yaw returns ["drone-dji:GimbalYawDegree"] by default, so the cache holds
        // ["drone-dji:gimbalyawdegree"] from the first read on, even if _yaw is replaced later.
        _yawLowercaseKeys ??= (Yaw?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _yawLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _pitchLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> PitchLowercaseKeys
    {
      get
      {
        // Same one-time copy as for yaw: by default the result is ["drone-dji:gimbalpitchdegree"].
        _pitchLowercaseKeys ??= (Pitch?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _pitchLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _rollLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RollLowercaseKeys
    {
      get
      {
        // By default the result is ["drone-dji:gimbalrolldegree"], fixed at first read.
        _rollLowercaseKeys ??= (Roll?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _rollLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _altitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> AltitudeLowercaseKeys
    {
      get
      {
        // This is built from AbsoluteAltitude, the prefixed tags. For example,
        // "drone-dji:AbsoluteAltitude" becomes "drone-dji:absolutealtitude".
        _altitudeLowercaseKeys ??= (AbsoluteAltitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _altitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _rtkLatitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RtkLatitudeLowercaseKeys
    {
      get
      {
        // Entries keep the "drone-dji:" prefix, so the default result is ["drone-dji:rtkstdlat"].
        _rtkLatitudeLowercaseKeys ??= (RtkLatitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _rtkLatitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _rtkLongitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RtkLongitudeLowercaseKeys
    {
      get
      {
        _rtkLongitudeLowercaseKeys ??= (RtkLongitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _rtkLongitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _rtkHeightLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RtkHeightLowercaseKeys
    {
      get
      {
        _rtkHeightLowercaseKeys ??= (RtkHeight?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _rtkHeightLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _rtFlagLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> RtkFlagLowercaseKeys
    {
      get
      {
        // The cache field is named _rtFlagLowercaseKeys; by default it holds
        // ["drone-dji:rtkflag"].
        _rtFlagLowercaseKeys ??= (RtkFlag?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _rtFlagLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpLatitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpLatitudeLowercaseKeys
    {
      get
      {
        // Bare names here give ["gpslatitude", "rtkstdlat"], which carry no namespace prefix.
        _xmpLatitudeLowercaseKeys ??= (XmpLatitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpLatitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpLongitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpLongitudeLowercaseKeys
    {
      get
      {
        _xmpLongitudeLowercaseKeys ??= (XmpLongitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpLongitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpAltitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpAltitudeLowercaseKeys
    {
      get
      {
        // Built from the unprefixed XmpAltitude tags, unlike AltitudeLowercaseKeys.
        _xmpAltitudeLowercaseKeys ??= (XmpAltitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpAltitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpRelativeAltitudeLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpRelativeAltitudeLowercaseKeys
    {
      get
      {
        // The default result is ["rtkstdhgt", "relativealtitude", "abovegroundaltitude",
        // "abovehomealtitude"], in source order.
        _xmpRelativeAltitudeLowercaseKeys ??= (XmpRelativeAltitude?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpRelativeAltitudeLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpBandNameLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpBandNameLowercaseKeys
    {
      get
      {
        // "Camera:BandName" becomes "camera:bandname"; the prefix and colon stay, and only the
        // letter case changes.
        _xmpBandNameLowercaseKeys ??= (XmpBandName?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpBandNameLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _xmpDewarpFlagLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpDewarpFlagLowercaseKeys
    {
      get
      {
        // The default result is ["drone-dji:dewarpflag"], taken from XmpDewarpFlag on the first
        // read.
        _xmpDewarpFlagLowercaseKeys ??= (XmpDewarpFlag?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpDewarpFlagLowercaseKeys;
      }
    }
    private static IReadOnlyList<string> _xmpDewarpDataLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> XmpDewarpDataLowercaseKeys
    {
      get
      {
        // The default result is ["drone-dji:dewarpdata"]; assigning _xmpDewarpData after this
        // first read leaves the cache unchanged.
        _xmpDewarpDataLowercaseKeys ??= (XmpDewarpData?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _xmpDewarpDataLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _horizCSLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> HorizCSLowercaseKeys
    {
      get
      {
        // Lowercases the HorizCS list once, giving ["horizcs"] by default.
        _horizCSLowercaseKeys ??= (HorizCS?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _horizCSLowercaseKeys;
      }
    }

    private static IReadOnlyList<string> _vertCSLowercaseKeys;

    [JsonIgnore]
    public static IReadOnlyList<string> VertCSLowercaseKeys
    {
      get
      {
        // Lowercases the VertCS list once, giving ["vertcs"] by default.
        _vertCSLowercaseKeys ??= (VertCS?.ToList() ?? new()).ConvertAll(d => d.ToLower());
        return _vertCSLowercaseKeys;
      }
    }
  }
}
