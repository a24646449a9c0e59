/*
 * Rewrites a space-separated text file so its decimal numbers use the target culture's decimal
 * separator instead of the current one. The rewrite goes through a project temp file, which is
 * then copied over the original. Instance gives lazy, single-instance access.
 */
using System;
using System.Globalization;
using System.IO;

namespace ArcGIS.Desktop.Drone2Map.Util
{
  internal class LocalizationUtils
  {
    private static readonly Lazy<LocalizationUtils> _instance = new Lazy<LocalizationUtils>(() =>
    {
      return new LocalizationUtils();
    });

    internal static LocalizationUtils Instance
    {
      get
      {
        return _instance.Value;
      }
    }

    public void ChangeLocale(string path, CultureInfo culture)
    {
      // Any exception is passed on to the caller, so a failed rewrite is reported.
      try
      {
        // A token is converted only if it parses under the current culture and contains its
        // separator. Integers and text pass through unchanged. For example, with "," as current
        // and "." as target, "1,5" becomes "1.5" but "12" stays "12".
        string oldDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        NumberFormatInfo provider = new NumberFormatInfo();
        provider.NumberGroupSeparator = "";
        provider.NumberDecimalSeparator = culture.NumberFormat.NumberDecimalSeparator;

        using (var tempFile = Drone2MapModule.Instance.D2MService.CurrentD2MProject.GetTempFile(".txt"))
        {
          using (StreamReader fileReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
          {
            using (StreamWriter fileWriter = new StreamWriter(new FileStream(tempFile.Path, FileMode.Create, FileAccess.Write)))
            {
              string line;
              while ((line = fileReader.ReadLine()) != null)
              {
                var numbers = line.Split(' ');
                string convertedLine = string.Empty;
                foreach (var number in numbers)
                {
                  double convertedNumber;
                  if (double.TryParse(number, out convertedNumber) && number.Contains(oldDecimalSeparator))
                  {
                    // Zero is written as a fixed nine-decimal form, so "0,0" becomes
                    // "0.000000000".
                    if (convertedNumber == 0)
                      convertedLine += "0" + culture.NumberFormat.NumberDecimalSeparator + "000000000 ";
                    else convertedLine += convertedNumber.ToString("G", provider) + " ";
                  }
                  else convertedLine += number + " ";
                }
                // Trim removes the space appended after the last token. Spacing between tokens is
                // kept, because empty tokens from repeated spaces are written back too.
                fileWriter.WriteLine(convertedLine.Trim());
              }
            }
          }
          // The copy runs after both streams are disposed, so the flushed output replaces the
          // original. Only then is the temp file disposed.
          if (File.Exists(tempFile.Path)) File.Copy(tempFile.Path, path, true);
        }
      }
      catch { throw; }
    }
  }
}
