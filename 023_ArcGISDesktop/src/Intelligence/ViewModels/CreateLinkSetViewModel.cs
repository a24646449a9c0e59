/*
 * Backs a dialog that creates a link set between two entities of a link chart. The constructor
 * records the chart's URI and entity list, resets the input state, then subscribes to
 * validation-error and field-alias events. Changing the key type, either entity or the map member
 * starts fire-and-forget refreshes of four field-picker property sets, each built from a layer or
 * standalone table in the chart's map. The OK command stays disabled until CanAddLinkSet passes.
 * On click it normalizes the picker selections and passes them to the module's create-relationship
 * call, then marks the project dirty, closes the window and disposes this view model.
 */
using System;
using LinkChartModule = ArcGIS.Desktop.Intelligence.ICAPToolsModule;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Intelligence.Events;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Intelligence.Events;
using ArcGIS.Desktop.Internal.Intelligence.ViewModels;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using DataErrorsChangedEventArgs = System.ComponentModel.DataErrorsChangedEventArgs;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	internal sealed class CreateLinkSetViewModel : LinkChartPropertiesChildPaneViewModelBase, IDisposable
	{
		private string _mapUri;
		private string _mapMemberURI;
		private RelayCommand _onOkClicked;
		private bool _isBusy;
		private bool _showFieldAliases;
		private string _defaultLabel;
		private LinkChartEntity _selectedSourceEntity;
		private LinkChartEntity _selectedTargetEntity;
		private ThreadSafeObservableCollection<LinkChartEntity> _entities;
		private FieldsPickerProperties _sourceBackingFieldPickerProps;
		private FieldsPickerProperties _targetBackingFieldPickerProps;
		private FieldsPickerProperties _sourceEntityFieldPickerProps;
		private FieldsPickerProperties _targetEntityFieldPickerProps;
		/// <summary>
		/// Every picker Update call receives this list, so pickers only offer fields of these
		/// fourteen types.
		/// </summary>
		private readonly List<esriFieldType> _allowedFieldTypes = new(14) { esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeDate, esriFieldType.esriFieldTypeDouble, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeOID, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeBigInteger, esriFieldType.esriFieldTypeGlobalID, esriFieldType.esriFieldTypeGUID, esriFieldType.esriFieldTypeXML, esriFieldType.esriFieldTypeDateOnly, esriFieldType.esriFieldTypeTimeOnly, esriFieldType.esriFieldTypeTimestampOffset };
		private object _allowedFieldTypesLock = new object();
		/// <summary>
		/// Held so HookEvents can unsubscribe the alias-change handler before subscribing again, or
		/// when unhooking.
		/// </summary>
		private SubscriptionToken _showFieldAliasChangedEventToken;
		/// <summary>
		/// Makes a second Dispose call, whether from Dispose() or the finalizer, return without
		/// doing anything.
		/// </summary>
		private bool _disposed;
		/// <summary>
		/// Decides which pickers are needed: backing pickers only for a source-entity key, backing
		/// and entity pickers for a relationship key, and neither for None.
		/// </summary>
		private LinkChartRelationshipKeyType _keyType;
		/// <summary>
		/// Serves as the can-execute test of OnOkClicked. Setting _isBusy at the start of a click
		/// makes it false, which blocks a second submit while creation runs.
		/// </summary>
		private bool CanAddLinkSet
		{
			get
			{
				if (_isBusy)
				{
					return false;
				}
				if (string.IsNullOrWhiteSpace(LinkChartUri))
				{
					return false;
				}
				if (string.IsNullOrWhiteSpace(Name))
				{
					return false;
				}
				if (SelectedSourceEntity == null)
				{
					return false;
				}
				if (SelectedTargetEntity == null)
				{
					return false;
				}
				// Picker values go through ConvertFieldPickerNoneToEmptyString, so choosing the
				// picker's "none" entry counts as having no field. A null picker also fails the
				// check.
				if (KeyType is LinkChartRelationshipKeyType.RelationshipWithSourceEntityKey or LinkChartRelationshipKeyType.RelationshipWithRelationshipKey)
				{
					if (string.IsNullOrWhiteSpace(SourceBackingFieldPickerProps?.SelectedFieldName.ConvertFieldPickerNoneToEmptyString()) || string.IsNullOrWhiteSpace(TargetBackingFieldPickerProps?.SelectedFieldName.ConvertFieldPickerNoneToEmptyString()))
					{
						return false;
					}
				}
				// A relationship key also needs a field on each entity's own layer. For example,
				// KeyType None with a name and both entities set passes every check and enables
				// OK.
				if (KeyType == LinkChartRelationshipKeyType.RelationshipWithRelationshipKey)
				{
					if (string.IsNullOrWhiteSpace(SourceEntityFieldPickerProps?.SelectedFieldName.ConvertFieldPickerNoneToEmptyString()) || string.IsNullOrWhiteSpace(TargetEntityFieldPickerProps?.SelectedFieldName.ConvertFieldPickerNoneToEmptyString()))
					{
						return false;
					}
				}
				// With a relationship key, the chosen map member URI must also pass IsCIMPATH, so
				// an empty or null URI keeps OK disabled.
				if (KeyType == LinkChartRelationshipKeyType.RelationshipWithRelationshipKey && this.MapMemberURI.IsCIMPATH() == false)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// ResetViewModel(false) sets the entities through their setters. The refresh calls that
		/// this starts return at once because the entities are null. Event hooks are attached only
		/// after the reset.
		/// </summary>
		public CreateLinkSetViewModel(LinkChart linkChart)
		{
			_mapUri = string.Empty;
			_mapMemberURI = string.Empty;
			_defaultLabel = string.Empty;
			_entities = new ThreadSafeObservableCollection<LinkChartEntity>();
			LinkChartUri = linkChart.URI;
			// Replaces the empty collection assigned above with a new collection filled from the
			// chart's entities. Selection lists bind to this collection.
			Entities = new ThreadSafeObservableCollection<LinkChartEntity>(linkChart.Entities);
			Header = LinkChartPropertiesViewRes.CreateNewLinkSet;
			ResetViewModel(false);
			HookEvents();
		}
		/// <summary>
		/// Dispose ignores the disposing flag, so the finalizer runs the same cleanup as an
		/// explicit Dispose.
		/// </summary>
		~CreateLinkSetViewModel()
		{
			Dispose(disposing: false);
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clears the entities through their setters. Their refresh calls exit early on null. The
		/// pickers are cleared through their fields, so no change notifications are raised for
		/// them.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (_disposed)
			{
				return;
			}
			HookEvents(hook: false);
			_mapUri = string.Empty;
			LinkChartUri = string.Empty;
			_mapMemberURI = string.Empty;
			_name = string.Empty;
			SelectedSourceEntity = null;
			SelectedTargetEntity = null;
			_sourceBackingFieldPickerProps = null;
			_targetBackingFieldPickerProps = null;
			_sourceEntityFieldPickerProps = null;
			_targetEntityFieldPickerProps = null;
			_defaultLabel = string.Empty;
			// Disconnects and drops the command. Reading OnOkClicked afterwards would create a new
			// one.
			_onOkClicked?.Disconnect();
			_onOkClicked = null;
			_disposed = true;
		}

		public RelayCommand OnOkClicked
		{
			get
			{
				// Created lazily on first read. The lambda re-reads CanAddLinkSet each time the
				// command checks whether it can run.
				return _onOkClicked ?? (_onOkClicked = new RelayCommand(this.OnOkButtonClicked, (Func<bool>)(() => CanAddLinkSet), true, true));
			}
		}

		/// <summary>
		/// The command parameter is expected to be the hosting ProWindow. Outside test mode, any
		/// other parameter aborts the click and clears the busy flag.
		/// </summary>
		private void OnOkButtonClicked(object window)
		{
			_isBusy = true;
			ProWindow proWindow = window as ProWindow;
			if (proWindow == null && FrameworkApplication.TestMode == false)
			{
				_isBusy = false;
				return;
			}
			LinkChart linkChart = _linkChart;
			IInternalLinkChart iForUpdateLinkChart = linkChart;
			if (linkChart == null || iForUpdateLinkChart == null)
			{
				_isBusy = false;
				return;
			}

			if (SelectedSourceEntity == null)
			{
				return;
			}
			if (SelectedTargetEntity == null)
			{
				return;
			}
			// A picker not used by the current key type is null here and yields an empty string.
			// After normalization, the picker's "none" entry also becomes empty.
			string sourceBackingFieldName = SourceBackingFieldPickerProps?.SelectedFieldName ?? string.Empty;
			string targetBackingFieldName = TargetBackingFieldPickerProps?.SelectedFieldName ?? string.Empty;
			string sourceRelationshipFieldName = SourceEntityFieldPickerProps?.SelectedFieldName ?? string.Empty;
			string targetRelationshipFieldName = TargetEntityFieldPickerProps?.SelectedFieldName ?? string.Empty;
			string normalizedSourceBackingFieldName = sourceBackingFieldName.ConvertFieldPickerNoneToEmptyString();
			string normalizedTargetBackingFieldName = targetBackingFieldName.ConvertFieldPickerNoneToEmptyString();
			string normalizedSourceRelationshipFieldName = sourceRelationshipFieldName.ConvertFieldPickerNoneToEmptyString();
			string normalizedTargetRelationshipFieldName = targetRelationshipFieldName.ConvertFieldPickerNoneToEmptyString();

			// Runs the creation without awaiting it. The delegate runs once the task finishes: it
			// marks the project dirty, clears busy, closes the window (null in test mode) and
			// disposes this view model.
			ProHelper.NonAwaitCall(LinkChartModule.InstanceInternal.CreateLinkChartRelationshipAsync(linkChart.URI, KeyType, Name, SelectedSourceEntity.ID, normalizedSourceBackingFieldName, SelectedTargetEntity.ID, normalizedTargetBackingFieldName, MapMemberURI, normalizedSourceRelationshipFieldName, normalizedTargetRelationshipFieldName, DefaultLabel), delegate
			{
				Project.Current?.SetDirty(isDirty: true);
				_isBusy = false;
				proWindow?.Close();
				Dispose();
			});
		}

		/// <summary>
		/// Always unsubscribes first, so calling this again cannot double-subscribe. With hook
		/// false, as Dispose passes, it only unsubscribes.
		/// </summary>
		internal override void HookEvents(bool hook = true)
		{
			this.ErrorsChanged -= this.OnErrorsChanged;
			if (_showFieldAliasChangedEventToken != null)
			{
				GenericBaseEvent<ShowFieldAliasChangedEvent, ShowFieldAliasChangedEventArgs>.Unsubscribe(_showFieldAliasChangedEventToken);
			}
			_showFieldAliasChangedEventToken = null;
			if (hook == false)
			{
				return;
			}
			this.ErrorsChanged += this.OnErrorsChanged;
			_showFieldAliasChangedEventToken = GenericBaseEvent<ShowFieldAliasChangedEvent, ShowFieldAliasChangedEventArgs>.Subscribe(this.OnShowFieldAliasChangedEvent);
		}

		/// <summary>
		/// Rebuilds the error state and notifies ErrorMessageNotifyItems, so a bound error list
		/// refreshes whenever validation errors change.
		/// </summary>
		private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs args)
		{
			SetError();
			this.NotifyPropertyChanged("ErrorMessageNotifyItems");
		}

		/// <summary>
		/// Copies the current ShowFieldAlias setting, then rebuilds every picker so fields are
		/// listed by alias or by name to match it.
		/// </summary>
		private void OnShowFieldAliasChangedEvent(ShowFieldAliasChangedEventArgs obj)
		{
			_showFieldAliases = ShowFieldAlias;
			ProHelper.NonAwaitCall(UpdateFieldPickers, null);
		}

		/// <summary>
		/// Looked up by URI on every read. It yields null once Dispose clears LinkChartUri, and
		/// every caller shown guards against that with ?. or a null check.
		/// </summary>
		private LinkChart _linkChart
		{
			get
			{
				return LinkChartModule.FindLinkChartInternal(LinkChartUri);
			}
		}

		public string MapURI
		{
			get
			{
				// Returns an empty string when the chart cannot be found.
				return _linkChart?.Map.URI ?? string.Empty;
			}
		}

		public string MapMemberURI
		{
			get
			{
				return _mapMemberURI;
			}
			set
			{
				// An equal value returns early and skips the picker refresh. A null value never
				// takes the early return, because value?.Equals gives null rather than true, so
				// clearing through KeyType always reaches SetProperty.
				if (value?.Equals(_mapMemberURI) == true)
				{
					return;
				}
				SetProperty(ref _mapMemberURI, value, "MapMemberURI");
				ProHelper.NonAwaitCall(UpdateFieldPickers, null);
			}
		}

		public string DefaultLabel
		{
			get
			{
				return _defaultLabel;
			}
			set
			{
				SetProperty(ref _defaultLabel, value, "DefaultLabel");
			}
		}

		public ThreadSafeObservableCollection<LinkChartEntity> Entities
		{
			get
			{
				return _entities;
			}
			set
			{
				SetProperty(ref _entities, value, "Entities");
			}
		}

		public LinkChartEntity SelectedSourceEntity
		{
			get
			{
				return _selectedSourceEntity;
			}
			set
			{
				// The refresh starts even when the same entity is set again, because nothing
				// checks for a change first.
				SetProperty(ref _selectedSourceEntity, value, "SelectedSourceEntity");
				ProHelper.NonAwaitCall(HandleSourceEntitySourceMapChanged, null);
			}
		}

		public LinkChartEntity SelectedTargetEntity
		{
			get
			{
				return _selectedTargetEntity;
			}
			set
			{
				SetProperty(ref _selectedTargetEntity, value, "SelectedTargetEntity");
				ProHelper.NonAwaitCall(HandleTargetEntitySourceMapChanged, null);
			}
		}

		public FieldsPickerProperties SourceBackingFieldPickerProps
		{
			get
			{
				return _sourceBackingFieldPickerProps;
			}
			set
			{
				SetProperty(ref _sourceBackingFieldPickerProps, value, "SourceBackingFieldPickerProps");
			}
		}

		public FieldsPickerProperties TargetBackingFieldPickerProps
		{
			get
			{
				return _targetBackingFieldPickerProps;
			}
			set
			{
				SetProperty(ref _targetBackingFieldPickerProps, value, "TargetBackingFieldPickerProps");
			}
		}

		public FieldsPickerProperties SourceEntityFieldPickerProps
		{
			get
			{
				return _sourceEntityFieldPickerProps;
			}
			set
			{
				SetProperty(ref _sourceEntityFieldPickerProps, value, "SourceEntityFieldPickerProps");
			}
		}

		public FieldsPickerProperties TargetEntityFieldPickerProps
		{
			get
			{
				return _targetEntityFieldPickerProps;
			}
			set
			{
				SetProperty(ref _targetEntityFieldPickerProps, value, "TargetEntityFieldPickerProps");
			}
		}

		public LinkChartRelationshipKeyType KeyType
		{
			get
			{
				return _keyType;
			}
			set
			{
				// The change is captured before SetProperty overwrites _keyType. On a change, the
				// map member and all four pickers are cleared. For any key type other than None,
				// both entities' pickers are then rebuilt.
				var hasChanged = _keyType != value;
				SetProperty(ref _keyType, value, "KeyType");
				if (hasChanged)
				{
					this.MapMemberURI = null;
					this.SourceBackingFieldPickerProps = null;
					this.TargetBackingFieldPickerProps = null;
					this.SourceEntityFieldPickerProps = null;
					this.TargetEntityFieldPickerProps = null;
					if (value != LinkChartRelationshipKeyType.None)
					{
						ProHelper.NonAwaitCall(HandleSourceEntitySourceMapChanged, null);
						ProHelper.NonAwaitCall(HandleTargetEntitySourceMapChanged, null);
					}
				}
			}
		}

		/// <summary>
		/// For a source-entity key, the entity's layer supplies the backing-field picker. For a
		/// relationship key, it supplies the entity-field picker instead, because the backing
		/// fields then come from MapMemberURI.
		/// </summary>
		private Task HandleSourceEntitySourceMapChanged()
		{
			if (SelectedSourceEntity == null || KeyType == LinkChartRelationshipKeyType.None)
			{
				return Task.CompletedTask;
			}
			Map map = _linkChart?.Map;
			MapMember layerOrStandaloneTable = map?.GetLayerOrStandaloneTable(SelectedSourceEntity.LayerURI);
			if (KeyType == LinkChartRelationshipKeyType.RelationshipWithSourceEntityKey)
			{
				SourceBackingFieldPickerProps = SourceBackingFieldPickerProps.Update(layerOrStandaloneTable, _allowedFieldTypes, _showFieldAliases);
			}
			else
			{
				SourceEntityFieldPickerProps = SourceEntityFieldPickerProps.Update(layerOrStandaloneTable, _allowedFieldTypes, _showFieldAliases);
			}
			return Task.CompletedTask;
		}

		/// <summary>
		/// Mirrors the source-side handler for the target entity and its two pickers.
		/// </summary>
		private Task HandleTargetEntitySourceMapChanged()
		{
			if (SelectedTargetEntity == null || KeyType == LinkChartRelationshipKeyType.None)
			{
				return Task.CompletedTask;
			}
			Map map = _linkChart?.Map;
			MapMember layerOrStandaloneTable = map?.GetLayerOrStandaloneTable(SelectedTargetEntity.LayerURI);
			if (KeyType == LinkChartRelationshipKeyType.RelationshipWithSourceEntityKey)
			{
				TargetBackingFieldPickerProps = TargetBackingFieldPickerProps.Update(layerOrStandaloneTable, _allowedFieldTypes, _showFieldAliases);
			}
			else
			{
				TargetEntityFieldPickerProps = TargetEntityFieldPickerProps.Update(layerOrStandaloneTable, _allowedFieldTypes, _showFieldAliases);
			}
			return Task.CompletedTask;
		}

		public Func<MapMember, bool> MapMemberFilter => ProHelper.MapMemberFilterFuncForLayerAndStandaloneTable;

		/// <summary>
		/// For a source-entity key, each backing picker is built from its entity's layer. For a
		/// relationship key, both backing pickers share the one table named by MapMemberURI, and
		/// the entity pickers use the entities' layers. For None, both backing pickers are updated
		/// with a null map member.
		/// </summary>
		private Task UpdateFieldPickers()
		{
			Map map = _linkChart?.Map;
			MapMember mapMemberBackingSource = null;
			MapMember mapMemberBackingTarget = null;
			if (KeyType == LinkChartRelationshipKeyType.RelationshipWithSourceEntityKey)
			{
				mapMemberBackingSource = map?.GetLayerOrStandaloneTable(SelectedSourceEntity?.LayerURI);
				mapMemberBackingTarget = map?.GetLayerOrStandaloneTable(SelectedTargetEntity?.LayerURI);
			}
			else if (KeyType == LinkChartRelationshipKeyType.RelationshipWithRelationshipKey)
			{
				mapMemberBackingSource = map?.GetLayerOrStandaloneTable(MapMemberURI);
				mapMemberBackingTarget = map?.GetLayerOrStandaloneTable(MapMemberURI);
				MapMember mapMemberRelationshipSource = map?.GetLayerOrStandaloneTable(SelectedSourceEntity?.LayerURI);
				MapMember mapMemberRelationshipTarget = map?.GetLayerOrStandaloneTable(SelectedTargetEntity?.LayerURI);
				SourceEntityFieldPickerProps = SourceEntityFieldPickerProps.Update(mapMemberRelationshipSource, _allowedFieldTypes, _showFieldAliases);
				TargetEntityFieldPickerProps = TargetEntityFieldPickerProps.Update(mapMemberRelationshipTarget, _allowedFieldTypes, _showFieldAliases);
			}
			SourceBackingFieldPickerProps = SourceBackingFieldPickerProps.Update(mapMemberBackingSource, _allowedFieldTypes, _showFieldAliases);
			TargetBackingFieldPickerProps = TargetBackingFieldPickerProps.Update(mapMemberBackingTarget, _allowedFieldTypes, _showFieldAliases);
			return Task.CompletedTask;
		}

		/// <summary>
		/// Fields are written directly so no setter side effects run, except for the entities,
		/// whose setters start early-exiting refreshes. With notifyUI false, as the constructor
		/// passes, no property notifications are raised.
		/// </summary>
		internal override void ResetViewModel(bool notifyUI = true)
		{
			_name = string.Empty;
			SelectedSourceEntity = null;
			SelectedTargetEntity = null;
			_sourceBackingFieldPickerProps = null;
			_targetBackingFieldPickerProps = null;
			_sourceEntityFieldPickerProps = null;
			_targetEntityFieldPickerProps = null;
			_defaultLabel = string.Empty;
			if (notifyUI)
			{
				this.NotifyPropertyChanged("Name");
				this.NotifyPropertyChanged("SelectedSourceEntity");
				this.NotifyPropertyChanged("SelectedTargetEntity");
				this.NotifyPropertyChanged("SourceBackingFieldPickerProps");
				this.NotifyPropertyChanged("TargetBackingFieldPickerProps");
				this.NotifyPropertyChanged("SourceEntityFieldPickerProps");
				this.NotifyPropertyChanged("TargetEntityFieldPickerProps");
				this.NotifyPropertyChanged("DefaultLabel");
				this.NotifyPropertyChanged("MapURI");
				this.NotifyPropertyChanged("MapMemberURI");
			}
		}
	}
}
