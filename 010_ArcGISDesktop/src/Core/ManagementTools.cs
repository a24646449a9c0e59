using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices.ComTypes;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Specifies the sort order for projects in an ArcGIS Portal folder.
  /// </summary>
  internal enum ProjectSortEnum
  {
    /// <summary>Date ascending.</summary>
    ModifiedDateAscending = 0,
    /// <summary>Date descending.</summary>
    ModifiedDateDescending,
    /// <summary>Name ascending.</summary>
    NameAscending,
    /// <summary>Name descending.</summary>
    NameDescending,
    /// <summary>Last accessed date descending.</summary>
    LastAccessedDateDescending
  }

  /// <summary>
  /// Specifies the context of the root items.
  /// </summary>
  internal enum PaneViewContentType
  {
    /// <summary>Project.</summary>
    Project = 1,

    /// <summary>Online.</summary>
    Online = 2,

    /// <summary>Search Result</summary>
    SearchResult = 4
  }

  #region enum ProjectSaveAsResultStatus
  /// <summary>
  /// Answer to a save-as prompt; the explicit values 0, 1 and 2 keep the mapping fixed, so
  /// reordering the members does not change what a stored or passed number means.
  /// </summary>
  internal enum ProjectSaveAsResultStatus
  {
    Save = 0,
    No = 1,
    Cancel = 2
  }
  #endregion enum ProjectSaveAsResultStatus

  #region enum ProjectState
  /// <summary>
  /// State of the open project; New is 0, so a default-initialized value reads as New rather than
  /// Dirty or Clean.
  /// </summary>
  internal enum ProjectState
  {
    New = 0,
    Dirty,
    Clean
  }

  #endregion enum ProjectState

  /// <summary>
  /// Zero is Closed, so an unset value means the navigator is closed.
  /// </summary>
  public enum NavigatorMode
  {
    Closed = 0,
    Heading,
    FullControl
  }

  /// <summary>
  /// Copy is 0, so a default value means Copy; Other covers operations outside the first three.
  /// </summary>
  public enum OperationMode
  {
    Copy = 0,
    Move,
    Cut,
    Other
  }

  /// <summary>
  /// Direction of a project sync with the portal. The Force variants are separate members, so
  /// callers choose the forced behavior explicitly; ForcePullIgnoreLock comes after ForcePull and
  /// goes further than it.
  /// </summary>
  public enum PortalProjectSyncType
  {
    Push = 0,
    ForcePush,
    Pull,
    ForcePull,
    ForcePullIgnoreLock,
    /// <summary>A save that does not sync with the portal.</summary>
    None
  }

  /// <summary>
  /// Unspecified is last, not 0, so a default-initialized value means UseOnOneComputer rather than
  /// Unspecified.
  /// </summary>
  public enum PortalProjectUsageEnum
  {
    UseOnOneComputer = 0,
    UseOnManyComputers,
    CreateForSomeoneElse,
    UsedByManyPeople,
    Unspecified
  }

  /// <summary>
  /// Every field carries a marshaling attribute: bools as VARIANT_BOOL and strings as BSTR. Field
  /// order and types must stay as they are so the layout matches what the other side of the interop
  /// call expects.
  /// </summary>
  internal struct ProxyBasicAuthenticationDlgInfo
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isProxy;          // TRUE for proxy port and FALSE for web port
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isOK;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool rememberCredentials;
    [MarshalAs(UnmanagedType.BStr)]
    public string basicRealm;
    [MarshalAs(UnmanagedType.BStr)]
    public string userName;
    [MarshalAs(UnmanagedType.BStr)]
    public string password;
    [MarshalAs(UnmanagedType.BStr)]
    public string hostName;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isIWA;            //TRUE is IWA login
  }

  /// <summary>
  /// Data for a certificate prompt, with the same marshaling rules as the proxy prompt data:
  /// VARIANT_BOOL for flags and BSTR for text, in fixed field order.
  /// </summary>
  internal struct PKIAuthenticationDlgInfo
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isOK;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool rememberCertificate;
    [MarshalAs(UnmanagedType.BStr)]
    public string issuerName;
    [MarshalAs(UnmanagedType.BStr)]
    public string serialNumber;
    [MarshalAs(UnmanagedType.BStr)]
    public string hostName;
    [MarshalAs(UnmanagedType.BStr)]
    public string issuedToName;
  }

  /// <summary>
  /// This struct has no marshaling attributes and holds an X509Certificate2 reference, so it is
  /// used on the managed side only. The text fields are strings, not parsed values.
  /// </summary>
  internal struct PkiCertificateItem
  {
    /// <summary>
    /// specifies the entitiy the certificate is assigned (simple format)
    /// </summary>
    public string IssuedToSimple;

    /// <summary>
    /// specifies the entitiy the certificate is assigned (UPN format)
    /// </summary>
    public string IssuedToUPN;

    /// <summary>
    /// specifies the CA that has signed this certificate
    /// </summary>
    public string IssuedBy;

    /// <summary>
    /// specifies the certificate's extended key usages as comma delimited GUIDs
    /// </summary>
    public string IntendedPurposes;

    /// <summary>
    /// specifies the certificate's expiration date
    /// </summary>
    public string ExpirationDateTime;

    /// <summary>
    /// specifies the certificate's effective date
    /// </summary>
    public string EffectiveDateTime;

    /// <summary>
    /// specifies the certificate's serial number
    /// </summary>
    public string SerialNumber;

    /// <summary>
    /// specifies the entire X509 certifcate as it might be required in certain situations (e.g., get the public key out)
    /// </summary>
    public X509Certificate2 EntireX509Certificate;
  }

  /// <summary>
  /// Data for a cloud-drive sign-in prompt, marshaled as BSTR strings and a VARIANT_BOOL flag; keep
  /// field order unchanged.
  /// </summary>
  internal struct OneDriveSignInPromptInfo
  {
    [MarshalAs(UnmanagedType.BStr)]
    public string oauthConnName;        // oauth user provided connection name
    [MarshalAs(UnmanagedType.BStr)]
    public string oauthConnUserEmail;   // expected user email to sign in to OneDrive account
    [MarshalAs(UnmanagedType.BStr)]
    public string resourcePath;         // OneDrive path in mapped cloud store format. That is,  "OneDrive://{atcs-app-name}/{resource path}"
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isSignedIn;             // signed in to OneDrive account (have tokens)
  }
}
