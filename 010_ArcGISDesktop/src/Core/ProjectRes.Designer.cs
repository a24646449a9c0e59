using ArcGIS.Desktop.Internal.Framework;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  ///    A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  internal class ProjectRes
  {
    private static ResourceManager resourceMan;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static ResourceManager ResourceManager
    {
      get
      {
        if (resourceMan == null)
          resourceMan = new ResourceManager("ArcGIS.Desktop.Core.Project.View.ProjectRes",
            typeof(ProjectRes).Assembly);

        return resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      string s = ResourceManager.GetString(key, culture);

      for (int i = 0; i < tokens.Length; i += 2)
        s = s.Replace(tokens[i], tokens[i + 1]);

      if (FrameworkApplication.AppName != "ArcGIS Pro")
      {
        // if found replace with the "app name" from the framework application class
        try
        {
          s = Regex.Replace(s, "\\bArcGIS Pro\\b", FrameworkApplication.AppName);
        }
        catch { /* ignored */}
      }

      return s;
    }

    public static string InvalidFolderTitle => GetResourceString("InvalidFolderTitle");

    public static string NoWriteAccessMsg => GetResourceString("NoWriteAccessMsg");

    public static string ErrorLogGenericImportSuccess => GetResourceString("ErrorLogGenericImportSuccess");

    public static string ErrorLogHeaderCode => GetResourceString("ErrorLogHeaderCode");

    public static string ErrorLogHeaderComponentName => GetResourceString("ErrorLogHeaderComponentName");

    public static string ErrorLogHeaderComponentType => GetResourceString("ErrorLogHeaderComponentType");

    public static string ErrorLogHeaderDescription => GetResourceString("ErrorLogHeaderDescription");

    public static string ErrorLogHeaderMessageName => GetResourceString("ErrorLogHeaderMessageName");

    public static string ErrorLogHeaderSeverity => GetResourceString("ErrorLogHeaderSeverity");

    public static string ErrorLogHeaderType => GetResourceString("ErrorLogHeaderType");

    public static string ErrorLogImportResults => GetResourceString("ErrorLogImportResults");

    public static string ErrorLogImportResultsFor => GetResourceString("ErrorLogImportResultsFor");

    public static string ErrorLogMessageForMapOrScene => GetResourceString("ErrorLogMessageForMapOrScene");

    public static string ErrorLogNoErrorOrWarning => GetResourceString("ErrorLogNoErrorOrWarning");

    public static string ErrorLogSpecificImportSuccess => GetResourceString("ErrorLogSpecificImportSuccess");

    public static string NoFavoritesMsg => GetResourceString("NoFavoritesMsg");

    public static string NoFavoritesTitleMsg => GetResourceString("NoFavoritesTitleMsg");

    public static string AddItem => GetResourceString("AddItem");
  }
}
