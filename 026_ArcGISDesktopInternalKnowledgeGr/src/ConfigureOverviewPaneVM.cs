/*
 * Backs a dockable pane where the user edits the overview popup for the one entity or relationship
 * type selected in the table of contents of the active knowledge graph investigation view. Pane,
 * portal and investigation events each commit pending edits with SavePendingChanges, then rebuild
 * through UpdateFromPane or UpdateConfigurePopupPane. A rebuild rechecks portal access and server
 * compatibility, then reads the type's properties, display field and saved popup on the queued
 * task. It wraps them in an OverviewOptionsPropertiesSource handed to a fresh
 * PopupsOptionsControlViewModel. At the same time QueryHelper fetches one instance of the type,
 * and its callbacks fill _sampleValues, which are attached to the options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Automation;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Popups;
using esriDataSourcesGDB;
using quaraRel;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Implements IKnowledgeGraphQueryCallback so that _queryHelper, built with this instance,
	/// reports query rows and completion back to OnQueryCallback and OnQueryDone.
	/// </summary>
	internal class ConfigureOverviewPaneVM : DockPane, IKnowledgeGraphQueryCallback
	{
		/// <summary>
		/// Child view model bound to the popup editor; each rebuild replaces it with a new instance
		/// rather than updating the existing one.
		/// </summary>
		private PopupsOptionsControlViewModel _popupOptionsViewModel;

		private bool _showUserMessage;

		private string _userMessage;

		private bool _isServerCompatible;

		private bool _canAccessPortal;

		/// <summary>
		/// Tracks whether the handlers are subscribed, so that the constructor and OnShow, which
		/// both subscribe, never register the handlers twice.
		/// </summary>
		private bool _hookedEvents;

		/// <summary>
		/// Options for the type now shown; null when no single valid type is selected, and cleared
		/// on hide after its edits are committed.
		/// </summary>
		internal OverviewOptionsPropertiesSource _options;

		/// <summary>
		/// Investigation view whose table of contents selection drives the pane; null when the
		/// active pane is not a KnowledgeGraphViewVM.
		/// </summary>
		private KnowledgeGraphViewVM _associatedInvestigationView;

		private QueryHelper _queryHelper;

		/// <summary>
		/// Sample values keyed by property name, filled by OnQueryCallback; QueryForFirstInstance
		/// swaps in a new dictionary for each type, which is why UpdateConfigurePopupPane and
		/// OnQueryDone reassign it to the options.
		/// </summary>
		private Dictionary<string, object> _sampleValues = new Dictionary<string, object>();

		public PopupsOptionsControlViewModel PopupOptionsViewModel
		{
			get
			{
				return this._popupOptionsViewModel;
			}
			set
			{
				base.SetProperty<PopupsOptionsControlViewModel>(ref this._popupOptionsViewModel, value, "PopupOptionsViewModel");
			}
		}

		public ConfigureOverviewPaneVM()
		{
			this._queryHelper = new QueryHelper(this, null);
			// Subscribing here lets the pane react before its first OnShow; _hookedEvents makes
			// the later OnShow call a no-op.
			this.EventSubscription(true);
		}

		public bool ShowUserMessage
		{
			get
			{
				return this._showUserMessage;
			}
			set
			{
				// The setter raises change notices for IsPaneBlocked and PaneBlockedMessage too,
				// because those two are computed and have no backing field of their own.
				this._showUserMessage = value;
				this.NotifyPropertyChanged("ShowUserMessage");
				this.NotifyPropertyChanged("IsPaneBlocked");
				this.NotifyPropertyChanged("PaneBlockedMessage");
			}
		}

		public string UserMessage
		{
			get
			{
				return this._userMessage;
			}
			set
			{
				this._userMessage = value;
				this.NotifyPropertyChanged("UserMessage");
				this.NotifyPropertyChanged("IsPaneBlocked");
				this.NotifyPropertyChanged("PaneBlockedMessage");
			}
		}

		public bool IsPaneBlocked
		{
			get
			{
				// Blocked when any one of four conditions holds: incompatible server, no
				// associated view, no portal access, or a pending user message.
				return !this.IsServerCompatible || this._associatedInvestigationView == null || !this.CanAccessPortal || this.ShowUserMessage;
			}
		}

		public bool IsServerCompatible
		{
			get
			{
				return this._isServerCompatible;
			}
			set
			{
				base.SetProperty<bool>(ref this._isServerCompatible, value, "IsServerCompatible");
				this.NotifyPropertyChanged("IsPaneBlocked");
				this.NotifyPropertyChanged("PaneBlockedMessage");
			}
		}

		public bool CanAccessPortal
		{
			get
			{
				return this._canAccessPortal;
			}
			set
			{
				base.SetProperty<bool>(ref this._canAccessPortal, value, "CanAccessPortal");
				this.NotifyPropertyChanged("IsPaneBlocked");
				this.NotifyPropertyChanged("PaneBlockedMessage");
			}
		}

		public string PaneBlockedMessage
		{
			get
			{
				// Checks run in a fixed priority: with a view that is signed out and also
				// incompatible, the sign-in message wins because portal access is tested first.
				if (this._associatedInvestigationView == null)
				{
					return this.UserMessage;
				}
				if (!this.CanAccessPortal)
				{
					return Properties.Resources.SignIntoPortal;
				}
				if (!this.IsServerCompatible)
				{
					return Properties.Resources.ServerIncompatible;
				}
				if (this.ShowUserMessage)
				{
					return this.UserMessage;
				}
				return null;
			}
		}

		protected override Task InitializeAsync()
		{
			return base.InitializeAsync();
		}

		protected override void OnActivate(bool isActive)
		{
			// On activation the pane syncs with whatever pane is active, without a forced refresh;
			// the returned task is not awaited.
			if (isActive)
			{
				this.UpdateFromPane(FrameworkApplication.Panes.ActivePane, false);
			}
			base.OnActivate(isActive);
		}

		protected override void OnShow(bool isVisible)
		{
			if (isVisible)
			{
				this.EventSubscription(true);
			}
			base.OnShow(isVisible);
		}

		protected override async void OnHidden()
		{
			// Unsubscribing first stops further events from triggering a rebuild while the save
			// runs, and the save must finish before _options is cleared because SavePendingChanges
			// commits that object.
			this.EventSubscription(false);
			await this.SavePendingChanges();
			this._associatedInvestigationView = null;
			this._options = null;
			base.OnHidden();
		}

		private void EventSubscription(bool subscribe)
		{
			if (subscribe)
			{
				if (this._hookedEvents)
				{
					return;
				}
				ActivePaneChangedEvent.Subscribe(new Action<PaneEventArgs>(this.OnActivePaneChanged), false);
				PortalSignOnChangedEvent.Subscribe(new Action<PortalSignOnChangedEventArgs>(this.OnPortalSignOnChanged), false);
				InvestigationEvent.Subscribe(new Func<InvestigationEventArgs, Task>(this.OnInvestigationEvent), false);
				InvestigationViewTocSelectionChangedEvent.Subscribe(new Action<Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint>>(this.OnInvestigationViewTocSelectionChanged), false);
				InvestigationSelectionChangedEvent.Subscribe(new Action<InvestigationChangedEventArgs>(this.OnInvestigationSelectionChanged), false);
				InvestigationReadyEvent.Subscribe(new Action<InvestigationChangedEventArgs>(this.OnInvestigationReadyEvent), false);
				InvestigationTocSelectionClearedEvent.Subscribe(new Action<uint>(this.OnInvestigationTocSelectionCleared), false);
				this._hookedEvents = true;
				return;
			}
			if (!this._hookedEvents)
			{
				return;
			}
			ActivePaneChangedEvent.Unsubscribe(new Action<PaneEventArgs>(this.OnActivePaneChanged));
			PortalSignOnChangedEvent.Unsubscribe(new Action<PortalSignOnChangedEventArgs>(this.OnPortalSignOnChanged));
			InvestigationEvent.Unsubscribe(new Func<InvestigationEventArgs, Task>(this.OnInvestigationEvent));
			InvestigationViewTocSelectionChangedEvent.Unsubscribe(new Action<Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint>>(this.OnInvestigationViewTocSelectionChanged));
			InvestigationSelectionChangedEvent.Unsubscribe(new Action<InvestigationChangedEventArgs>(this.OnInvestigationSelectionChanged));
			InvestigationReadyEvent.Unsubscribe(new Action<InvestigationChangedEventArgs>(this.OnInvestigationReadyEvent));
			InvestigationTocSelectionClearedEvent.Unsubscribe(new Action<uint>(this.OnInvestigationTocSelectionCleared));
			this._hookedEvents = false;
		}

		/// <summary>
		/// Clearing the table of contents selection in the associated view saves edits, rechecks
		/// portal and server state, then forces a rebuild so the pane shows the selection message.
		/// </summary>
		private async void OnInvestigationTocSelectionCleared(uint instanceID)
		{
			KnowledgeGraphViewVM investigationViewVM = this._associatedInvestigationView;
			if (investigationViewVM != null && investigationViewVM.InstanceID == instanceID)
			{
				await this.SavePendingChanges();
				await QueuedTask.Run<bool>(() => this.BlockConfigureOverviewPane(), TaskCreationOptions.None);
				await this.UpdateFromPane(this._associatedInvestigationView, true);
			}
		}

		/// <summary>
		/// A forced refresh is needed here because the ready investigation keeps the same
		/// InstanceID, which UpdateFromPane alone would not treat as a change.
		/// </summary>
		private async void OnInvestigationReadyEvent(InvestigationChangedEventArgs args)
		{
			KnowledgeGraphViewVM investigationViewVM = this._associatedInvestigationView;
			if (investigationViewVM != null && args.Investigation.InstanceID == investigationViewVM.InstanceID)
			{
				await this.SavePendingChanges();
				await QueuedTask.Run<bool>(() => this.BlockConfigureOverviewPane(), TaskCreationOptions.None);
				await this.UpdateFromPane(this._associatedInvestigationView, true);
			}
		}

		/// <summary>
		/// A selection change inside the investigation only commits edits; the shown type does not
		/// depend on it, so nothing is rebuilt.
		/// </summary>
		private async void OnInvestigationSelectionChanged(InvestigationChangedEventArgs args)
		{
			KnowledgeGraphViewVM investigationViewVM = this._associatedInvestigationView;
			if (investigationViewVM != null && investigationViewVM.InstanceID == args.Investigation.InstanceID)
			{
				await this.SavePendingChanges();
			}
		}

		/// <summary>
		/// Only Updated actions on the same CIM path are handled, and the refresh is not forced, so
		/// a rebuild happens only when UpdateFromPane detects a new instance or a newly available
		/// connection.
		/// </summary>
		private async Task OnInvestigationEvent(InvestigationEventArgs args)
		{
			KnowledgeGraphViewVM investigationViewVM = this._associatedInvestigationView;
			if (investigationViewVM != null && investigationViewVM.InvestigationCimPath.Equals(args.InvestigationPath) && args.InvestigationEventAction == InvestigationEventAction.Updated)
			{
				await this.SavePendingChanges();
				await this.UpdateFromPane(this._associatedInvestigationView, false);
			}
		}

		/// <summary>
		/// After a sign-on change, the pane rechecks its portal and server flags only when the view
		/// has a connection that matches the portal in the event. Any exception is swallowed, so
		/// this async void handler never throws.
		/// </summary>
		private async void OnPortalSignOnChanged(PortalSignOnChangedEventArgs obj)
		{
			try
			{
				KnowledgeGraphViewVM associatedInvestigationView = this._associatedInvestigationView;
				CIMWorkspaceConnection connection = (associatedInvestigationView != null) ? associatedInvestigationView.DataConnection : null;
				if (connection != null)
				{
					if (await Utilities.IsConnectedToPortalWithKGS(XmlUtil.ToXml<CIMWorkspaceConnection>(this._associatedInvestigationView.DataConnection), obj?.Portal?.PortalUri))
					{
						await QueuedTask.Run<bool>(() => this.BlockConfigureOverviewPane(), TaskCreationOptions.None);
					}
				}
			}
			catch
			{
			}
		}

		private async void OnActivePaneChanged(PaneEventArgs args)
		{
			// Edits are saved before switching, so they are committed for the type that was shown
			// before the incoming pane takes over.
			await this.SavePendingChanges();
			await this.UpdateFromPane(args.IncomingPane, false);
		}

		/// <summary>
		/// A table of contents selection change in the associated view always saves and rebuilds,
		/// even if the same type is selected again.
		/// </summary>
		private async void OnInvestigationViewTocSelectionChanged(Tuple<List<KnowledgeGraphTreeBaseViewModel>, uint> tuple)
		{
			KnowledgeGraphViewVM investigationViewVM = this._associatedInvestigationView;
			if (investigationViewVM != null && investigationViewVM.InstanceID == tuple.Item2)
			{
				await this.SavePendingChanges();
				await this.UpdateConfigurePopupPane();
			}
		}

		/// <summary>
		/// Rebuilds the editor. It refreshes the blocking flags, builds options for the selected
		/// type, and always installs a new PopupsOptionsControlViewModel. With no valid type the
		/// caption is empty and the old editor is dropped.
		/// </summary>
		internal async Task UpdateConfigurePopupPane()
		{
			await QueuedTask.Run<bool>(new Func<Task<bool>>(this.BlockConfigureOverviewPane), TaskCreationOptions.None);
			this._options = await this.GetSelectedTypeOptions();
			if (this._options != null)
			{
				// This is the dictionary that QueryForFirstInstance just created inside
				// GetSelectedTypeOptions, so samples arriving later land in the object the options
				// see.
				this._options.SampleValues = this._sampleValues;
			}
			PopupsOptionsControlViewModel popupsOptionsControlViewModel = new PopupsOptionsControlViewModel();
	
			PopupsOptionsControlViewModel popupsOptionsControlViewModel2 = popupsOptionsControlViewModel;
			OverviewOptionsPropertiesSource options = this._options;

			popupsOptionsControlViewModel2.Caption = ((options != null) ? ((PopupOptionsSource)options).Name : null) ?? "";
			this.PopupOptionsViewModel = popupsOptionsControlViewModel;
			// Returning here means Initialize is never called with null options.
			if (this._options == null)
			{
				return;
			}
		
			// Initialization is started through ThreadHelper without awaiting, so the method
			// returns before the editor has loaded the options.
			Utilities.ThreadHelper.NonAwaitCall(() => this.PopupOptionsViewModel.Initialize((PopupOptionsPropertiesSource)this._options), null, "UpdateConfigurePopupPane", "C:\\ArcGIS\\ArcGISDesktop\\ArcGISKnowledgeGraph\\ArcGIS.Desktop.KnowledgeGraph\\Panes\\ConfigureOverviewPaneVM.cs", 296);
		}

		/// <summary>
		/// Decides whether to rebuild. A pane that is not an investigation view clears the
		/// association, cancels queries and always rebuilds, so the no-investigation message
		/// appears. An investigation view triggers a rebuild only if there was no previous view,
		/// its InstanceID differs, or a missing connection has become available. Example:
		/// reactivating the same view with an unchanged connection does nothing unless forceRefresh
		/// is true.
		/// </summary>
		internal async Task UpdateFromPane(Pane currentPane, bool forceRefresh = false)
		{
			bool isAboutToUpdate = false;
			KnowledgeGraphViewVM pane = currentPane as KnowledgeGraphViewVM;
			if (pane == null)
			{
				this._associatedInvestigationView = null;
				if (this._queryHelper != null)
				{
					this._queryHelper?.CancelAllQueries();
					this._queryHelper.DataConnection = null;
					base.Caption = Properties.Resources.ConfigureOverview;
				}
				isAboutToUpdate = true;
			}
			else
			{
				KnowledgeGraphViewVM associatedInvestigationView = this._associatedInvestigationView;

				if ((associatedInvestigationView == null || associatedInvestigationView.InstanceID != pane.InstanceID || (this._associatedInvestigationView.DataConnection == null && pane.DataConnection != null)))
				{
					isAboutToUpdate = true;
				}
				// Assigned after the comparison, because the comparison needs the previous view.
				this._associatedInvestigationView = pane;
			}
			if (isAboutToUpdate || forceRefresh)
			{
				await this.UpdateConfigurePopupPane();
			}
		}

		/// <summary>
		/// Builds the options in stages and returns null at the first one that fails: no valid
		/// selection, no properties, or no display field. The caption is set and the sample query
		/// started before the properties are read; that query is not awaited, so it runs alongside
		/// the remaining steps.
		/// </summary>
		private async Task<OverviewOptionsPropertiesSource> GetSelectedTypeOptions()
		{
			ValueTuple<string, string, CIMWorkspaceConnection, bool?> typeSelection = this.GetTypeNameInvestigationUriDataConnection();
			string typeName = typeSelection.Item1;
			string investigationUri = typeSelection.Item2;
			CIMWorkspaceConnection dataConnection = typeSelection.Item3;
			bool? isEntity = typeSelection.Item4;
			OverviewOptionsPropertiesSource result;
			if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(investigationUri) || dataConnection == null || isEntity == null)
			{
				result = null;
			}
			else
			{
				base.Caption = string.Format(Properties.Resources.ConfigureOverviewWithTypeName, typeName);
				this.QueryForFirstInstance(typeName, isEntity.Value, dataConnection);
				List<PopupOptionsPropertiesSourcePropertyInfo> properties = await this.GetProperties(typeName, isEntity.Value, dataConnection);
				if (properties == null)
				{
					result = null;
				}
				else
				{
					string displayField = await this.GetDisplayField(typeName, isEntity.Value, dataConnection);
					if (string.IsNullOrEmpty(displayField))
					{
						result = null;
					}
					else
					{
						// Without a current project, the project ID falls back to 0 for the
						// saved-popup lookup.
						int? projectId = (ArcGIS.Desktop.Core.Project.Current != null) ? new int?(ArcGIS.Desktop.Core.Project.Current.ID) : null;
						CIMPopupInfo popupInfo = await this.GetSavedCIMPopupInfoFromInvestigation(projectId ?? 0,typeName, investigationUri);
						// GetSavedCIMPopupInfoFromInvestigation returns an empty CIMPopupInfo when
						// nothing is stored, so this default is used only after an exception or
						// when the stored definition has no PopupInfo.
						if (popupInfo == null)
						{
							popupInfo = Utilities.GetDefaultPopupInfo((from x in properties
								select x.Name).ToArray());
						}
						// A second default is built from the same property names and passed
						// alongside the possibly saved popup, so the options hold both.
						CIMPopupInfo cimpopupDefault = Utilities.GetDefaultPopupInfo((from x in properties
								select x.Name).ToArray());

						result = new OverviewOptionsPropertiesSource(typeName, popupInfo, properties, cimpopupDefault, displayField, investigationUri)
						{
							SampleArcadeValues = Utilities.GetArcadePropertyObject(dataConnection)
						};
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null for bad input or a type with no properties. Geometry properties are
		/// dropped: a type with Name, Date and a geometry Shape yields two entries. An exception is
		/// logged and returns whatever was collected, possibly an empty list rather than null.
		/// </summary>
		private async Task<List<PopupOptionsPropertiesSourcePropertyInfo>> GetProperties(string name, bool isEntity, CIMWorkspaceConnection dataConnection)
		{
			List<PopupOptionsPropertiesSourcePropertyInfo> result;
			if (string.IsNullOrEmpty(name) || dataConnection == null)
			{
				result = null;
			}
			else
			{
				result = await QueuedTask.Run<List<PopupOptionsPropertiesSourcePropertyInfo>>(delegate()
				{
					List<PopupOptionsPropertiesSourcePropertyInfo> properties = new List<PopupOptionsPropertiesSourcePropertyInfo>();
					try
					{
						List<IGraphProperty> propsWithGDBType = new List<IGraphProperty>();
						if (isEntity)
						{
							propsWithGDBType = DataModelHelper.GetEntityPropertiesNameAndType(name, dataConnection, false);
						}
						else
						{
							propsWithGDBType = DataModelHelper.GetRelationshipPropertiesNameAndType(name, dataConnection);
						}
						// Returning null here, not an empty list, is what makes
						// GetSelectedTypeOptions produce no options for a type without properties.
						if (!propsWithGDBType.Any<IGraphProperty>())
						{
							return null;
						}
						foreach (IGraphProperty currentGDBProperty in propsWithGDBType.Where(delegate(IGraphProperty x)
						{
							return x.Type != esriFieldType.esriFieldTypeGeometry;
						}))
						{
							properties.Add(new PopupOptionsPropertiesSourcePropertyInfo(currentGDBProperty.Name, currentGDBProperty.AliasName, Utilities.ConvertGeodatabaseTypeToCimType(currentGDBProperty.Type)));
						}
					}
					catch (Exception ex)
					{
						Trace.TraceError(ex.Message);
					}
					return properties;
				}, TaskCreationOptions.None);
			}
			return result;
		}

		/// <summary>
		/// Reads the display property on the queued task; on an exception it stays empty, and the
		/// caller treats empty as no options.
		/// </summary>
		private async Task<string> GetDisplayField(string name, bool isEntity, CIMWorkspaceConnection dataConnection)
		{
			string result;
			if (string.IsNullOrEmpty(name) || dataConnection == null)
			{
				result = null;
			}
			else
			{
				result = await QueuedTask.Run<string>(delegate()
				{
					string displayProperty = string.Empty;
					try
					{
						if (isEntity)
						{
							displayProperty = DataModelHelper.GetEntityDisplayProperty(dataConnection, name);
						}
						else
						{
							displayProperty = DataModelHelper.GetRelationshipDisplayProperty(dataConnection, name);
						}
					}
					catch (Exception ex)
					{
						Trace.TraceError(ex.Message);
					}
					return displayProperty;
				}, TaskCreationOptions.None);
			}
			return result;
		}

		/// <summary>
		/// Three outcomes: null for missing inputs or an exception, an empty CIMPopupInfo when no
		/// XML is stored or it does not parse, otherwise the stored PopupInfo, which may itself be
		/// null.
		/// </summary>
		private async Task<CIMPopupInfo> GetSavedCIMPopupInfoFromInvestigation(int projectID, string name, string investigationURI)
		{
			return await QueuedTask.Run<CIMPopupInfo>(delegate()
			{
				CIMPopupInfo cimpopup = null;
				try
				{
					if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(investigationURI))
					{
						return null;
					}
					string strXML = string.Empty;
					strXML = KnowledgeGraphModule.KGService_GetTypeInfoXML(projectID, investigationURI, name);
					if (string.IsNullOrEmpty(strXML))
					{
						return new CIMPopupInfo();
					}
					CIMKnowledgeGraphInvestigationTypeInfo cimDefinition = XmlUtil.FromXml<CIMKnowledgeGraphInvestigationTypeInfo>(strXML);
					if (cimDefinition == null)
					{
						return new CIMPopupInfo();
					}
					cimpopup = cimDefinition.PopupInfo;
				}
				catch (Exception ex)
				{
					Trace.TraceError(ex.Message);
				}
				return cimpopup;
			}, TaskCreationOptions.None);
		}

		/// <summary>
		/// Reads the selection and sets the user message and caption as a side effect. It succeeds
		/// only when exactly one table of contents item is selected and it is a type node whose
		/// dataset is Entity or Relationship. Example: two selected items give the single-selection
		/// message and a tuple of empty strings with null connection and flag.
		/// </summary>
		internal ValueTuple<string, string, CIMWorkspaceConnection, bool?> GetTypeNameInvestigationUriDataConnection()
		{
			string typeName = string.Empty;
			string investigationUri = string.Empty;
			CIMWorkspaceConnection dataConnection = null;
			bool? isEntity = null;
			if (this._associatedInvestigationView == null)
			{
				this.UserMessage = Properties.Resources.ConfigureOverviewPane_NoInvestigationSelected;
				base.Caption = Properties.Resources.ConfigureOverview;
				this.ShowUserMessage = true;
				return new ValueTuple<string, string, CIMWorkspaceConnection, bool?>(typeName, investigationUri, dataConnection, isEntity);
			}
			// The message is cleared before the checks, so an earlier message does not keep the
			// pane blocked once a valid type is selected.
			this.UserMessage = string.Empty;
			this.ShowUserMessage = false;
			try
			{
				KnowledgeGraphTreeTypeViewModel knowledgeGraphTreeTypeViewModel = (this._associatedInvestigationView.SelectedItemInTOC.Count == 1) ? (this._associatedInvestigationView.SelectedItemInTOC.First<KnowledgeGraphTreeBaseViewModel>() as KnowledgeGraphTreeTypeViewModel) : null;
				if (knowledgeGraphTreeTypeViewModel != null && (knowledgeGraphTreeTypeViewModel.Dataset == KnowledgeGraphItemType.Entity || knowledgeGraphTreeTypeViewModel.Dataset == KnowledgeGraphItemType.Relationship))
				{
					typeName = knowledgeGraphTreeTypeViewModel.Name;
					investigationUri = this._associatedInvestigationView.InvestigationCimPath;
					dataConnection = this._associatedInvestigationView.DataConnection;
					// Whether the type is an entity comes from the parent node, not from Dataset,
					// so a type under the entities query node counts as an entity.
					isEntity = new bool?(knowledgeGraphTreeTypeViewModel.Parent is KnowledgeGraphTreeNodeQueryViewModel_Entities);
				}
				else
				{
					this.UserMessage = Properties.Resources.ConfigureOverviewPane_SingleSelection;
					base.Caption = Properties.Resources.ConfigureOverview;
					this.ShowUserMessage = true;
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(ex.Message);
			}
			return new ValueTuple<string, string, CIMWorkspaceConnection, bool?>(typeName, investigationUri, dataConnection, isEntity);
		}

		/// <summary>
		/// Must run on the queued task, as ThrowOnWrongThread enforces, and waits 300 ms before
		/// checking. A null portal result counts as no access. Server compatibility is only re-read
		/// while the portal is reachable; otherwise the old value stays. Returns true when the pane
		/// is blocked.
		/// </summary>
		private async Task<bool> BlockConfigureOverviewPane()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			await Task.Delay(300);
			bool? flag = await Utilities.IsConnectedToAssociatedPortal(XmlUtil.ToXml<CIMWorkspaceConnection>(this._associatedInvestigationView?.DataConnection));
			this.CanAccessPortal = flag.GetValueOrDefault();
			if (this.CanAccessPortal)
			{
				// Toggles a framework state condition so that other UI can react to whether the
				// associated portal is reachable.
				FrameworkApplication.State.Activate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
				this.IsServerCompatible = KnowledgeGraphModule.GetServerCompatibleState(this._associatedInvestigationView?.DataConnection);
			}
			else
			{
				FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.CanAccessAssociatedPortal);
			}
			return !this.IsServerCompatible || !this.CanAccessPortal;
		}

		/// <summary>
		/// Commits in two steps: the editor's active page if it is dirty and committable, then the
		/// options object if it is valid; either step is skipped when its condition fails.
		/// </summary>
		private async Task SavePendingChanges()
		{
			PopupsOptionsControlViewModel popupsOptionsControlViewModel = this.PopupOptionsViewModel;
			if (((popupsOptionsControlViewModel != null) ? popupsOptionsControlViewModel.ActivePage : null) != null && this.PopupOptionsViewModel.ActivePage.IsDirty && this.PopupOptionsViewModel.ActivePage.CanCommit)
			{
				PopupsOptionsControlViewModel popupOptionsViewModel = this.PopupOptionsViewModel;
				if (popupOptionsViewModel != null)
				{
					await popupOptionsViewModel.ActivePage.Commit("");
				}
			}
			OverviewOptionsPropertiesSource options = this._options;
			if (options != null && options.IsValid)
			{
				await this._options.Commit(null);
			}
		}

		/// <summary>
		/// Earlier queries are cancelled and a new dictionary is created, so samples from a
		/// previously selected type do not mix with the new one.
		/// </summary>
		internal void QueryForFirstInstance(string typeName, bool isEntity, CIMWorkspaceConnection dataConnection)
		{
			QueryHelper queryHelper = this._queryHelper;
			if (queryHelper != null)
			{
				queryHelper.CancelAllQueries();
			}
			this._queryHelper.DataConnection = dataConnection;
			this._sampleValues = new Dictionary<string, object>();
			this._queryHelper.QueryForFirstInstance(typeName, isEntity);
		}

		/// <summary>
		/// Takes the first column of the row as an entity or relationship; any other value leaves
		/// the arrays null and records nothing. Each attribute is converted using the schema types,
		/// then formatted with the matching field description of the current popup definition, if
		/// one exists. The string is stored under the attribute name, and a repeated name
		/// overwrites the earlier value.
		/// </summary>
		public void OnQueryCallback(int queryID, IGraphRow pGraphRow)
		{
			IGraphObjectValue graphObjectValue = pGraphRow[0];
			List<IGraphProperty> propsWithGDBType = new List<IGraphProperty>();
			Array allAttributeNames = null;
			Array allValues = null;
			Array allValueTypes = null;
			IGraphEntityValue graphEntityValue = graphObjectValue as IGraphEntityValue;
			if (graphEntityValue != null)
			{
				graphEntityValue.GetAllWithDataType(out allAttributeNames, out allValues, out allValueTypes);
				propsWithGDBType = DataModelHelper.GetEntityPropertiesNameAndType(graphEntityValue.TypeName, this._queryHelper.DataConnection, false);
			}
			else
			{
				IGraphRelationshipValue graphRelationshipValue = graphObjectValue as IGraphRelationshipValue;
				if (graphRelationshipValue != null)
				{
					graphRelationshipValue.GetAllWithDataType(out allAttributeNames, out allValues, out allValueTypes);
					propsWithGDBType = DataModelHelper.GetRelationshipPropertiesNameAndType(graphRelationshipValue.TypeName, this._queryHelper.DataConnection);
				}
			}
			if (((allAttributeNames != null) ? allAttributeNames.Length : 0) > 0 && ((allValues != null) ? allValues.Length : 0) > 0)
			{
				for (int i = 0; i < allAttributeNames.Length; i++)
				{
					string name = allAttributeNames.GetValue(i).ToString();
					ValueTuple<object, esriFieldType?> valueFromValueFieldType = Utilities.Get_Value_FieldType_FromValue(name, allValues.GetValue(i), (esriGraphDataValueType)allValueTypes.GetValue(i), propsWithGDBType);
					object value = valueFromValueFieldType.Item1;
					esriFieldType? fieldType = valueFromValueFieldType.Item2;
					OverviewOptionsPropertiesSource options = this._options;
					CIMPopupFieldDescription[] fieldDescriptions;
					if (options == null)
					{
						fieldDescriptions = null;
					}
					else
					{
						CIMPopupInfo popupDefinition = options.PopupDefinition;
						fieldDescriptions = ((popupDefinition != null) ? popupDefinition.FieldDescriptions : null);
					}
					CIMPopupFieldDescription cimpopupFieldDescription = fieldDescriptions?.FirstOrDefault(x => x.FieldName == name);
					string sampleValueStringByValue = Utilities.GetSampleValueStringByValue(value, cimpopupFieldDescription, Utilities.ConvertGeodatabaseTypeToCimType(fieldType.Value));
					this._sampleValues[name] = sampleValueStringByValue;
				}
			}
		}

		public void OnQueryDone(int queryID, bool wasCancelled)
		{
			// Runs on cancellation too, reattaching the dictionary filled so far to whatever
			// options are now current.
			if (this._options != null)
			{
				this._options.SampleValues = this._sampleValues;
			}
		}

		/// <summary>
		/// Column names are not used; attribute names come from each row instead.
		/// </summary>
		public void OnQueryResultsColumns(int queryID, string[] colNames)
		{
		}

		/// <summary>
		/// Query errors are ignored, leaving any samples already gathered in place.
		/// </summary>
		public void OnQueryError(int queryID, long errorCode, string errorMessage)
		{
		}
	}
}
