namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// The token of a signed-on portal user, with what a request needs beside it (SignOn.GetTokenCredentials).
  /// </summary>
  public class SignOnCredentials
  {
    public string Token { get; set; }
    public string Referer { get; set; }
    /// <summary>When the token expires, as the native sign-on service gives it.</summary>
    public int Expriration { get; set; }
    public string UserName { get; set; }
    public bool IsSSLEnabled { get; set; }
  }
}
