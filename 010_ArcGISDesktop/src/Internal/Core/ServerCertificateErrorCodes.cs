namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>The system's internet error codes of a server certificate that the sign-on reports (the numbers the system gives them).</summary>
  public enum ServerCertificateErrorCodes : long
  {
    ERROR_INTERNET_SEC_CERT_DATE_INVALID = 12037,
    ERROR_INTERNET_SEC_CERT_CN_INVALID = 12038,
    ERROR_INTERNET_INVALID_CA = 12045,
    ERROR_INTERNET_SEC_CERT_ERRORS = 12055,
    ERROR_INTERNET_SEC_CERT_NO_REV = 12056,
    ERROR_INTERNET_SEC_CERT_REV_FAILED = 12057,
    ERROR_INTERNET_SEC_INVALID_CERT = 12169,
    ERROR_INTERNET_SEC_CERT_REVOKED = 12170,
  }
}
