/*
 * Wraps one PkiCertificateItem for display by copying its names, purposes and validity dates into
 * bindable properties once, in the constructor. PKIAuthenticationDlgViewModel creates one of these
 * for each listed certificate and marks the chosen one through IsSelectedOnUI.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  internal class PKICertificateViewModel : ViewModelBase
  {
    private PkiCertificateItem _pkiCertificateItem;
    private string _issuedToSimpleName = null;
    private string _issuedToUpnName = null;
    private string _issuerByName = null;
    private string _intendedPurposes = null;
    private string _dialogExpiration = null;
    private string _toolTipExpiration = null;
    private bool _isSelectedOnUI = false;

    public PKICertificateViewModel(PkiCertificateItem cert)
    {
      _pkiCertificateItem = cert;
      IssuedToSimpleName = cert.IssuedToSimple;
      // Falls back to the simple name when the certificate's UPN is null or empty, so this field
      // shows the simple name in that case.
      IssuedToUpnName = !string.IsNullOrEmpty(cert.IssuedToUPN) ? cert.IssuedToUPN : cert.IssuedToSimple;
      IssueByName = cert.IssuedBy;
      IntendedPurposes = cert.IntendedPurposes;
      ToolTipExpiration = String.Format(SignOnRes.EffectiveToolTip,cert.EffectiveDateTime, cert.ExpirationDateTime);
      // Splitting with a null separator splits on whitespace, so element 0 keeps only the text
      // before the first space, such as the date part of a date-and-time string; the tooltip above
      // keeps the full strings.
      DialogExpiration = string.Format(SignOnRes.DisplayCertificateDateFormat, cert.EffectiveDateTime.Split((char[])null)[0], cert.ExpirationDateTime.Split((char[])null)[0]); 
    }

    public string IssuedToSimpleName
    {
      get
      {
        return _issuedToSimpleName;
      }
      set
      {
        SetProperty(ref _issuedToSimpleName, value, () => IssuedToSimpleName);
      }
    }

    public string IssuedToUpnName
    {
      get
      {
        return _issuedToUpnName;
      }
      set
      {
        SetProperty(ref _issuedToUpnName, value, () => IssuedToUpnName);
      }
    }

    public string IssueByName
    {
      get
      {
        return _issuerByName;
      }
      set
      {
        SetProperty(ref _issuerByName, value, () => IssueByName);
      }
    }
    public string IntendedPurposes
    {
      get
      {
        return _intendedPurposes;
      }
      set
      {
        SetProperty(ref _intendedPurposes, value, () => IntendedPurposes);
      }
    }

    public string DialogExpiration
    {
      get
      {
        return _dialogExpiration;
      }
      set
      {
        SetProperty(ref _dialogExpiration, value, () => DialogExpiration);
      }
    }

    public string ToolTipExpiration
    {
      get
      {
        return _toolTipExpiration;
      }
      set
      {
        SetProperty(ref _toolTipExpiration, value, () => ToolTipExpiration);
      }
    }

    /// <summary>
    /// Holds the source item, including the full X509Certificate2 that the dialog's OK and
    /// view-certificate commands read.
    /// </summary>
    public PkiCertificateItem DataStoreItem
    {
      get
      {
        return _pkiCertificateItem;
      }
      set
      {
        SetProperty(ref _pkiCertificateItem, value, () => DataStoreItem);
      }
    }
    /// <summary>
    /// Set to true by the dialog view model's ListSelectedItem setter for the new selection and
    /// cleared on the previous one; the dialog's CreateEnabled reads it.
    /// </summary>
    public bool IsSelectedOnUI
    {
      get
      {
        return _isSelectedOnUI;
      }
      set
      {
        SetProperty(ref _isSelectedOnUI, value, () => IsSelectedOnUI);
      }
    }
  }
}
