/*
 * View model for a dialog that either adds a portal connection or edits an existing one. The
 * constructor picks edit mode when it is given a URL and keeps the original URL, alias and
 * reverse-proxy flag so later changes can be compared against them. Each setter for URL, alias or
 * reverse proxy reruns CheckOKEnabled. OnOK normalizes the URL, records the reverse-proxy choice,
 * then adds or edits the portal through the portal manager. On failure it shows the error message;
 * on success it sets DialogResult to true.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
	internal class PortalConnectionViewModel : ViewModelBase
	{
		private string _portalUrl = "";
		private string _portalUrlBeforEditing = "";
		private string _portalAlias = "";
		private string _portalAliasBeforeEditing = "";
      private bool _editMode;
		private bool _okEnabled;
		private bool _isAddingPortal;
		private bool? _dialogResult;
      private bool _portalHasReverseProxy;
		private bool _portalHasReverseProxyBeforeEditing;
		private bool _isElraVoApplication = true;
      private bool _hasAlias;
      private bool _isUriEditable = true;

		internal PortalConnectionViewModel(string portalURL = "", string portalAlias = "", bool hasAlias = false,
			bool isUriEditable = true)
		{
			// A null or empty URL means add mode, and the remaining arguments are then ignored.
			if (!string.IsNullOrEmpty(portalURL))
			{
				_editMode = true;
				_portalUrlBeforEditing = portalURL;
				PortalUrl = portalURL;

				// The original reverse-proxy state is read from the stored setting for this URL,
				// not passed in by the caller.
				_portalHasReverseProxy = ReverseProxyAuthenticationManager.IsReverseProxyEnabledForPortal(portalURL);
				_portalHasReverseProxyBeforeEditing = _portalHasReverseProxy;

				_portalAliasBeforeEditing = portalAlias;
				// Setting PortalUrl first runs CheckOKEnabled while the alias is still empty, so
				// OK is off until this line brings the alias in and recomputes it.
				PortalAlias = portalAlias;

				_hasAlias = hasAlias;
				_isUriEditable = isUriEditable;
			}
			else
			{
				_editMode = false;
			}

			_isElraVoApplication = FrameworkApplication.IsRunningAsProProductType(ProProductType.Pro);
		}


		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool OKEnabled
		{
			get { return _okEnabled; }
			set
			{
				SetProperty(ref _okEnabled, value, () => OKEnabled);
			}
		}

		public bool IsAddingPortal
		{
			get { return _isAddingPortal; }
			set
			{
				SetProperty(ref _isAddingPortal, value, () => IsAddingPortal);
			}
		}

		public bool EditMode => _editMode;

		/// <summary>
		/// In add mode the URL is always editable; in edit mode it is editable only when the caller
		/// allowed it.
		/// </summary>
		public bool AllowEditUrl => !_editMode || _isUriEditable;


		public string PortalUrl
		{
			get { return _portalUrl; }
			set
			{
				SetProperty(ref _portalUrl, value, () => PortalUrl);
				CheckOKEnabled();
			}
		}

		public string PortalAlias
		{
			get { return _portalAlias; }
			set
			{
				SetProperty(ref _portalAlias, value, () => PortalAlias);
				CheckOKEnabled();
			}
		}

		public string PortalUITitle => _editMode ? Resources.EditPortalTitle : Resources.AddPortal;

		public bool PortalHasReverseProxy
		{
			get { return _portalHasReverseProxy; }
			set
			{
				SetProperty(ref _portalHasReverseProxy, value, () => PortalHasReverseProxy);
				CheckOKEnabled();
			}
		}
		public bool IsElraVoApplication
		{
			get { return _isElraVoApplication; }
			set
			{
            SetProperty(ref _isElraVoApplication, value, () => IsElraVoApplication);
			}
		}

		public async void OnOK()
		{
			if (!OKEnabled)
			{
				return;
			}

			Tuple<bool, string> returnValue = new Tuple<bool, string>(true, "");

			// Assigning through the property stores the formatted URL and reruns CheckOKEnabled.
			// The lines below then disable OK so the command cannot start again while the awaits
			// are running.
			PortalUrl = Util.GetFormattedUrl(PortalUrl).Item2;

			OKEnabled = false;
			IsAddingPortal = true;
            ReverseProxyAuthenticationManager.SetReverseProxyAuthSessionPortalRegkey(PortalUrl, PortalHasReverseProxy);
			if (PortalHasReverseProxy)
			{
				ReverseProxyAuthenticationManager.ReverseProxyAuthSession(PortalUrl, this);
			}

			PortalManager portalManager = CoreModule.Current.GetPortalManager();

			if (_editMode)
			{
				//if the url is changed
				if (_portalUrl != _portalUrlBeforEditing)
				{
					returnValue = await portalManager.EditPortalAsync(_portalUrlBeforEditing, PortalUrl);
				}

            //if the alias (not the url) is changed, or we've changed our portal URL and it had an
            //alias associated with it
            if (returnValue.Item1
               && ((_portalAlias != _portalAliasBeforeEditing) ||
               (_portalUrl != _portalUrlBeforEditing && _hasAlias)))
            {
               await ((IInternalCoreModule)CoreModule.Current).GetSignOn().SetPortalAliasAsync(_portalUrl, PortalAlias);
            }

			}
			else
			{
				returnValue = await portalManager.AddPortalAsync(PortalUrl);
			}

			OKEnabled = true;
			IsAddingPortal = false;
         ReverseProxyAuthenticationManager.SetReverseProxyAuthSessionPortalRegkey(PortalUrl, PortalHasReverseProxy);

			// On failure the dialog stays open with OK enabled again, so the user can correct the
			// input and retry.
			if (!returnValue.Item1)
			{
				MessageBox.Show(returnValue.Item2, SignOnRes.PortalManagerMessageBoxCaption);
			}
			else
			{
				DialogResult = true;
			}
		}

		private void CheckOKEnabled()
		{
			if (string.IsNullOrEmpty(_portalUrl))
			{
				OKEnabled = false;
				return;
			}

			if (_editMode)
			{
				// In edit mode both URL and alias must be non-empty and something must differ from
				// the original values. For example, if the URL and alias are unchanged but the
				// reverse proxy goes from false to true, OK is enabled.
				OKEnabled = !string.IsNullOrEmpty(_portalUrl) && !string.IsNullOrEmpty(_portalAlias) &&
							(((_portalUrlBeforEditing != _portalUrl) || (_portalAliasBeforeEditing != _portalAlias)) 
								|| PortalHasReverseProxy != _portalHasReverseProxyBeforeEditing);
			}
			else
			{
				OKEnabled = true;
			}
		}
	}
}
