using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Result of a proxy credentials prompt. The flags are marshaled as VARIANT_BOOL and the strings
  /// as BSTR, in this field order.
  /// </summary>
  internal struct ProxyCredentialsInfo
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool IsCanceled;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool SaveUserPassword;
    [MarshalAs(UnmanagedType.BStr)]
    public string userName;
    [MarshalAs(UnmanagedType.BStr)]
    public string password;
  }

  /// <summary>
  /// Sign-in dialog data exchanged across interop. Field order fixes the layout, so any new field
  /// must be added deliberately and not by reshuffling.
  /// </summary>
  internal struct SIGNONDLGINFO
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isCanceled;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isAutoSignOnEnabled;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isReverseProxyAuthSession;
    [MarshalAs(UnmanagedType.BStr)]
    public string urlOAuth;
    [MarshalAs(UnmanagedType.BStr)]
    public string authorizationCode;
    [MarshalAs(UnmanagedType.BStr)]
    public string portalVersion;
    [MarshalAs(UnmanagedType.BStr)]
    public string redirectURI;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool isNotLicensed;
    [MarshalAs(UnmanagedType.BStr)]
    public string authenticationType;
  }

  /// <summary>
  /// Result of a server certificate prompt; message is the text shown, and the two flags report the
  /// user's choice.
  /// </summary>
  internal struct SSLCertificateInfo
  {
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool IsCanceled;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool AcceptCertificate;
    [MarshalAs(UnmanagedType.BStr)]
    public string message;
  }

  /// <summary>
  /// Specifies the type of sign in for ArcGIS Portal
  /// </summary>
  /// <remarks>
  /// Choose to sign in with your ArcGIS account or select your organization when ArcGIS roaming is enabled.
  /// </remarks>
  internal enum LicenseType
  {
    /// <summary>Not chosen yet: the mode last attempted applies.</summary>
    UNINITIALIZED = -1,
    /// <summary>Not authorized.</summary>
    NOT_AUTHORIZED,
    /// <summary>Named user.</summary>
    NAMED_USER,
    /// <summary>Single use.</summary>
    SINGLE = 3,
    /// <summary>Concurrent use.</summary>
    CONCURRENT,
    /// <summary>Offline use.</summary>
    OFFLINE
  }

  /// <summary>
  /// The values are fixed numeric codes compared with error numbers from the network layer, so they
  /// must not be renumbered. Members are written in ascending order, and the gaps between values
  /// are real.
  /// </summary>
  internal enum ServerCertificateErrorCodes
  {
    ERROR_INTERNET_SEC_CERT_DATE_INVALID = 12037,   // The SSL certificate date that was received from the server is bad. The certificate is expired.
    ERROR_INTERNET_SEC_CERT_CN_INVALID = 12038,     // the SSL certificate common name (host name field) is incorrect, for example when the host name entered differs from the common name on the certificate.
    ERROR_INTERNET_INVALID_CA = 12045,              // The function is unfamiliar with the Certificate Authority that generated the server's certificate.
    ERROR_INTERNET_SEC_CERT_ERRORS = 12055,         // The SSL certificate contains errors.
    ERROR_INTERNET_SEC_CERT_NO_REV = 12056,         // The SSL certificate was not revoked
    ERROR_INTERNET_SEC_CERT_REV_FAILED = 12057,     // Revocation of the SSL certificate failed.
    ERROR_INTERNET_SEC_INVALID_CERT = 12169,        // The SSL certificate is invalid.
    ERROR_INTERNET_SEC_CERT_REVOKED = 12170,        // The SSL certificate was revoked
  }

}
