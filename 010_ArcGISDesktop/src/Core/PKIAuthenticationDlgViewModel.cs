/*
 * Builds the view model for choosing a client certificate for a host. The constructor reads the
 * current user's personal store, keeps certificates that are valid now and pass a
 * client-authentication test, and wraps each one as a PKICertificateViewModel. Selecting an item
 * toggles its IsSelectedOnUI flag and refreshes CreateEnabled. OK copies the chosen certificate's
 * details and sets DialogResult true. The view-certificate command shows the system certificate
 * dialog on the handle that the view supplies.
 */
using System;
using System.Collections.ObjectModel;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
  internal class PKIAuthenticationDlgViewModel : ViewModelBase
  {
    private ObservableCollection<PKICertificateViewModel> _certificatesList;

    //Internal
    private string _hostname = null;
    private string _displayText = null;
    private string _serialNumber = null;
    private string _issuer = null;
    private string _issuedToName = null;
    private bool _isOK = false;
    private IntPtr _windowHandle = IntPtr.Zero;// we give that to X509Certificate2UI.DisplayCertificate to use as the parent for it's dialog
    private PKICertificateViewModel _listSelectedItem = null;
    private RelayCommand _onOKCommand = null;
    private RelayCommand _onViewCertificateCommand = null;
    private bool? _dialogResult = null;
    private bool _rememberCertificate = false;

    internal PKIAuthenticationDlgViewModel(string hostName)
    {
      CertificatesList = new ObservableCollection<PKICertificateViewModel>();
      Hostname = hostName;
      DisplayText = string.Format(SignOnRes.PkiInstructionMsg, hostName);
      // Any exception while opening or reading the store is swallowed, so the dialog opens with
      // whatever certificates had been added so far, possibly none.
      try
      {
        // "MY" is the current user's personal certificate store; OpenExistingOnly opens it without
        // creating it if it is absent.
        X509Store store = new X509Store("MY", System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
        store.Open(OpenFlags.OpenExistingOnly);

        X509Certificate2Collection certColl;
        // Keeps certificates whose validity period covers the current local time; the false
        // argument skips chain validation, so certificates with untrusted chains can still be
        // listed.
        certColl = store.Certificates.Find(X509FindType.FindByTimeValid, DateTime.Now, false);
        X509Certificate2Collection preFilterCertColl = new X509Certificate2Collection();

        foreach (X509Certificate2 cert in certColl)
        {
          if (IsClientAuthenticationCertificate(cert))
            preFilterCertColl.Add(cert);
        }

        // Rebuilt for each certificate as the comma-separated friendly names of its enhanced key
        // usages, e.g. "Client Authentication, Secure Email"; it stays empty when the certificate
        // has no EKU extension.
        string EnhancedKeyUsages = "";
        foreach (X509Certificate2 cert in preFilterCertColl)
        {
          PkiCertificateItem item = new PkiCertificateItem();
          EnhancedKeyUsages = "";
          item.EntireX509Certificate = cert;
          item.IssuedToSimple = cert.GetNameInfo(X509NameType.SimpleName, false);
          item.IssuedToUPN = cert.GetNameInfo(X509NameType.UpnName, false);
          item.IssuedBy = cert.GetNameInfo(X509NameType.SimpleName, true);
          item.SerialNumber = cert.SerialNumber; 
          item.ExpirationDateTime = cert.GetExpirationDateString();//the date value is local to the machine
          item.EffectiveDateTime = cert.GetEffectiveDateString();
                  
          // Retrieve the value of each extension.
          foreach (X509Extension extension in cert.Extensions)
          {
            X509EnhancedKeyUsageExtension ext = extension as X509EnhancedKeyUsageExtension;
            if (ext != null)
            {
              EnhancedKeyUsages = string.Empty;
              var enumusage = ext.EnhancedKeyUsages.GetEnumerator();
              while (enumusage.MoveNext())
              {
                var usage = enumusage.Current;
                if (!string.IsNullOrEmpty(EnhancedKeyUsages))
                  EnhancedKeyUsages += ", ";
                EnhancedKeyUsages += usage.FriendlyName;
              }
            }
            
          }
          item.IntendedPurposes = EnhancedKeyUsages;

          // Added through the field, so each Add raises only a collection change; the
          // CertificatesList property change is raised once after the loop.
          _certificatesList.Add(new PKICertificateViewModel(item));
        }

        NotifyPropertyChanged("CertificatesList");
        store.Close();
      }
      catch
      {
      }
    }

    /// <summary>
    /// This is our own inhouse criteria for determining if a certificate can be used for client authentication.
    /// The problem is that certain certificates will have an EKU Extension signifying the right to use a X509Certificate for client authentication but the 
    /// certificate has other extensions making it inappropriate and tools like XCA will indicate it is a CA (Certifcate Authority) and should not be used for 
    /// provisioning member ID's
    /// </summary>
    /// <param name="cert"></param>
    /// <returns></returns>
    private bool IsClientAuthenticationCertificate(X509Certificate2 cert)
    {
      // Records which relevant extensions are present: key usage with its DigitalSignature and
      // KeyCertSign bits, EKU with whether client authentication is listed, and basic constraints
      // with the CA flag.
      bool foundEKU = false; 
      bool foundKeyUsage = false;
      bool foundDigitalSignature = false;
      bool foundKeyCertSign = false;
      bool foundServerProof = false;
      bool foundBasicConstraint = false;
      bool foundCertAuthority = false;

      foreach (var extension in cert.Extensions)
      {
        X509KeyUsageExtension usageExtension = extension as X509KeyUsageExtension;
        if (usageExtension != null)
        {
          foundKeyUsage = true;
          foundDigitalSignature =  usageExtension.KeyUsages.HasFlag(X509KeyUsageFlags.DigitalSignature);
          foundKeyCertSign =  usageExtension.KeyUsages.HasFlag(X509KeyUsageFlags.KeyCertSign);
          // Besides skipping the EKU and basic-constraint casts, continue also skips the
          // early-exit test below, which runs again on the next extension.
          continue;
        }

        X509EnhancedKeyUsageExtension ekuExtension = extension as X509EnhancedKeyUsageExtension;
        if (ekuExtension != null)
        {
          foundEKU = true;
          var Enum = ekuExtension.EnhancedKeyUsages.GetEnumerator();
          while (Enum.MoveNext())
          {
            var usage = Enum.Current;
            // 1.3.6.1.5.5.7.3.2 is the standard client authentication purpose. The search of the
            // purposes stops when it is found; the remaining extensions are still inspected.
            foundServerProof = usage.Value.Equals("1.3.6.1.5.5.7.3.2");
            if (foundServerProof)
              break;
          }
        }

        X509BasicConstraintsExtension constraintsExtension = extension as X509BasicConstraintsExtension;
        if (constraintsExtension != null)
        {
          foundBasicConstraint = true;
          foundCertAuthority = constraintsExtension.CertificateAuthority;
        }
        if (foundEKU && foundKeyUsage && foundBasicConstraint)
          break;        
      }
      // if neither the EKU Extension nor the KeyUsage Extension is present the certificate is accepted.
      if (!foundEKU && !foundKeyUsage)
        return true;

      // Either a basic-constraints CA flag or the KeyCertSign bit marks the certificate as an
      // authority, which rejects it in every rule below.
      bool foundCertAuthFlag = foundCertAuthority || foundKeyCertSign;

      // The three rules cover EKU only, key usage only, and both; each requires client
      // authentication in the EKU and DigitalSignature in the key usage, where those extensions
      // are present.
      if (!foundKeyUsage && foundEKU && foundServerProof && !foundCertAuthFlag)
        return true;

      if (foundKeyUsage && foundDigitalSignature && !foundEKU && !foundCertAuthFlag)
        return true;

      // Example: key usage DigitalSignature plus EKU client authentication and no CA flag passes
      // here; the same certificate with KeyCertSign also set has foundCertAuthFlag true and falls
      // through to false.
      if (foundKeyUsage && foundDigitalSignature && foundEKU && foundServerProof && !foundCertAuthFlag)
        return true;			
		
      return false;// all other use cases not supported
    }

    public bool RememberCertificate
    {
      get
      {
        return _rememberCertificate;
      }
      set
      {
        SetProperty(ref _rememberCertificate, value, () => RememberCertificate);
      }
    }

    public bool? DialogResult
    {
      get
      {
        return _dialogResult;
      }
      set
      {
        SetProperty(ref _dialogResult, value, () => DialogResult);
      }
    }

    /// <summary>
    /// Hostname, DisplayText, Issuer, IssuedToName, SerialNumber and IsOK set their fields without
    /// change notification, so changes made after a binding has read them are not pushed to the
    /// view.
    /// </summary>
    public string Hostname
    {
      get
      {
        return _hostname;
      }
      set
      {
        _hostname = value;
      }
    }

    public string DisplayText
    {
      get
      {
        return _displayText;
      }
      set
      {
        _displayText = value;
      }
    }

    public string Issuer
    {
      get
      {
        return _issuer;
      }
      set
      {
        _issuer = value;
      }
    }

    public string IssuedToName
    {
      get
      {
        return _issuedToName;
      }
      set
      {
        _issuedToName = value;
      }
    }

    public string SerialNumber
    {
      get
      {
        return _serialNumber;
      }
      set
      {
        _serialNumber = value;
      }
    }

    public ObservableCollection<PKICertificateViewModel> CertificatesList
    {
      get { return _certificatesList; }
      set
      {
        SetProperty(ref _certificatesList, value, () =>
          this.CertificatesList);
      }
    }
    public bool IsOK
    {
      get
      {
        return _isOK;
      }
      set
      {
        _isOK = value;
      }
    }

    /// <summary>
    /// Called when using the ok button in the dialog
    /// </summary>
    public ICommand OnOKCommand
    {
      get
      {
        if (_onOKCommand == null)
        {
          _onOKCommand = new RelayCommand(() => OnOK(), SignOn.IsInitialized, false);
        }
        return _onOKCommand;
      }
    }

    public ICommand OnViewCertificateCommand
    {
      get
      {
        if (_onViewCertificateCommand == null)
        {
          _onViewCertificateCommand = new RelayCommand(() => OnViewCertificate(), SignOn.IsInitialized, false);
        }
        return _onViewCertificateCommand;
      }
    }
    /// <summary>
    /// Expects ListSelectedItem to be set; IssuedToName receives the UPN, or the simple name when
    /// the certificate has none, as prepared by PKICertificateViewModel.
    /// </summary>
    internal void OnOK()
    {
      this.IsOK = true;
      SerialNumber = ListSelectedItem.DataStoreItem.SerialNumber;
      Issuer = ListSelectedItem.IssueByName;
      IssuedToName = ListSelectedItem.IssuedToUpnName;
      DialogResult = true;
    }

    /// <summary>
    /// Called by the view once both the window and this view model exist; OnViewCertificate uses
    /// the stored handle as the parent of its dialog.
    /// </summary>
    internal void OnWindowHandleAvailable(IntPtr windowHandle)
    {
      _windowHandle = windowHandle;
    }

    internal void OnViewCertificate()
    {
      if (ListSelectedItem.DataStoreItem.EntireX509Certificate == null)
        return;

      // When the view has supplied no handle, the application's handle is used as the parent
      // instead.
      if (_windowHandle == IntPtr.Zero)
        _windowHandle = ProApp.GetApplicationHandle();

      X509Certificate2UI.DisplayCertificate(ListSelectedItem.DataStoreItem.EntireX509Certificate, _windowHandle);
    }

    /// <summary>
    /// Has no field of its own, so the ListSelectedItem setter raises its change notification by
    /// name.
    /// </summary>
    public bool CreateEnabled
    {
      get { return ListSelectedItem != null ? ListSelectedItem.IsSelectedOnUI : false; }
    }

    public PKICertificateViewModel ListSelectedItem
    {
      get
      {
        return _listSelectedItem;
      }
      set
      {
        // Clears the flag on the previous item before the swap, so moving the selection leaves
        // only the new item flagged; setting null clears the selection and makes CreateEnabled
        // false.
        if (_listSelectedItem != null)
          _listSelectedItem.IsSelectedOnUI = false;

        SetProperty(ref _listSelectedItem, value, () =>
          this.ListSelectedItem);

        if (value != null)
          value.IsSelectedOnUI = true;

        this.NotifyPropertyChanged("CreateEnabled");
      }
    }
  }
}
