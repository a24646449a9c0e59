/*
 * Reads this machine's identifiers through native functions, formats them as the text for the
 * machine ID window, and offers a command that saves that text to a .txt file. Each read of
 * IDContent calls every native function again, rebuilds the text and stores it in _IdContent.
 * SaveMachineIDs writes that stored text, so it saves whatever the last read of IDContent
 * produced.
 */
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using System.IO;
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  internal class MachineIDsViewModel
  {
    #region Private Members
    private string _IdContent;

    /// <summary>
    /// Each native call writes at most nMaxCount characters into buf and returns a one-byte bool
    /// saying whether a value was written; the imports below follow the same pattern.
    /// </summary>
    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetMAC")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetMAC([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetHostname")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetHostname([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetIPAddress")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetIPAddress([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetDomain")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetDomain([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetUMN1")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetUMN1([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetUMN2")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetUMN2([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetUMN3")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetUMN3([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);

    [DllImport("AfCore.dll", EntryPoint = "ESRI_MACHINE_GetUMN5")]
    [return: MarshalAs(UnmanagedType.I1)]
    internal static extern bool ESRI_MACHINE_GetUMN5([Out][MarshalAs(UnmanagedType.LPWStr)] StringBuilder buf, int nMaxCount);
    #endregion

    #region Public Properties
    public string IDContent
    {
      get
      {
        // One 1024-character buffer serves every call; a value is copied only when its call
        // returns true, so a failed call leaves its string empty instead of taking an earlier
        // value.
        StringBuilder buffer = new StringBuilder(1024);
        string strMAC = "";
        string strHostName = "";
        string strIPAddress = "";
        string strDomain = "";
        string strUMN1 = "";
        string strUMN2 = "";
        string strUMN3 = "";
        string strUMN5 = "";

        if (ESRI_MACHINE_GetMAC(buffer, 1024))
        {
          strMAC = buffer.ToString();
        }
        if (ESRI_MACHINE_GetHostname(buffer, 1024))
        {
          strHostName = buffer.ToString();
        }
        if (ESRI_MACHINE_GetIPAddress(buffer, 1024))
        {
          strIPAddress = buffer.ToString();
        }
        if (ESRI_MACHINE_GetDomain(buffer, 1024))
        {
          strDomain = buffer.ToString();
        }
        if (ESRI_MACHINE_GetUMN1(buffer, 1024))
        {
          strUMN1 = buffer.ToString();
        }
        if (ESRI_MACHINE_GetUMN2(buffer, 1024))
        {
          strUMN2 = buffer.ToString();
        }
        if (ESRI_MACHINE_GetUMN3(buffer, 1024))
        {
          strUMN3 = buffer.ToString();
        }
        if (ESRI_MACHINE_GetUMN5(buffer, 1024))
        {
          strUMN5 = buffer.ToString();
        }
        
        // The first four values fill the MachineIDContent format in this order: MAC, host name, IP
        // address, domain.
        _IdContent = string.Format(LicensingRes.MachineIDContent, strMAC, strHostName, strIPAddress, strDomain);
        if (!String.IsNullOrEmpty(strUMN3))
        {
          _IdContent += "\r\n" + string.Format(LicensingRes.MachineUMN3, strUMN3);
        }
        if (!String.IsNullOrEmpty(strUMN5))
        {
          _IdContent += "\r\n" +string.Format(LicensingRes.MachineUMN5, strUMN5);
        }
        // UMN1 and UMN2 are added only when UMN3 and UMN5 are both empty; a non-empty UMN5 with an
        // empty UMN3 adds just the UMN5 line after the base text.
        if (String.IsNullOrEmpty(strUMN5) && String.IsNullOrEmpty(strUMN3))
        {
          if (!String.IsNullOrEmpty(strUMN1))
          {
            _IdContent += "\r\n" + string.Format(LicensingRes.MachineUMN1, strUMN1);
          }
          if (!String.IsNullOrEmpty(strUMN2))
          {
            _IdContent += "\r\n" + string.Format(LicensingRes.MachineUMN2, strUMN2);
          }
        }
        
        // The text is stored in _IdContent, so SaveMachineIDs can write it later.
        return _IdContent;
      }
    }
    #endregion

    #region Commands
    /// <summary>
    /// A new command is built on every read of this property.
    /// </summary>
    public ICommand SaveCmd
    {
      get
      {
        return new RelayCommand(() =>
        {
          SaveMachineIDs();
        }, false);
      }
    }
    #endregion

    #region Command Handlers
    /// <summary>
    /// Writes _IdContent only when the dialog is confirmed; if IDContent was never read, _IdContent
    /// is still null.
    /// </summary>
    private void SaveMachineIDs()
    {
      var dlg = new Microsoft.Win32.SaveFileDialog()
      {
        Title = LicensingRes.MachineIDTitle,
        FileName = LicensingRes.MachineIDSaveDialogDefaultFileName,
        Filter = string.Format("{0} (*.txt)|*.txt", LicensingRes.MachineIDSaveDialogFilter)
      };

      if (dlg.ShowDialog() == true)
      {
        // File.WriteAllText creates the file or overwrites an existing one.
        File.WriteAllText(dlg.FileName, _IdContent);
      }
    }
    #endregion
  }
}
