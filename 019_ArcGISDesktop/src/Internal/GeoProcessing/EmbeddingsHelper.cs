using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
  /// <summary>
  /// The semantic search's model through the engine's service: whether it is there, its language, the text's
  /// embeddings and how close two of them are.
  /// </summary>
  internal static class EmbeddingsHelper
  {
    private static ISemanticSearchService Service => ServiceManager.Find<ISemanticSearchService>();

    /// <summary>The service is there and names its model.</summary>
    public static bool CheckConfig()
    {
      try
      {
        return !string.IsNullOrEmpty(Service?.GetModelArch());
      }
      catch
      {
        return false;
      }
    }

    /// <summary>The model is loaded for the language (the user interface's by default); false where it can't be used.</summary>
    public static bool Initialize(string lng_iso = null)
    {
      if (!CheckConfig())
        return false;
      try
      {
        return Service.Initialize(lng_iso ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
      }
      catch
      {
        return false;
      }
    }

    public static float[] GenerateEmbeddings(string text)
    {
      return Service?.GenerateEmbeddings(text);
    }

    public static double norm(in float[] embeddings)
    {
      double sum = 0;
      foreach (var v in embeddings)
        sum += (double)v * v;
      return Math.Sqrt(sum);
    }

    /// <summary>The cosine of the angle between the two vectors; 0 where one of them is all zero.</summary>
    public static double cos_sin(in float[] embeddingsA, in float[] embeddingsB)
    {
      var n = Math.Min(embeddingsA.Length, embeddingsB.Length);
      double dot = 0;
      for (var i = 0; i < n; i++)
        dot += (double)embeddingsA[i] * embeddingsB[i];
      var d = norm(in embeddingsA) * norm(in embeddingsB);
      return d == 0 ? 0 : dot / d;
    }

    /// <summary>The text a tool's embedding is made from: its title, its call name, its description and its keywords, a line each.</summary>
    public static string make_source(in string path, in string title, string desc, IEnumerable<string> keys)
    {
      var lines = new[] { title, path, desc, keys == null ? null : string.Join(", ", keys) };
      return string.Join("\n", lines.Where(it => !string.IsNullOrWhiteSpace(it)).Select(it => it.Trim()));
    }
  }
}
