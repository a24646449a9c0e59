/*
 * Backs a server connection dialog that also records where publishing content is staged. On
 * construction it resolves a default staging folder, either from the current user's registry or
 * from a per-product folder under local application data. It also captures the main window handle,
 * which parents the folder browser. The view switches between the default folder and a chosen one
 * through OnCheckUseDefaultStagingFolder and OnBrowse. OnOK copies both staging values onto the
 * shared ServerConnection and then hands off to the base class's connect-and-save routine.
 */
using System;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using System.Windows.Interop;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework.Dialogs;
using System.IO;
using Properties = ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Catalog
{
	internal class AGSPublisherConnectionViewModel : ServerConnectionViewModel
	{
		private string _stagingFolder = string.Empty;
		/// <summary>
		/// These starting values (default on, read-only, browse off) match what
		/// OnCheckUseDefaultStagingFolder sets when the default is checked.
		/// </summary>
		private bool _useDefaultStagingFolder = true;
		private bool _stagingFolderReadonly = true;
		private bool _browseEnabled;

		// handle of the caller window
		private IntPtr _ownerHandle;

		public AGSPublisherConnectionViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
			: base(serverConnMgr, serverConn, callback)
		{
			// The staging folder is filled before the window handle is read, so StagingFolder
			// already holds a path when the view first binds. The handle is captured once here and
			// reused by every OnBrowse.
			GetDefaultStagingFolder();
			Window window = Application.Current.MainWindow;
			_ownerHandle = new WindowInteropHelper(window).Handle;
		}

		public string StagingFolder
		{
			get { return _stagingFolder; }
			set
			{
				SetProperty(ref _stagingFolder, value, () => StagingFolder);
			}
		}

		public bool UseDefaultStagingFolder
		{
			get { return _useDefaultStagingFolder; }
			set
			{
				SetProperty(ref _useDefaultStagingFolder, value, () => UseDefaultStagingFolder);
			}
		}

		public bool StagingFolderReadonly
		{
			get { return _stagingFolderReadonly; }
			set
			{
				SetProperty(ref _stagingFolderReadonly, value, () => StagingFolderReadonly);
			}
		}

		public bool BrowseEnabled
		{
			get { return _browseEnabled; }
			set
			{
				SetProperty(ref _browseEnabled, value, () => BrowseEnabled);
			}
		}


		/// <summary>
		/// BrowseEnabled is always the inverse of StagingFolderReadonly, so a folder can be browsed
		/// or edited only while the default is off.
		/// </summary>
		public void OnCheckUseDefaultStagingFolder()
		{
			this.BrowseEnabled = !this.UseDefaultStagingFolder;
			this.StagingFolderReadonly = this.UseDefaultStagingFolder;
		}

		public void OnBrowse()
		{
			BrowseForFolder dlg = new BrowseForFolder();
			string folder = dlg.SelectFolder(Properties.Resources.SelectStagingFolder, Properties.Settings.Default.FolderConnectionBrowserLocation, _ownerHandle);
			// A cancelled dialog returns null or empty, which leaves the current folder unchanged.
			if (!string.IsNullOrEmpty(folder))
			{
				this.StagingFolder = folder;
			}
		}

		public void OnOK()
		{
			CIMProjectServerConnection srvrConn = this.ServerConnection;
			srvrConn.StagingFolder = this.StagingFolder;
			srvrConn.UseDefaultStagingFolder = this.UseDefaultStagingFolder;

			OnOKInternal();
		}

		private void GetDefaultStagingFolder()
		{
			string stagingFolder = string.Empty;
			RegistryKey publishingReg = Registry.CurrentUser.OpenSubKey(@"software\ESRI\Publishing");
			if (publishingReg != null)
			{
				stagingFolder = (string)publishingReg.GetValue("Staging");
				publishingReg.Close();
			}
			if (string.IsNullOrEmpty(stagingFolder))
			{
				stagingFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				// With product ID P this yields <LocalAppData>\ESRI\P\Staging. The folder is
				// created if absent, so the stored path exists.
				stagingFolder = stagingFolder + @"\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\Staging";
				if (!Directory.Exists(stagingFolder))
				{
					Directory.CreateDirectory(stagingFolder);
				}
			}
			this.StagingFolder = stagingFolder;
		}
	}
}
