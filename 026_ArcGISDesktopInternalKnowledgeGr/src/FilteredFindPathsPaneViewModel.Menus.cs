/*
 * Builds the dockpane's drop-down menu models and loads, wires and saves filtered find paths
 * configurations. The menus route find-paths, preview add/apply and time-initialization commands
 * to the current link chart, a new one, an existing one, or an investigation. PrepareRunMenu and
 * PrepareInitializeTimeMenus clear the shared menu collections under _menuItemsLock, build new
 * items outside the lock, then add them in one locked block. A layout-options submenu is created
 * once and shared by the run and preview-add menus, and it stores the user's choice in
 * _useHierarchicalLayoutForNewLinkCharts. ActivateConfiguration reads a CIM configuration from the
 * project, turns it into the live current configuration, and subscribes change handlers.
 * PersistConfiguration writes the current or a given configuration back to the project.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// ViewModel for the Filtered Find Paths Dockpane.
	/// </summary>
	internal partial class FilteredFindPathsPaneViewModel : DockPane, IKnowledgeGraphQueryCallback
	{

		#region Commands and Command Support
		/// <summary>
		/// For the new-link-chart command, the parameter is one of three things: unset (quick
		/// entry), an empty string (default template), or an associated link chart's URI. The
		/// existing-link-chart command receives the link chart item itself.
		/// </summary>
		public ICommand FindPathsOnCurrentLinkChartCommand { get; }
		public ICommand FindPathsOnNewLinkChartCommand { get; }
		public ICommand FindPathsOnExistingLinkChartCommand { get; }

		/// <summary>
		/// Parameters follow the same pattern as the find-paths commands: none or an empty string
		/// or a chart URI for a new chart, and the link chart item for an existing chart.
		/// </summary>
		public ICommand AddPreviewToNewLinkChartCommand { get; }
		public ICommand AddPreviewToExistingLinkChartCommand { get; }
		public ICommand AddPreviewToCurrentLinkChartCommand { get; }

		/// <summary>
		/// The existing-chart command receives a link chart item, and the investigation command
		/// receives an investigation item, as set up in PrepareRunMenu.
		/// </summary>
		public ICommand ApplyPreviewSelectionToExistingLinkChartCommand { get; }
		public ICommand ApplyPreviewSelectionToCurrentLinkChartCommand { get; }
		public ICommand ApplyPreviewSelectionToInvestigationCommand { get; }

		/// <summary>
		/// The existing-chart variants of these four commands receive the link chart item as their
		/// parameter, as set up in PrepareInitializeTimeMenus.
		/// </summary>
		public ICommand InitializeTimeEventsFromCurrentLinkChartCommand { get; }
		public ICommand InitializeTimeEventsFromExistingLinkChartCommand { get; }

		public ICommand InitializeTimeWindowFromCurrentLinkChartCommand { get; }
		public ICommand InitializeTimeWindowFromExistingLinkChartCommand { get; }
		#endregion

		#region Methods & Support
		/// <summary>
		/// Rebuilds the run, preview add-to and preview apply-to menus from the link charts and
		/// investigations currently associated with the service. Between the first locked clear and
		/// the final locked fill, the three collections are empty.
		/// </summary>
		private void PrepareRunMenu()
		{
			lock (_menuItemsLock)
			{
				_runMenuItems.Clear();
				_previewAddToMenuItems.Clear();
				_previewApplyToMenuItems.Clear();
			}

			var currentCaption = Properties.Resources.Ffp_CurrentLinkChartCaption;
			var runCurrent = new RunMenuItemInfoModel()
			{
				Caption = currentCaption,
				Command = FindPathsOnCurrentLinkChartCommand,
				Icon = "LinkChart16"
			};

			// Submenu with no command of its own. Its children are the default template entry,
			// followed by one entry per associated link chart that passes that chart's URI to the
			// new-link-chart command.
			var runNew = new RunMenuItemInfoModel()
			{
				Caption = Properties.Resources.Ffp_CreateNewLinkChartWithTemplate,
				Icon = "AppendToLinkChart16"
			};

			// The empty string parameter separates this default-template choice from the quick
			// new-chart entry, which sets no parameter at all.
			var newDefault = new RunMenuItemInfoModel()
			{
				Caption = Properties.Resources.Ffp_DefaultTemplate,
				Command = FindPathsOnNewLinkChartCommand,
				CommandParameter = string.Empty,
				Icon = string.Empty
			};
			runNew.MenuItems.Add(newDefault);

			var runNewCaption = Properties.Resources.Ffp_NewLinkChart;
			var runNewQuick = new RunMenuItemInfoModel()
			{
				Caption = runNewCaption,
				Command = FindPathsOnNewLinkChartCommand,
				Icon = "LinkChartNew16"
			};

			// The layout options are created only once per view model. Later rebuilds therefore
			// reuse the same items with their check state, and the IsCheckedChanged handlers are
			// attached only once. The initial checks mirror the flag: false leaves Default checked
			// and Hierarchical unchecked.
			if (_newLinkChartLayoutOptionsMenuItem == null)
			{
				_newLinkChartLayoutOptionsMenuItem = new RunMenuItemInfoModel()
				{
					Caption = Properties.Resources.Ffp_NewLinkChartLayoutOptionsCaption,
					Icon = "CogWheel16",
				};

				_newLinkChartDefaultLayoutOptionMenuItem = new RunMenuItemInfoModel()
				{
					Caption = Properties.Resources.Ffp_NewLinkChartLayoutOptionDefault,
					Description = Properties.Resources.Ffp_DefaultLayoutOptionDescription,
					IsCheckable = true,
					IsChecked = !_useHierarchicalLayoutForNewLinkCharts,
					Icon = string.Empty
				};

				_newLinkChartHierarchicalLayoutOptionMenuItem = new RunMenuItemInfoModel()
				{
					Caption = Properties.Resources.Ffp_NewLinkChartLayoutOptionHierarchical,
					Description = Properties.Resources.Ffp_HierarchicalLayoutOptionDescription,
					IsCheckable = true,
					IsChecked = _useHierarchicalLayoutForNewLinkCharts,
					Icon = string.Empty
				};

				_newLinkChartLayoutOptionsMenuItem.MenuItems.Add(_newLinkChartDefaultLayoutOptionMenuItem);
				_newLinkChartLayoutOptionsMenuItem.MenuItems.Add(_newLinkChartHierarchicalLayoutOptionMenuItem);

				_newLinkChartDefaultLayoutOptionMenuItem.IsCheckedChanged += NewLinkChartLayoutOption_Changed;
				_newLinkChartHierarchicalLayoutOptionMenuItem.IsCheckedChanged += NewLinkChartLayoutOption_Changed;
			}

			// Link charts are looked up by the current configuration's service URI. Investigations
			// further down are looked up by the _serviceURI field instead.
			var linkCharts = KnowledgeGraphModule.GetAssociatedLinkCharts([_currentConfiguration.ServiceURI], false);

			var previewCurrentListCaption = Properties.Resources.Ffp_CurrentLinkChartCaption;
			var previewCurrentList = new RunMenuItemInfoModel()
			{
				Caption = previewCurrentListCaption,
				Command = AddPreviewToCurrentLinkChartCommand,
				Icon = "LinkChart16"
			};

			var previewNewListCaption = Properties.Resources.Ffp_NewLinkChart;
			var previewNewList = new RunMenuItemInfoModel()
			{
				Caption = previewNewListCaption,
				Command = AddPreviewToNewLinkChartCommand,
				Icon = "LinkChartNew16"
			};

			var previewAddToNewChoose = new RunMenuItemInfoModel()
			{
				Caption = Properties.Resources.Ffp_CreateNewLinkChartWithTemplate,
				Icon = "AppendToLinkChart16"
			};

			var previewAddToNewDefault = new RunMenuItemInfoModel()
			{
				Caption = Properties.Resources.Ffp_DefaultTemplate,
				Command = AddPreviewToNewLinkChartCommand,
				CommandParameter = string.Empty,
				Icon = string.Empty
			};
			previewAddToNewChoose.MenuItems.Add(previewAddToNewDefault);

			var previewApplyCurrent = new RunMenuItemInfoModel()
			{
				Caption = Properties.Resources.Ffp_CurrentLinkChartCaption,
				Command = ApplyPreviewSelectionToCurrentLinkChartCommand,
				Icon = "LinkChart16"
			};

			var applyPreviewChartsList = new List<RunMenuItemInfoModel>();
			var applyPreviewInverstigationsList = new List<RunMenuItemInfoModel>();
			var findPathsChartsList = new List<RunMenuItemInfoModel>();
			var addPreviewToChartsList = new List<RunMenuItemInfoModel>();
			// Each associated link chart adds five entries: find paths on it, apply preview
			// selection to it, add preview to it, and two template entries that pass its URI under
			// the two create-with-template submenus.
			foreach (var linkChart in linkCharts)
			{
				var findPathsMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = FindPathsOnExistingLinkChartCommand,
					CommandParameter = linkChart,
					Icon = "LinkChart16"
				};
				findPathsChartsList.Add(findPathsMenuItem);

				var previewApplyChartMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = ApplyPreviewSelectionToExistingLinkChartCommand,
					CommandParameter = linkChart,
					Icon = "LinkChart16"
				};
				applyPreviewChartsList.Add(previewApplyChartMenuItem);

				var addToNewChooseMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = FindPathsOnNewLinkChartCommand,
					CommandParameter = linkChart.URI,
					Icon = "LinkChart16"
				};
				runNew.MenuItems.Add(addToNewChooseMenuItem);

				var addPreviewToMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = AddPreviewToExistingLinkChartCommand,
					CommandParameter = linkChart,
					Icon = "LinkChart16"
				};

				addPreviewToChartsList.Add(addPreviewToMenuItem);

				var addPreviewToNewChooseMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = AddPreviewToNewLinkChartCommand,
					CommandParameter = linkChart.URI,
					Icon = "LinkChart16"
				};

				previewAddToNewChoose.MenuItems.Add(addPreviewToNewChooseMenuItem);
			}

			// Each investigation yields one apply-preview entry. These end up after the link
			// charts in the apply-to menu.
			var investigationsList = KnowledgeGraphModule.GetAssociatedInvestigations([_serviceURI]);
			foreach (var investigation in investigationsList)
			{
				var previewApplyInvestigationsMenuItem = new RunMenuItemInfoModel()
				{
					Caption = investigation.Name,
					Command = ApplyPreviewSelectionToInvestigationCommand,
					CommandParameter = investigation,
					Icon = "Investigation16"
				};
				applyPreviewInverstigationsList.Add(previewApplyInvestigationsMenuItem);
			}

			// Final run menu order: quick new, template submenu, separator, layout options,
			// separator, an optional existing-charts folder, then current. With no associated
			// charts the folder is omitted, so the menu has six entries.
			lock (_menuItemsLock)
			{
				_runMenuItems.Add(runNewQuick);
				_runMenuItems.Add(runNew);
				_runMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });

				_runMenuItems.Add(_newLinkChartLayoutOptionsMenuItem);
				_runMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });

				// The folder is added only when at least one chart exists, so an empty submenu
				// never appears.
				if (findPathsChartsList.Count > 0)
				{
					RunMenuItemInfoModel foldererMenuItem = new RunMenuItemInfoModel() { Caption = Properties.Resources.Ffp_ExistingLinkChartsCaption, Icon = "LinkChartFolderOpen16" };
					foldererMenuItem.MenuItems.AddRange(findPathsChartsList);
					_runMenuItems.Add(foldererMenuItem);
				}

				_runMenuItems.Add(runCurrent);

				// The preview add-to menu mirrors the run menu's order. It uses the preview
				// commands and the same shared layout-options item.
				_previewAddToMenuItems.Add(previewNewList);
				_previewAddToMenuItems.Add(previewAddToNewChoose);
				_previewAddToMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });

				_previewAddToMenuItems.Add(_newLinkChartLayoutOptionsMenuItem);
				_previewAddToMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });

				if (addPreviewToChartsList.Count > 0)
				{
					RunMenuItemInfoModel foldererMenuItem = new RunMenuItemInfoModel() { Caption = Properties.Resources.Ffp_ExistingLinkChartsCaption, Icon = "LinkChartFolderOpen16" };
					foldererMenuItem.MenuItems.AddRange(addPreviewToChartsList);
					_previewAddToMenuItems.Add(foldererMenuItem);
				}

				_previewAddToMenuItems.Add(previewCurrentList);

				// Apply-to order: current chart, then charts, then investigations. A separator
				// precedes each group only when that group is non-empty. For example, zero charts
				// and two investigations give four items: current, separator, and the two
				// investigations.
				_previewApplyToMenuItems.Add(previewApplyCurrent);
				if (applyPreviewChartsList.Count > 0)
				{
					_previewApplyToMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });
				}
				_previewApplyToMenuItems.AddRange(applyPreviewChartsList);
				if (applyPreviewInverstigationsList.Count > 0)
				{
					_previewApplyToMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });
				}
				_previewApplyToMenuItems.AddRange(applyPreviewInverstigationsList);
			}
		}

		/// <summary>
		/// Keeps exactly one layout option checked. Checking either item unchecks the other, and
		/// unchecking either item checks the other. Example: when Hierarchical becomes checked (e
		/// true), the else branch unchecks Default and sets the flag to true.
		/// </summary>
		private void NewLinkChartLayoutOption_Changed(object sender, bool e)
		{
			if (sender == _newLinkChartDefaultLayoutOptionMenuItem)
			{
				if (e)
				{
					_newLinkChartHierarchicalLayoutOptionMenuItem.SetIsChecked(false, false);
					_useHierarchicalLayoutForNewLinkCharts = false;
				}
				else
				{
					_newLinkChartHierarchicalLayoutOptionMenuItem.SetIsChecked(true, false);
					_useHierarchicalLayoutForNewLinkCharts = true;
				}
			}
			else
			{
				if (e)
				{
					_newLinkChartDefaultLayoutOptionMenuItem.SetIsChecked(false, false);
					_useHierarchicalLayoutForNewLinkCharts = true;
				}
				else
				{
					_newLinkChartDefaultLayoutOptionMenuItem.SetIsChecked(true, false);
					_useHierarchicalLayoutForNewLinkCharts = false;
				}
			}
		}

		/// <summary>
		/// Rebuilds the two time-initialization menus with the same clear, build and fill pattern
		/// used by PrepareRunMenu. Each menu holds the current-chart entry, then a separator only
		/// if charts exist, then one entry per associated link chart.
		/// </summary>
		private void PrepareInitializeTimeMenus()
		{
			lock (_menuItemsLock)
			{
				_initializeTimeEventsMenuItems.Clear();
				_initializeTimeWindowMenuItems.Clear();
			}

			var linkCharts = KnowledgeGraphModule.GetAssociatedLinkCharts([_currentConfiguration.ServiceURI], false);

			var timeEventsCurrentCaption = Properties.Resources.Ffp_CurrentLinkChartCaption;
			var timeEventsCurrent = new RunMenuItemInfoModel()
			{
				Caption = timeEventsCurrentCaption,
				Command = InitializeTimeEventsFromCurrentLinkChartCommand,
				Icon = "LinkChart16"
			};

			var timeWindowCurrentCaption = Properties.Resources.Ffp_CurrentLinkChartCaption;
			var timeWindowCurrent = new RunMenuItemInfoModel()
			{
				Caption = timeWindowCurrentCaption,
				Command = InitializeTimeWindowFromCurrentLinkChartCommand,
				Icon = "LinkChart16"
			};

			var timeEventsCharts = new List<RunMenuItemInfoModel>();
			var timeWindowCharts = new List<RunMenuItemInfoModel>();
			foreach (var linkChart in linkCharts)
			{
				var timeEventsMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = InitializeTimeEventsFromExistingLinkChartCommand,
					CommandParameter = linkChart,
					Icon = "LinkChart16"
				};
				timeEventsCharts.Add(timeEventsMenuItem);

				var timeWindowMenuItem = new RunMenuItemInfoModel()
				{
					Caption = linkChart.Name,
					Command = InitializeTimeWindowFromExistingLinkChartCommand,
					CommandParameter = linkChart,
					Icon = "LinkChart16"
				};
				timeWindowCharts.Add(timeWindowMenuItem);
			}

			lock (_menuItemsLock)
			{
				_initializeTimeEventsMenuItems.Add(timeEventsCurrent);
				if (timeEventsCharts.Count > 0)
				{
					_initializeTimeEventsMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });
				}

				_initializeTimeEventsMenuItems.AddRange(timeEventsCharts);

				_initializeTimeWindowMenuItems.Add(timeWindowCurrent);
				if (timeWindowCharts.Count > 0)
				{
					_initializeTimeWindowMenuItems.Add(new RunMenuItemInfoModel() { IsSeparator = true });
				}

				_initializeTimeWindowMenuItems.AddRange(timeWindowCharts);
			}
		}

		/// <summary>
		/// In test mode nothing is shown, so no modal dialog can block the run.
		/// </summary>
		private void ShowModalWarning(string title, string detail)
		{
			if (!FrameworkApplication.TestMode)
			{
				MessageBox.Show(detail, title, MessageBoxButton.OK, MessageBoxImage.Warning);
			}
		}

		/// <summary>
		/// Returns MessageBoxResult.None in test mode without showing anything, so callers must
		/// treat None as no answer.
		/// </summary>
		private MessageBoxResult ShowModalQuery(string title, string detail, MessageBoxButton messageBoxButton, MessageBoxImage messageBoxImage)
		{
			MessageBoxResult result = MessageBoxResult.None;
			if (!FrameworkApplication.TestMode)
			{
				result = MessageBox.Show(detail, title, messageBoxButton, messageBoxImage);
			}

			return result;
		}

		/// <summary>
		/// A null info, or a configuration the project does not contain, leaves the current
		/// configuration untouched.
		/// </summary>
		private async Task ActivateConfiguration(FilteredFindPathsConfigurationInfo configurationInfo, bool validateConfiguration)
		{
			if (configurationInfo != null)
			{
				var cimConfig = await GenerateCIMConfiguration(configurationInfo.CimPath, configurationInfo.ConfigurationName);
				if (cimConfig != null)
				{
					await ActivateCIMConfiguration(configurationInfo.ServiceURI, validateConfiguration, cimConfig);
				}
			}
		}

		/// <summary>
		/// Creates the live configuration using the type filter names current at call time, makes
		/// it current, and then subscribes handlers on its items.
		/// </summary>
		internal async Task ActivateCIMConfiguration(string serviceURI, bool validateConfiguration, CIMFilteredFindPathsConfiguration cimConfiguration)
		{
			var entityFilter = new List<string>();
			var relationshipFilter = new List<string>();
			// The names are copied under the lock into local lists, so the awaited creation below
			// works from a fixed snapshot.
			lock (_typeFilterLock)
			{
				entityFilter.AddRange(_entityTypeFilters.Select(etf => etf.Name));
				relationshipFilter.AddRange(_relationshipTypeFilters.Select(rtf => rtf.Name));
			}

			var configuration = await FilteredFindPathsConfiguration.CreateFilteredFindPathsConfigurationAsync(serviceURI, _workspaceConnection, entityFilter, relationshipFilter, cimConfiguration);
			// Initialization runs before CurrentConfiguration is assigned, so the new
			// configuration is already prepared when it becomes current.
			InitializeConfiguration(configuration, _workspaceConnection);

			CurrentConfiguration = configuration;

			// Only source entities in type mode are wired. Their non-placeholder property filters
			// each get a handler and have their values refreshed one after another, each awaited
			// in turn.
			var entities = configuration.GetSourceEntities().Where(ent => ent.IsInTypeMode).ToList();
			foreach (var entity in entities)
			{
				entity.PropertyChanged += EntityItem_PropertyChanged;

				if (entity.HasPropertyFilters)
				{
					foreach (var propertyFilter in entity.PropertyFilters.Where(pf => !pf.IsPlaceholder))
					{
						propertyFilter.PropertyChanged += PropertyFilter_PropertyChanged;
						await propertyFilter.RefreshPropertyValuesAsync(_workspaceConnection, entity.Type);
					}
				}
			}

			var targetEntities = configuration.GetTargetEntities().Where(ent => ent.IsInTypeMode).ToList();
			foreach (var entity in targetEntities)
			{
				entity.PropertyChanged += EntityItem_PropertyChanged;

				if (entity.HasPropertyFilters)
				{
					foreach (var propertyFilter in entity.PropertyFilters.Where(pf => !pf.IsPlaceholder))
					{
						propertyFilter.PropertyChanged += PropertyFilter_PropertyChanged;
						await propertyFilter.RefreshPropertyValuesAsync(_workspaceConnection, entity.Type);
					}
				}
			}

			// Path filters are wired in both type and instance mode. The last argument passed to
			// the refresh tells it whether the filter's item is an entity rather than a
			// relationship.
			var pathFilters = configuration.GetPathFilters().Where(pf => pf.IsInTypeMode || pf.IsInInstanceMode).ToList();
			foreach (var pathFilter in pathFilters)
			{
				pathFilter.PropertyChanged += PathFilter_PropertyChanged;

				if (pathFilter.HasPropertyFilters)
				{
					foreach (var propertyFilter in pathFilter.PropertyFilters.Where(pf => !pf.IsPlaceholder))
					{
						propertyFilter.PropertyChanged += PropertyFilter_PropertyChanged;
						await propertyFilter.RefreshPropertyValuesAsync(_workspaceConnection, pathFilter.Type, ItemType.Entity == pathFilter.ItemType);
					}
				}
			}

			var traversalDirections = configuration.GetTraversalDirections().Where(td => td.IsInTypeMode).ToList();
			foreach (var traversalDirection in traversalDirections)
			{
				traversalDirection.PropertyChanged += TraversalDirection_PropertyChanged;
			}

			// Time events are wired unless they are in search mode. This is the opposite test to
			// the mode checks used above.
			var timeEvents = configuration.GetTimeEvents().Where(e => !e.IsInSearchMode).ToList();
			foreach (var timeEvent in timeEvents)
			{
				timeEvent.PropertyChanged += TimeEvent_PropertyChanged;
			}

			// When validation is not requested, command availability and statistics are left as
			// they were before activation.
			if (validateConfiguration)
			{
				await CheckCanExecuteFilteredFindPathCommand();

				UpdateStatistics();
			}

			return;
		}

		/// <summary>
		/// Returns null when no project is open or the helper finds nothing. The project is read
		/// inside QueuedTask.Run, which is where ArcGIS Pro requires project and CIM access.
		/// </summary>
		private async Task<CIMFilteredFindPathsConfiguration> GenerateCIMConfiguration(string cimPath, string configurationName)
		{
			CIMFilteredFindPathsConfiguration result = null;
			var project = Project.Current;
			if (project != null)
			{
				await QueuedTask.Run(() =>
				{
					result = FFPConfigHelper.GetFFPConfiguration(project, cimPath, configurationName);
				});
			}

			return result;
		}

		/// <summary>
		/// Saves a configuration under cimPath, adding it when isNewConfiguration is true and
		/// otherwise updating it, and can then select its info entry. A supplied
		/// alternateCimConfiguration is saved as is, without generating one from the current
		/// configuration.
		/// </summary>
		private async Task PersistConfiguration(string cimPath, string configurationName, bool isNewConfiguration, bool selectConfiguration, CIMFilteredFindPathsConfiguration alternateCimConfiguration = null)
		{
			CIMFilteredFindPathsConfiguration cimConfiguration = null;
			if (alternateCimConfiguration != null)
			{
				cimConfiguration = alternateCimConfiguration;
			}
			else
			{
				try
				{
					// When this flag is set, the thrown exception sends control to the catch
					// block, which shows the error dialog and returns without saving. Any
					// exception from generating the CIM configuration takes the same path.
					if (_showConfigurationErrorMessage)
					{
						throw new Exception();
					}
					cimConfiguration = _currentConfiguration.GetCIMFilteredFindPathsConfiguration(configurationName);
				}
				catch
				{
					ShowModalQuery(Properties.Resources.FilteredFindPathsConfigurations, Properties.Resources.Ffp_ConfigurationContainsErrorsMessage, MessageBoxButton.OK, MessageBoxImage.Error);

					return;
				}
			}

			var project = Project.Current;
			// A null CIM configuration or a missing project skips saving, and HasChanges keeps its
			// value.
			if (project != null && cimConfiguration != null)
			{
				await QueuedTask.Run(() =>
				{
					try
					{
						if (isNewConfiguration)
						{
							// A new configuration is added as a one-element array.
							FFPConfigHelper.AddFFPConfigurations(project, cimPath, [cimConfiguration]);
						}
						else
						{
							FFPConfigHelper.UpdateFFPConfiguration(project, cimPath, cimConfiguration);
						}

						// The flag is cleared only after the add or update returns. If either
						// throws, the catch below is reached and HasChanges stays as it was.
						_currentConfiguration.HasChanges = false;

						if (selectConfiguration)
						{
							// The entry must match both cimPath and configurationName. If nothing
							// matches, the current info is left unchanged. The change notification
							// is raised from inside the queued task.
							lock (_configurationInfoLock)
							{
								var configInfo = _configurationInfos.FirstOrDefault(ci => ci.CimPath == cimPath && ci.ConfigurationName == configurationName);
								if (configInfo != null)
								{
									_currentConfigurationInfo = configInfo;
									NotifyPropertyChanged("CurrentConfigurationInfo");
								}
							}
						}
					}
					catch (Exception ex)
					{
						// The error is traced, and the warning is posted to the UI thread without
						// being awaited, so the queued task finishes right away.
						Trace.TraceError(ex.Message);
						_ = Utilities.ThreadHelper.RunOnUIThread(() => ShowModalWarning(Properties.Resources.FilteredFindPathsConfigurations, ex.Message));
					}
				});
			}
		}
		#endregion
	}
}
