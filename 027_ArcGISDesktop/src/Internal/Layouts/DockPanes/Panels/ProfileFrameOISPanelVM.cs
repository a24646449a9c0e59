/*
 * View model for a layout panel that edits the profile frame OIS parts selected in a layout. Query
 * reads ShowOIS from the elements. When a view is present it also reads the label and queries the
 * OIS symbol and text symbol styles by sub-element key, then runs the base query. Setters write
 * one value and commit it as a single named operation; if that fails, the error is shown and Query
 * runs again to reload the panel. Create must run before the commands are used, and Dispose
 * disconnects them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

using Resources = ArcGIS.Desktop.Internal.Layouts.Properties.Resources;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class ProfileFrameOISPanelVM : ElementPartPanelVMBase, System.ComponentModel.IDataErrorInfo
  {
		internal override void Create()
		{
			OISTextSymbolCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
			{ OnOISTextSymbol(); }, true);
			OISSymbolCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
			{ OnOISSymbol(); }, true);
		}

		public bool IsLicensed
		{
			get { return LicenseUtil.IsLicensed(LicenseCode.airport, LicenseCode.aviationcharting); }
		}

		internal override void Dispose()
		{
			if (OISSymbolCmd != null)
			{
				OISSymbolCmd.Disconnect();
				OISSymbolCmd = null;
			}
			if (OISTextSymbolCmd != null)
			{
				OISTextSymbolCmd.Disconnect();
				OISTextSymbolCmd = null;
			}
		}

		protected override object[] SelectedParts
		{
			// Yields null when the container isn't a Layout or nothing is selected; only
			// CIMProfileOIS parts are kept.
			get { return (_container as Layout)?.SelectedElementParts?.OfType<CIMProfileOIS>()?.ToArray(); }
		}

		#region Panel

		internal override string Caption
		{
			get { return Resources.SEProfileOIS; }
		}

		private string SubElement(string subElement)
		{
			// The key is the sub-element name followed by the element-part token, as passed to the
			// style query.
			string elementPart = ElementPart.GetToken(null);
			return subElement + elementPart;
		}

		internal override async Task Query()
		{
			if (_elements != null && _elements.Length >= 1)
			{
				// ShowOIS is read with or without a view; the label, symbols and base query need
				// _view.
				_showOIS = InitialValue<bool?>("ShowOIS");
				NotifyPropertyChanged("ShowOIS");
				NotifyPropertyChanged("IsShowOISEnabled");

				if (_view != null)
				{
					_oisLabel = InitialValue("OISLabel", (string)null);
					NotifyPropertyChanged("OISLabel");

					var queriedStyle = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, SubElement("oissymbol"));

					OISSymbol = queriedStyle as CIMSymbolReference;
					NotifyPropertyChanged("OISSymbol");

					queriedStyle = await Element.QueryStyleAsObjectAsync(_view, _elements, ServiceContracts.SubStyle.All, false, SubElement("oistextsymbol"));

					OISTextSymbol = queriedStyle as CIMSymbolReference;
					NotifyPropertyChanged("OISTextSymbol");

					await base.Query();
				}
			}
		}

		#endregion

		#region Profile Frame OIS

		public bool IsShowOISEnabled
		{
			// Enabled unless IsPrimary is true, so a null IsPrimary value also enables the toggle.
			get { bool? isPrimary = InitialValue<bool?>("IsPrimary"); return (isPrimary == null || !isPrimary.HasValue || !isPrimary.Value);  }
		}

		private bool? _showOIS = null;
		public bool? ShowOIS
		{
			get { return _showOIS; }
			set
			{
				// A null value is ignored, and the value is committed only when SetProperty
				// reports a change.
				if ((value != null) && value.HasValue &&
						SetProperty(ref _showOIS, value, () => ShowOIS))
				{
					Commit("ShowOIS", value.Value);
				}
			}
		}

		private string _oisLabel = null;
		public string OISLabel
		{
			get { return _oisLabel; }
			set
			{
				// The field takes an empty or null label, but only a non-empty label is committed.
				if (SetProperty(ref _oisLabel, value, () => OISLabel) && (!string.IsNullOrEmpty(_oisLabel)))
					Commit("OISLabel", value);
			}
		}

		public CIMSymbolReference OISSymbol { get; set; }

		public ArcGIS.Desktop.Framework.RelayCommand OISSymbolCmd { get; private set; }

		internal void OnOISSymbol()
		{
			SelectSubElement("oissymbol");
		}

		public CIMSymbolReference OISTextSymbol { get; set; }

		public ArcGIS.Desktop.Framework.RelayCommand OISTextSymbolCmd { get; private set; }

		internal void OnOISTextSymbol()
		{
			SelectSubElement("oistextsymbol");
		}

		#endregion

		#region Commit

		/// <summary>
		/// async void lets setters start a commit without awaiting it; CommitAsync catches its
		/// exceptions.
		/// </summary>
		private async void Commit<T>(string propName, T value)
		{
			await CommitAsync(propName, value);
		}

		private async Task CommitAsync<T>(string propName, T value)
		{
			try
			{
				WriteValue<T>(propName, value);
				await CommitAsync(Resources.OperationUpdateProfileFrameOIS, false);
			}
			catch (Exception ex)
			{
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
				// Reloading restores the panel from the elements after a failed write; errors from
				// the reload are dropped.
				try { await Query(); } catch (Exception) { }
			}
		}

		#endregion

		internal static void SelectSubElement(string token)
		{
			if (LayoutsModule.SubElements == null) return;

			SubElement se = null;
			foreach (var subElement in LayoutsModule.SubElements)
			{
				// Matches when Part begins with token, comparing the first token.Length characters
				// with case. The first match wins, and the current sub-element is left unchanged
				// when none matches.
				if (string.Compare(token, 0, subElement.Part, 0, token.Length) == 0)
				{
					se = subElement;
					break;
				}
			}
			if (se != null)
				LayoutsModule.SubElement = se;
		}
	}
}
