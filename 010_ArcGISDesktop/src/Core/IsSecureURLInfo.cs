using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Core;

/// <summary>
/// Passed by ref to IIsSecureURLDialog.ShowDialog; field order and marshaling fix the native
/// layout.
/// </summary>
internal struct IsSecureURLInfo
{
    /// <summary>
    /// Indicates whether the URL is allowed to be requested by non-secure web requests
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool AllowInSecureURL;

    /// <summary>
    /// The message string to be shown to the user
    /// </summary>
    [MarshalAs(UnmanagedType.BStr)]
    public string message;
}
