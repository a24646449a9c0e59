/*
 * Holds the XML namespace URIs and builds the matching xmlns attribute text, each with a leading
 * space and single-quoted values. Each string is built on first access and cached in a static
 * field. Serializer.UpgradeXML searches input for FullTypeNs to decide whether any upgrade is
 * needed.
 */
namespace ArcGIS.Core.CIM
{
  internal static class XmlConstants
  {
    private static string _fullXs;
    private static string _fullXsi;
    private static string _fullTypeNs;
    private static string _fullXsAndTypeNs;

    public const string Xs = @"http://www.w3.org/2001/XMLSchema";
    public const string Xsi = @"http://www.w3.org/2001/XMLSchema-instance";
    public const string TypeNs = @"http://www.schemas.example/ArcGIS/3.7.0";

    public static string FullXs
    {
      get
      {
        if (string.IsNullOrEmpty(_fullXs))
          _fullXs = string.Format(" xmlns:xs='{0}'", Xs);

        return _fullXs;
      }
    }

    public static string FullXsi
    {
      get
      {
        if (string.IsNullOrEmpty(_fullXsi))
          _fullXsi = string.Format(" xmlns:xsi='{0}'", Xsi);

        return _fullXsi;
      }
    }

    public static string FullTypeNs
    {
      get
      {
        // An empty or null cache builds the text, giving " xmlns:typens='" + TypeNs + "'".
        if (string.IsNullOrEmpty(_fullTypeNs))
          _fullTypeNs = string.Format(" xmlns:typens='{0}'", TypeNs);

        return _fullTypeNs;
      }
    }

    public static string XsAndTypeNs
    {
      get
      {
        // Builds both declarations in one string, xs first and then typens.
        if (string.IsNullOrEmpty(_fullXsAndTypeNs))
          _fullXsAndTypeNs = string.Format(" xmlns:xs='{0}' xmlns:typens='{1}'", Xs, TypeNs);

        return _fullXsAndTypeNs;
      }
    }
  }
}
