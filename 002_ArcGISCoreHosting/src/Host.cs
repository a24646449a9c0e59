using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace ArcGIS.Core.Hosting
{
  /// <summary>
  /// Static entry point for a standalone 64-bit process: finds the installed product, loads its
  /// native libraries, takes a license and starts the add-in manager. Call Initialize once, before
  /// any other product API.
  /// </summary>
  public class Host
  {
    private const string CORE_HOST_THREAD = "esri_CoreHostThread";

    public enum LicenseProductCode
    {
      ElraVo = 0,
      ArcGISServer = 1
    }

    [DllImport("kernel32.dll")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern IntPtr LoadLibrary(string dllToLoad);

    [DllImport("AfCore.dll")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern bool ESRI_OutOfProcInitLicense();
    [DllImport("AfCore.dll")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern int ESRI_LInitServerLicensing();

    [DllImport("msi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static extern uint MsiEnumRelatedProducts(string strUpgradeCode, int reserved, int iIndex, StringBuilder productCode);
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    static extern int MsiGetProductInfo(string product, string property,
                  [Out] StringBuilder valueBuf, ref int len);
    [DllImport("kernel32.dll", SetLastError = true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static extern bool SetDllDirectory(string path);


    [DllImport("DADFLib.dll", CharSet = CharSet.Unicode)]
    private static extern void TSSetTLSValue(string varName, IntPtr value);
    [DllImport("DADFLib.dll")]
    private static extern int InitializeAddInManagerEx(IntPtr hook, [MarshalAs(UnmanagedType.LPWStr)] string langID, int mode);
    [DllImport("DADFLib.dll")]
    private static extern int ShutdownAddInManager();

    internal Host()
    {
    }
    #region static members

    public static void Initialize()
    {
      Host.InitializeInternal(LicenseProductCode.ElraVo);
    }

    public static void Initialize(LicenseProductCode licenseProdCode)
    {
      Host.InitializeInternal(licenseProdCode);
    }    

    static void InitializeInternal(LicenseProductCode licProductCode)
    {
      // The product's native libraries are 64-bit only, so a 32-bit process could never load them;
      // failing here gives a clear message instead of a load error later.
      if (IntPtr.Size != 8)
        throw new Exception("Host must be a 64 bit executable.  Check target platform.");

      //Note...we only correctly support 64 bit ArcGIS Pro install.  32 bit no longer supported.

      string proCode = (licProductCode == LicenseProductCode.ArcGISServer)
                ? "{9284B45B-09A6-4841-BB19-0017270988A7}"
                : "{353C8253-C237-46A7-9124-88EFBF4A0C3E}";

      var ninstalledProduct = new Exception((licProductCode == LicenseProductCode.ArcGISServer)
                              ? "Could not find a valid ArcGIS Server installation on this machine." : "Could not find a valid ElraVo installation on this machine.");

      // A product code in braces is 38 characters plus the terminator, so 64 leaves room to spare.
      StringBuilder relatedProductCode = new StringBuilder(64); // Guid length = 39 including curly braces (always same length), but make buffer extra big. 
      // Index 0 takes only the first related product found; any nonzero result, not just
      // no-more-items, counts as not installed.
      var resultCode = MsiEnumRelatedProducts(proCode, 0, 0, relatedProductCode);

      if (resultCode != 0) //NO_MORE_ITEMS
        throw ninstalledProduct;

      // pathLen is passed by reference and holds the result length afterward, so read the path
      // from sbPath, not from this value.
      int pathLen = 260;// maximum path length in Windows OS 
      StringBuilder sbPath = new StringBuilder(pathLen);
      MsiGetProductInfo(relatedProductCode.ToString(), "InstallLocation", sbPath, ref pathLen);

      var arcgisLocation = sbPath.ToString();

      // An empty location means the product entry exists but gives no folder, so it is treated
      // like no install.
      if (String.IsNullOrEmpty(arcgisLocation))
        throw ninstalledProduct;

      //server location is different than ArcGIS desktop bin
      string productLocationBin = (licProductCode == LicenseProductCode.ArcGISServer)
                                      ? @"framework\runtime\ArcGIS\bin" : "bin";

      var arcgisBin = Path.Combine(arcgisLocation, productLocationBin);

      if (!Directory.Exists(arcgisBin))
        throw ninstalledProduct;

      // Set before any native call so that DADFLib.dll, AfCore.dll and their dependencies resolve
      // from the product bin folder.
      Host.SetDllDirectory(arcgisBin);

      // Loading by full path before the first P/Invoke binds the DllImport entries to this copy of
      // DADFLib.dll.
      var h = LoadLibrary(Path.Combine(arcgisBin, "DADFLib.dll"));
      if (h == IntPtr.Zero)
        throw ninstalledProduct;

      LicenseProductCode licToTry = licProductCode;
      bool licOk = false;
      if (licToTry == LicenseProductCode.ArcGISServer)
      {
        // Server licensing reports success as 0, while the desktop call returns true on success.
        if (Host.ESRI_LInitServerLicensing() == 0)
          licOk = true;
      }
      else
      {
        if (Host.ESRI_OutOfProcInitLicense())
          licOk = true;
      }

      if (!licOk)
        throw new Exception("Could not initialize an ArcGIS license.");


      #region Host initialize

      //initialize the AddInManager in the host
      //Look up the custom locale from the registry, if one was found this will override the UILang specified below
      CultureInfo uiLang = CultureInfo.CurrentUICulture;
      string customLocale = Host.CheckCustomLocale();
      //If the custom locale is not empty, then attempt to look up the CultureInfo for that locale, and use that lookup for the UILang.  Otherwise fall back into the passed in CultureInfo.CurrentUIlanguage (since we don't know if the custom locale is valid).
      if (!string.IsNullOrEmpty(customLocale))
      {
        // CheckCustomLocale only returns names found among the known cultures, so this constructor
        // gets a listed name.
        uiLang = new CultureInfo(customLocale);
      }
      // The third argument is mode 0; the language passed is the culture's name.
      Host.InitializeAddInManagerEx(IntPtr.Zero, uiLang != null ? uiLang.Name : "en-us", 0);

      // Marks the thread that ran Initialize as the core host thread in the native thread-local
      // store; the flag is set only after licensing and the add-in manager succeed.
      Host.TSSetTLSValue(CORE_HOST_THREAD, new IntPtr(1));
      #endregion
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static void ShutdownAddinManager()
    {
      Host.ShutdownAddInManager();
    }
    #endregion

    /// <summary>
    /// Returns the ELRAVO_UILANGID value from the current user's Software\ESRI key only if it
    /// exactly matches a known culture name; otherwise returns an empty string, so a bad value
    /// falls back to the current UI culture.
    /// </summary>
    internal static string CheckCustomLocale()
    {
      //A custom locale is set by the user using custom.bat as well as some values within the registry.  Will
      //have to do with what language we load for given the lcoal and what code-page we use.
      var myCustomLocale = string.Empty;

      //check for costom locale set my user...
      var esriKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI");
      if (esriKey != null)
      {
        var keyObj = esriKey.GetValue("ELRAVO_UILANGID");
        if (keyObj != null)
        {
          //has to be valid
          var cultureName = keyObj.ToString();
          var culture = CultureInfo.GetCultures(CultureTypes.AllCultures);
          // The comparison is exact and case-sensitive, so a value differing only in case is
          // ignored.
          if (culture.Any(arcCulture => arcCulture.Name == cultureName))
          {
            //good to go!
            myCustomLocale = cultureName;
          }
        }
        esriKey.Close();
      }
      return myCustomLocale; //will be empty string if none specified
    }

  }
}
