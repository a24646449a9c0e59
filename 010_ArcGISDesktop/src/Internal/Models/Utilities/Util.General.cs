using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Models.Utilities
{
  public static partial class Util
  {
    /// <summary>True for an absolute http or https address.</summary>
    public static bool IsWebURL(string text) =>
      Uri.TryCreate(text?.Trim(), UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

    public static bool IsWithinRange(int value, int min, int max) => value >= min && value <= max;

    /// <summary>
    /// True for a name that is not blank and holds no character the file system refuses: those
    /// of a file name when it is a file's name, else those of a path.
    /// </summary>
    public static bool IsValidName(string name, bool isFileName)
    {
      if (string.IsNullOrWhiteSpace(name) || name.Trim('.', ' ').Length == 0)
        return false;
      char[] invalid = isFileName ? Path.GetInvalidFileNameChars() : Path.GetInvalidPathChars();
      return name.IndexOfAny(invalid) < 0;
    }

    /// <summary>
    /// A portal address as the application keeps it: trimmed, https when no scheme is given, and
    /// ending with "/"; with whether it is a valid web address at all.
    /// </summary>
    public static Tuple<bool, string> GetFormattedUrl(string url)
    {
      string text = url?.Trim() ?? string.Empty;
      if (text.Length > 0 && !text.Contains("://"))
        text = "https://" + text;
      if (!IsWebURL(text))
        return new Tuple<bool, string>(false, url);
      if (!text.EndsWith("/", StringComparison.Ordinal))
        text += "/";
      return new Tuple<bool, string>(true, text);
    }

    /// <summary>The MD5 hash of the text (as UTF-8) in lower-case hexadecimal.</summary>
    public static string GenerateMD5Hash(string text) =>
      string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty)).Select(b => b.ToString("x2")));

    /// <summary>The item's time modified in the user's short date and time; empty when it has none.</summary>
    public static string GetFormattedDateModifiedTime(ItemInfoValue iiv) =>
      DateTime.TryParse(iiv.lastModifiedTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var time)
        ? time.ToString("g", CultureInfo.CurrentCulture) : string.Empty;

    /// <summary>
    /// A project's document version split into the release it was saved with and its build, e.g.
    /// "3.2.1.45678" gives "3.2.1" and "45678"; a version of three parts or fewer has no build.
    /// </summary>
    public static void GetVersionInfo(string docVersion, out string version, out string build)
    {
      var parts = (docVersion ?? string.Empty).Trim().Split('.');
      if (parts.Length > 3)
      {
        version = string.Join(".", parts, 0, 3);
        build = string.Join(".", parts, 3, parts.Length - 3);
      }
      else
      {
        version = (docVersion ?? string.Empty).Trim();
        build = string.Empty;
      }
    }

    /// <summary>The object of the type that the XML holds (a CIM object or another serialized type); null for no XML.</summary>
    public static T DeserializeCIMObject<T>(string xml) where T : class =>
      string.IsNullOrEmpty(xml) ? null : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<T>(xml);

    /// <summary>The object the XML holds, read on a worker thread; null for no XML.</summary>
    public static System.Threading.Tasks.Task<T> DeserializeCIMObjectAsync<T>(string xml) where T : class =>
      System.Threading.Tasks.Task.Run(() => DeserializeCIMObject<T>(xml));

    /// <summary>The object's XML (a CIM object, or another type of the schema or a plain value), made on a worker thread; null for null.</summary>
    public static System.Threading.Tasks.Task<string> SerializeCIMObjectAsync(this object cimObject) =>
      System.Threading.Tasks.Task.Run(() => cimObject == null ? null
        : cimObject is System.Xml.Serialization.IXmlSerializable xmlObject ? ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(xmlObject)
        : ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(cimObject));

    /// <summary>A deep copy of the object, through its XML (a CIM object comes back as its own class); null for null.</summary>
    public static T Clone<T>(T cimObject) where T : class =>
      cimObject == null ? null
        : cimObject is ArcGIS.Core.CIM.CIMObject cim ? ArcGIS.Core.CIM.CIMObject.Clone(cim) as T
        : ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<T>(ArcGIS.Core.Internal.CIM.XmlUtil.SerializeObject(cimObject));

    /// <summary>The deep copy of Clone, made on a worker thread.</summary>
    public static System.Threading.Tasks.Task<T> CloneAsync<T>(T cimObject) where T : class =>
      System.Threading.Tasks.Task.Run(() => Clone(cimObject));

    /// <summary>The deep copy of Clone, made on a worker thread.</summary>
    public static System.Threading.Tasks.Task<T> CloneCIMObjectAsync<T>(T cimObject) where T : class => CloneAsync(cimObject);

    /// <summary>True for the path of an item kept inside the project ("CIMPATH=map/map.xml").</summary>
    public static bool IsCIMPath(string path) =>
      !string.IsNullOrEmpty(path) && path.StartsWith("CIMPATH=", StringComparison.Ordinal);
  }
}
