/*
 * Lets the user pick a data workspace and enter, test and save a login for it. InitializeAsync
 * loads the workspaces flagged Individual from the ConfigurationManager for the given path, sorts
 * them by name behind a blank placeholder entry, and then builds the commands. Choosing a
 * workspace clears the login fields and, for a real entry, loads any stored login for the current
 * workflow user. The loginExists, loginChanged and connectionSuccesful flags are shared by the
 * property setters and both commands, and they decide when Test and OK can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Framework;
using ConfigurationManager = ArcGIS.Desktop.Workflow.Models.ConfigurationManager;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
	class DataWorkspaceConnectionViewModel : 
		ViewModelBase, IDisposable
    {
 		#region Fields

		string path;

		List<DataWorkspaceInfo> dataWorkspaces;
		DataWorkspaceInfo selectedDataWorkspace;
		bool dataWorkspaceSelected;
		bool loginExists;
		bool loginChanged;
		bool connectionSuccesful;

		#endregion

		#region Initialization

		public async Task InitializeAsync(string path)
		{
			this.path = path;

			// Loading selects the placeholder, which clears the fields, and this happens while
			// OKCommand and TestConnCommand are still null.
			await InitializeDataWorkspacesAsync(path);

			InitializeCommands();
		}

		#endregion

 		#region Properties

		// Data Workspace Settings

		public List<DataWorkspaceInfo> DataWorkspaces
		{
			get
			{
				return dataWorkspaces;
			}
			set
			{
				SetProperty(ref dataWorkspaces, value, () => DataWorkspaces);
			}
		}

		public DataWorkspaceInfo SelectedDataWorkspace
		{
			get
			{
				return selectedDataWorkspace;
			}
			set
			{
				SetProperty(ref selectedDataWorkspace, value, () => SelectedDataWorkspace);
				// The placeholder has an empty ID, so choosing it marks nothing as selected; any
				// entry with an ID starts the login load.
				DataWorkspaceSelected = !string.IsNullOrEmpty(value.ID);
			}
		}

		public bool DataWorkspaceSelected
		{
			get
			{
				return dataWorkspaceSelected;
			}
			set
			{
				SetProperty(ref dataWorkspaceSelected, value, () => DataWorkspaceSelected);
				// The fields are cleared on every change, including a switch between two real
				// workspaces, before the new login is fetched.
				ClearDialog();

				if (DataWorkspaceSelected)
				{
					// The task is not awaited, so the setter returns before the stored login
					// arrives; failures are handled inside that method.
					InitializeDataWorkspaceLoginAsync(SelectedDataWorkspace);
				}
			}
		}

		async Task InitializeDataWorkspacesAsync(string path)
		{
			var dataWorkspaces = (await WorkflowModule.GetManager<ConfigurationManager>(path)
				.GetDataWorkspacesAsync(false))
				.Where(dw => dw.Value.Individual).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			DataWorkspaces = dataWorkspaces.Values.OrderBy(x => x.Name).ToList();

			// The placeholder is inserted at index 0 after sorting, so it stays first whatever the
			// names are and is selected by default.
			DataWorkspaces.Insert(0, new DataWorkspaceInfo("", Properties.Resources.NoDataWorkspaceSelected, "", true, false));
			SelectedDataWorkspace = DataWorkspaces.FirstOrDefault();
		}

		// Text Boxes

		System.Nullable<bool> _dialogResult;
		public System.Nullable<bool> DialogResult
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

		bool _okEnabled;
		public bool OKEnabled
		{
			get
			{
				return _okEnabled;
			}
			set
			{
				SetProperty(ref _okEnabled, value, () => OKEnabled);
			}
		}

		System.Security.SecureString _userPassword;
		public System.Security.SecureString UserPassword
		{
			get
			{
				return _userPassword;
			}
			set
			{
				SetProperty(ref _userPassword, value, () => UserPassword);

				// Any edit to the credentials marks the login as changed and voids an earlier
				// successful test, so OK tests again.
				loginChanged = true;
				connectionSuccesful = false;
			}
		}

		string _userName;
		public string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				SetProperty(ref _userName, value, () => UserName);

				loginChanged = true;
				connectionSuccesful = false;
			}
		}

		bool _isInitialized;
		public bool IsInitialized
		{
			get
			{
				return _isInitialized;
			}
			set
			{
				SetProperty(ref _isInitialized, value, () => IsInitialized);
			}
		}

        #endregion

		#region Dialog Commands

		private async Task InitializeDataWorkspaceLoginAsync(DataWorkspaceInfo dataWorkspaceInfo)
		{
			if (dataWorkspaceInfo == null)
			{
				return;
			}

			var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);

			try
			{
				var tuple = await configManager.GetDataWorkspaceLoginAsync(dataWorkspaceInfo.ID, WorkflowModule.GetWorkflowUsername(path));
				UserName = tuple?.Item1;
				UserPassword = tuple?.Item2;

				IsInitialized = true;
				// Setting UserName and UserPassword above set loginChanged, so the flags are reset
				// after them; a stored user name counts as an existing login.
				loginExists = !string.IsNullOrEmpty(tuple?.Item1);
				loginChanged = false;
				connectionSuccesful = false;
			}
			catch (Exception ex)
			{
				// Turning the selection flag off clears the fields again.
				DataWorkspaceSelected = false;
				DialogHelper.ShowDialog(Resources.Error, ex.Message, MessageType.Error);
			}
		}

		private void ClearDialog()
		{
			IsInitialized = false;

			UserName = null;
			UserPassword = null;

			IsInitialized = true;
			IsInitialized = false;
			// loginChanged is reset last because nulling UserName and UserPassword set it.
			loginChanged = false;
		}

		private bool TextBoxesEmpty
		{
			get
			{
				return UserPassword == null || UserPassword.Length == 0 || string.IsNullOrEmpty(UserName);
			}
		}

		public static SecureString ToSecureString(string str)
		{
			var s = new SecureString();
			foreach (char c in str)
			{
				s.AppendChar(c);
			}
			return s;
		}

		public static IntPtr ToIntPtr(SecureString value)
		{
			return Marshal.SecureStringToBSTR(value);
		}

		/// <summary>
		/// Copies the secure string into an unmanaged BSTR, reads it back as a managed string, and
		/// zeroes and frees the BSTR in finally even when reading throws; null gives an empty
		/// string.
		/// </summary>
		public static string SecureStringToString(SecureString value)
		{
			if (value == null)
				return string.Empty;

			IntPtr valuePtr = IntPtr.Zero;
			try
			{
				valuePtr = Marshal.SecureStringToBSTR(value);
				return Marshal.PtrToStringUni(valuePtr);
			}
			finally
			{
				Marshal.ZeroFreeBSTR(valuePtr);
			}
		}
		#endregion

 		#region Commands

		// OK

		ArcGIS.Desktop.Framework.RelayCommand _okCommand;
		public ArcGIS.Desktop.Framework.RelayCommand OKCommand
		{
			get
			{
				return _okCommand;
			}
			private set
			{
				SetProperty(ref _okCommand, value, () => OKCommand);
			}
		}

		ArcGIS.Desktop.Framework.RelayCommand _testConnCommand;
		public ArcGIS.Desktop.Framework.RelayCommand TestConnCommand
		{
			get
			{
				return _testConnCommand;
			}
			private set
			{
				SetProperty(ref _testConnCommand, value, () => TestConnCommand);
			}
		}

		void InitializeCommands()
		{
			OKCommand = new ArcGIS.Desktop.Framework.RelayCommand(
				async () =>
				{
					var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);
					try
					{
						// A login that has already passed Test since its last edit is not tested
						// again.
						var success = connectionSuccesful;

						if (!success)
						{
							success = await configManager.TestDataWorkspaceLoginAsync(SelectedDataWorkspace.ID, UserName,
								UserPassword, false);
						}

						if (success)
						{

							await configManager.AddDataWorkspaceLoginAsync(SelectedDataWorkspace.ID,
								WorkflowModule.GetWorkflowUsername(path), UserName,
								UserPassword, loginExists);
						}
						else
						{
							DialogHelper.ShowDialog(Resources.ConnectionFailed, Resources.BadLogin, MessageType.Error);
							return;
						}

						// Runs only after a passed test and a saved login, so a failed test keeps
						// the dialog open.
						DialogResult = true;
					}
					catch (Exception e)
					{
						DialogHelper.ShowDialog(Resources.ConnectionFailed, e.Message, MessageType.Error);
					}
				},
				() =>
				{
					// OK is available only after the user has edited the credentials since the
					// last load or clear.
					return loginChanged;
				}, true, false);
			
			TestConnCommand = new ArcGIS.Desktop.Framework.RelayCommand(
				async () =>
				{
					// e is true only for a loaded login that is still unedited; the test inside OK
					// always passes false in this place.
					var e = loginExists && !loginChanged;

					var configManager = WorkflowModule.GetManager<ConfigurationManager>(path);
					try
					{
						connectionSuccesful = await configManager.TestDataWorkspaceLoginAsync(selectedDataWorkspace.ID, UserName, UserPassword, e);
						if (connectionSuccesful)
						{
							DialogHelper.ShowDialog(Resources.Success, Resources.ConnectionSucceeded, MessageType.Information);
						}
						else
						{
							DialogHelper.ShowDialog(Resources.ConnectionFailed, Resources.BadLogin, MessageType.Error);
						}
					}
					catch (Exception ex)
					{
						DialogHelper.ShowDialog(Resources.ConnectionFailed, ex.Message, MessageType.Error);
					}

				},
				() =>
				{
					// Test needs both fields filled, a login that is new, edited or stored, and no
					// success since the last edit.
					return !TextBoxesEmpty &&
						   (loginChanged || loginExists) &&
						   !connectionSuccesful;
				}, true, false);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// The null checks let Dispose run before InitializeAsync has built the commands, or
			// run twice.
			if (OKCommand != null)
			{
				OKCommand.Disconnect();
				OKCommand = null;
			}

			if (TestConnCommand != null)
			{
				TestConnCommand.Disconnect();
				TestConnCommand = null;
			}
		}

		#endregion
	}
}
