/*
 * Checks that the PKI sign-in view model's private client-certificate test accepts an ordinary
 * certificate with client authentication usage but rejects a certificate authority's certificate
 * with the same usage. The certificates are self-signed in memory, and the method is reached
 * through reflection.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using ArcGIS.Desktop.Core;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class PKIAuthenticationTests
  {
    private static X509Certificate2 Certificate(bool certificateAuthority)
    {
      using (var key = ECDsa.Create())
      {
        var request = new CertificateRequest("CN=Test", key, HashAlgorithmName.SHA256);
        // This OID is the client authentication extended key usage, so both test certificates name
        // it and differ only in their basic constraints.
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.2") }, false));
        request.CertificateExtensions.Add(new X509BasicConstraintsExtension(certificateAuthority, false, 0, true));
        // Validity runs from a day before now to a day after, so neither certificate is expired or
        // not yet valid.
        return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
      }
    }

    // The sign-in dialog lists client authentication certificates from the personal store, but not
    // a certificate authority's certificate that also names client authentication.
    [Fact]
    public void CertificateAuthorityIsNotListedForClientAuthentication()
    {
      var vm = new PKIAuthenticationDlgViewModel("portal.example.com");
      // GetMethod returns null if the private method is renamed, and the Invoke calls below then
      // throw.
      var isClientCertificate = typeof(PKIAuthenticationDlgViewModel).GetMethod("IsClientAuthenticationCertificate", BindingFlags.NonPublic | BindingFlags.Instance);

      Assert.True((bool)isClientCertificate.Invoke(vm, new object[] { Certificate(false) }));
      Assert.False((bool)isClientCertificate.Invoke(vm, new object[] { Certificate(true) }));
    }
  }
}
