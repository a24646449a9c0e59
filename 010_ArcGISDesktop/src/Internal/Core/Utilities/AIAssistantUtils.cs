using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  /// <summary>
  /// Helpers the assistant extensions share: their prompts and schemas read from their own
  /// assemblies, and the closeness of a name the user typed to a layer's or chart's name.
  /// </summary>
  public static class AIAssistantUtils
  {
    /// <summary>
    /// The text of the resource embedded in the assembly under that name; empty when the assembly
    /// holds no such resource.
    /// </summary>
    public static string LoadYaml(string resourceName, Assembly assembly)
    {
      using Stream stream = assembly?.GetManifestResourceStream(resourceName);
      if (stream == null)
        return string.Empty;
      using var reader = new StreamReader(stream);
      return reader.ReadToEnd();
    }

    /// <summary>
    /// The longest run of characters that both strings hold in the same order (not necessarily
    /// side by side), compared ignoring case; its length tells how close a typed name is.
    /// </summary>
    public static string LongestCommonSubsequence(string first, string second)
    {
      if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
        return string.Empty;
      int[,] lengths = new int[first.Length + 1, second.Length + 1];
      for (int i = first.Length - 1; i >= 0; i--)
        for (int j = second.Length - 1; j >= 0; j--)
          lengths[i, j] = Same(first[i], second[j]) ? lengths[i + 1, j + 1] + 1 : Math.Max(lengths[i + 1, j], lengths[i, j + 1]);

      var common = new StringBuilder(lengths[0, 0]);
      for (int i = 0, j = 0; i < first.Length && j < second.Length;)
      {
        if (Same(first[i], second[j]))
        {
          common.Append(first[i]);
          i++;
          j++;
        }
        else if (lengths[i + 1, j] >= lengths[i, j + 1])
          i++;
        else
          j++;
      }
      return common.ToString();
    }

    private static bool Same(char a, char b) => char.ToUpperInvariant(a) == char.ToUpperInvariant(b);
  }
}
