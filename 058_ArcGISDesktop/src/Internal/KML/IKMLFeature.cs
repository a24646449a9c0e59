/*
 * Declares a COM interface of getters for one KML feature: name, visibility, type, description,
 * snippet, IDs, balloon content and state flags. Its bool getters return a single byte via I1.
 * GetBalloonHTML has no MarshalAs, so it takes the COM default string form, BSTR.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.KML
{
  [ComImport]
  [Guid("13A10786-EE3B-42D4-94F5-E9C066C80561")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public interface IKMLFeature
  {
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetName();

    [return: MarshalAs(UnmanagedType.I1)]
    bool GetIsVisible();

    KMLFeatureType GetFeatureType();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDescription();

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetSnippet();

    int GetSnippetMaxLines();

    int GetFeatureID();

    string GetBalloonHTML();

    uint GetBalloonBackgroundColor();

    [return: MarshalAs(UnmanagedType.I1)]
    bool GetIsStale();

    [return: MarshalAs(UnmanagedType.I1)]
    bool GetHasViewpoint();
  }
}
