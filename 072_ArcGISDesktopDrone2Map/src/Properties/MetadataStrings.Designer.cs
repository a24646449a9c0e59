using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;
using System.Threading;

#nullable disable
namespace ArcGIS.Desktop.Drone2Map.Properties
{
  internal class MetadataStrings
  {
    private static ResourceManager resourceMan;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.MetadataStrings", typeof (MetadataStrings).Assembly);
        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
      CultureInfo currentUiCulture = Thread.CurrentThread.CurrentUICulture;
      string str = ResourceManager.GetString(key, currentUiCulture);
      for (int index = 0; index < tokens.Length; index += 2)
        str = str.Replace(tokens[index], tokens[index + 1]);
      if (FrameworkApplication.AppName != "ArcGIS Pro")
      {
        try
        {
          if (!MetadataStrings.DontChangeStrings.Contains(key))
            str = Regex.Replace(str, "\\bArcGIS Pro\\b", FrameworkApplication.AppName);
        }
        catch
        {
        }
      }
      return str;
    }

    public static string CameraMaker => MetadataStrings.GetResourceString(nameof (CameraMaker));

    public static string CameraModel => MetadataStrings.GetResourceString(nameof (CameraModel));

    public static string Rows => MetadataStrings.GetResourceString(nameof (Rows));

    public static string Columns => MetadataStrings.GetResourceString(nameof (Columns));

    public static string FocalLength => MetadataStrings.GetResourceString(nameof (FocalLength));

    public static string Altitude => MetadataStrings.GetResourceString(nameof (Altitude));

    public static string DateTaken => MetadataStrings.GetResourceString(nameof (DateTaken));

    public static string FocalLength35mm
    {
      get => MetadataStrings.GetResourceString(nameof (FocalLength35mm));
    }

    public static string Latitude => MetadataStrings.GetResourceString(nameof (Latitude));

    public static string Lens => MetadataStrings.GetResourceString(nameof (Lens));

    public static string Longitude => MetadataStrings.GetResourceString(nameof (Longitude));

    public static string SerialNumber => MetadataStrings.GetResourceString(nameof (SerialNumber));

    public static string BelowSeaLevel => MetadataStrings.GetResourceString(nameof (BelowSeaLevel));

    public static string File => MetadataStrings.GetResourceString(nameof (File));

    public static string Kappa => MetadataStrings.GetResourceString(nameof (Kappa));

    public static string Name => MetadataStrings.GetResourceString(nameof (Name));

    public static string Omega => MetadataStrings.GetResourceString(nameof (Omega));

    public static string Path => MetadataStrings.GetResourceString(nameof (Path));

    public static string Phi => MetadataStrings.GetResourceString(nameof (Phi));

    public static string Pitch => MetadataStrings.GetResourceString(nameof (Pitch));

    public static string RelativeAltitude
    {
      get => MetadataStrings.GetResourceString(nameof (RelativeAltitude));
    }

    public static string Roll => MetadataStrings.GetResourceString(nameof (Roll));

    public static string RtkFlag => MetadataStrings.GetResourceString(nameof (RtkFlag));

    public static string RtkHeight => MetadataStrings.GetResourceString(nameof (RtkHeight));

    public static string RtkLatitude => MetadataStrings.GetResourceString(nameof (RtkLatitude));

    public static string RtkLongitude
    {
      get => MetadataStrings.GetResourceString(nameof (RtkLongitude));
    }

    public static string XmpAltitudePairs
    {
      get => MetadataStrings.GetResourceString(nameof (XmpAltitudePairs));
    }

    public static string XmpBandNames
    {
      get => MetadataStrings.GetResourceString(nameof (XmpBandNames));
    }

    public static string XmpDewarpData
    {
      get => MetadataStrings.GetResourceString(nameof (XmpDewarpData));
    }

    public static string XmpDewarpFlag
    {
      get => MetadataStrings.GetResourceString(nameof (XmpDewarpFlag));
    }

    public static string XmpHorizCS => MetadataStrings.GetResourceString(nameof (XmpHorizCS));

    public static string XmpLatitudePairs
    {
      get => MetadataStrings.GetResourceString(nameof (XmpLatitudePairs));
    }

    public static string XmpLongitudePairs
    {
      get => MetadataStrings.GetResourceString(nameof (XmpLongitudePairs));
    }

    public static string XmpRelativeAltitudePairs
    {
      get => MetadataStrings.GetResourceString(nameof (XmpRelativeAltitudePairs));
    }

    public static string XmpVertCS => MetadataStrings.GetResourceString(nameof (XmpVertCS));

    public static string Yaw => MetadataStrings.GetResourceString(nameof (Yaw));

    public static string ImageMetadata
    {
      get => MetadataStrings.GetResourceString(nameof (ImageMetadata));
    }

    public static string GPSZAccuracy
    {
      get => MetadataStrings.GetResourceString(nameof (GPSZAccuracy));
    }

    public static string GPSXYAccuracy
    {
      get => MetadataStrings.GetResourceString(nameof (GPSXYAccuracy));
    }

    public MetadataStrings()
    {
    }

    private static List<string> DontChangeStrings = new List<string>()
    {
      "OpenInElraVo",
      "OpenInElraVoRequiresMin",
      "OpenInElraVoConfirmation"
    };
  }
}
