/*
 * Backs the commands of a multi-page load-table wizard that maps rows of a source table into
 * entities, relationships, properties, spatial columns and provenance records of a knowledge
 * graph, then runs the load. Every command property builds its RelayCommand on first access and
 * caches it in a backing field, pairing an action with a can-execute check that reads the view
 * model's selections and collections. Add commands insert new items at Count - 1, just before each
 * collection's current last entry. Most edits set HasProcessChanges and then call a validation
 * method. The run command starts PerformImport on a background task; PerformImport ends by calling
 * FinalizeImport, which marshals the result text and page status back to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Extensions;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using Microsoft.Win32;

using QuaneniaSoftware.Windows.Extensions;

using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    public partial class LoadTableViewModel : Pane, IContentsProvider, IDisposable
    {
        #region Commands and Handlers

        #region Navigation commands

        /// <summary>
        /// A command to navigate forward on the wizard
        /// </summary>
        public ICommand NavigateForwardCommand
        {

            // Built once on first get and cached, so every binding shares the same command
            // instance; the other command properties follow the same pattern.
            get
            {
                if (_navigateForwardCommand == null)
                {
                    _navigateForwardCommand = new RelayCommand(() =>
                    {
                        // Increments SelectedPage through the property rather than the field, so
                        // whatever the property setter does on a page change runs here too.
                        ++SelectedPage;
                    }, () =>
                    {
                        // Only allows a move when a next page exists and is enabled. With 4 pages
                        // and page 2 selected, it checks page 3's IsEnabled; with page 3 selected,
                        // 3 < 3 is false and the command is disabled.
                        var canNavigate = _selectedPage < _pages.Count - 1 && _pages[_selectedPage + 1].IsEnabled;
                        return canNavigate;

                    });
                }
                return _navigateForwardCommand;
            }
        }

        #endregion

        #region Entity Commands

        /// <summary>
        /// Adds one empty entity to the entity collection; it can always execute.
        /// </summary>
        public ICommand AddEntityCommand
        {
            get
            {
                if (_addEntityCommand == null)
                {
                    _addEntityCommand = new RelayCommand(() =>
                    {
                        // Passing Count - 1 places the new entity just before the current last
                        // entry, so that entry stays last; the collection must already hold at
                        // least one entry, or the index would be -1.
                        AddEntity(_entities.Count - 1);
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return true;
                    });
                }
                return _addEntityCommand;
            }
        }

        /// <summary>
        /// Creates one entity for each source column currently selected, in selection order.
        /// </summary>
        public ICommand AddEntityFromColumnCommand
        {
            get
            {
                if (_addEntityFromColumnCommand == null)
                {
                    _addEntityFromColumnCommand = new RelayCommand(() =>
                    {
                        // ToList takes a snapshot, so the loop works over a fixed list even if
                        // AddEntity changes the column selection.
                        foreach (var importColumn in _selectedColumns.ToList())
                        {
                            AddEntity(_entities.Count - 1, importColumn);
                        }
                        // Set once after the loop, even if the snapshot was empty and no entity
                        // was added.
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return true;
                    });
                }
                return _addEntityFromColumnCommand;
            }
        }

        #endregion

        #region Relationship Commands

        /// <summary>
        /// Creates a relationship definition, inserts it before the last entry, and when provenance
        /// is supported seeds it with the reserved system id properties.
        /// </summary>
        public ICommand AddRelationshipCommand
        {
            get
            {
                if (_addRelationshipCommand == null)
                {
                    _addRelationshipCommand = new RelayCommand(() =>
                    {
                        RelationshipInfoModel relationshipNew = new RelationshipInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames);
                        // The handler is attached before insertion and is detached again by
                        // DeleteRelationshipsCommand when the relationship is removed.
                        relationshipNew.PropertyChanged += RelationshipInfoOnPropertyChanged;
                        _relationships.Insert(_relationships.Count - 1, relationshipNew);
                        // Exposes the new item through AddedRelationship, so bindings can react to
                        // the most recent addition.
                        AddedRelationship = relationshipNew;
                        if (_isProvenanceSupported)
                        {
                            // Adds one system property for each reserved system id name, each
                            // flagged IsSystemProperty and named after the reserved name.
                            foreach (string systemIdPropertyName in _reservedSystemIdPropertyNames)
                            {
                                PropertyInfoModel propertyIdModel = new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties);
                                propertyIdModel.IsSystemProperty = true;
                                propertyIdModel.Name = systemIdPropertyName;
                                relationshipNew.SystemProperties.Add(propertyIdModel);
                            }
                        }
                        // Duplicate checking runs after insertion so the new, unnamed relationship
                        // is compared against the existing ones before the page errors are
                        // recomputed.
                        CheckRelationshipDuplicates();
                        ValidatePageErrors();
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return true;
                    });
                }
                return _addRelationshipCommand;
            }
        }

        #endregion

        #region Run and Cancel Commands

        /// <summary>
        /// Resets all result and progress state, builds the loading configuration, then starts
        /// PerformImport in the background; it is enabled only while _canRunImport is true.
        /// </summary>
        public ICommand RunImportCommand
        {
            get
            {
                if (_runImportCommand == null)
                {
                    _runImportCommand = new RelayCommand(() =>
                    {
                        // The error and warning flags and the message list are cleared first, so
                        // FinalizeImport reports only on this run.
                        _hasImportErrors = false;
                        _hasImportWarnings = false;
                        _errorMessages.Clear();

                        ImportResultType = MessageType.Info;
                        ShowImportResult = false;
                        IsImportRunning = true;

                        // Marks the review/run page busy with an Unknown result until
                        // FinalizeImport sets the final status.
                        _pages[_reviewRunPageId].IsBusy = true;
                        _pages[_reviewRunPageId].Result = MessageType.Unknown;

                        // The progress starts as indeterminate, with -1 for Position and
                        // TotalRowsCount, since no row counts are known before the load reports
                        // any.
                        _importProgress.IsInfinite = true;
                        _importProgress.Position = -1;
                        _importProgress.IsInterrupted = false;
                        _importProgress.IsRunning = true;
                        _importProgress.CurrentRowsCount = 0;
                        _importProgress.TotalRowsCount = -1;
                        _importProgress.HasError = false;
                        _importProgress.ErrorMessage = string.Empty;

                        // The configuration is captured in a field here, on the calling thread,
                        // and PerformImport later serializes that same snapshot to XML.
                        _currentDataLoadingConfiguration = CreateDataLoadingConfiguration(true);

                        // A fresh progressor source is created for each run; its cancellation
                        // token source is what CancelImportCommand signals and what PerformImport
                        // or FinalizeImport disposes.
                        _importProgressor = new BackgroundProgressorSource();
                        // PerformImport runs off the UI thread, so the UI-bound state it changes
                        // afterward is pushed back through the dispatcher in FinalizeImport.
                        BackgroundTask.Run(PerformImport, _importProgressor.Progressor, TaskContinuationOptions.None);

                    }, () =>
                    {
                        return _canRunImport;
                    });
                }
                return _runImportCommand;
            }
        }

        /// <summary>
        /// Requests cancellation of the running load; enabled only while _isImportRunning is true.
        /// </summary>
        public ICommand CancelImportCommand
        {
            get
            {
                if (_cancelImportCommand == null)
                {
                    _cancelImportCommand = new RelayCommand(() =>
                    {
                        // The null check covers the case where no run has started yet and no
                        // progressor exists.
                        if (_importProgressor != null)
                        {
                            // Only signals the token; the load ends by throwing
                            // OperationCanceledException, which PerformImport catches and records
                            // as an interruption.
                            _importProgressor.CancellationTokenSource.Cancel();
                        }
                    }, () =>
                    {
                        return _isImportRunning;
                    });
                }
                return _cancelImportCommand;
            }
        }

        /// <summary>
        /// Runs the table load on a background thread, records whether it failed, was canceled or
        /// had errors, settles the close dialog and token disposal, then queues the UI completion
        /// work.
        /// </summary>
        private void PerformImport()
        {
            try
            {
                // If there is no current project, the load call is skipped, ImportStartTime keeps
                // its earlier value, and the finally block still runs and reports completion.
                Project currentProject = Project.Current;
                if (currentProject != null)
                {
                    // The start time is taken just before the call, so the duration measures only
                    // the load itself.
                    _importProgress.ImportStartTime = DateTime.Now;

                    // The returned number is an error count. The out parameters collect the type
                    // names and encoded object ids of the processed rows, which are later passed
                    // to the new link chart.
                    int errors = KnowledgeGraphModule.KGEditService_LoadTable(
                        currentProject.ID,
                        AssociatedKnowledgeGraph.InvestigationCimPath,
                        (uint)InstanceID,
                        Resources.Ltp_LoadDataOp,
                        SourceTableLocation,
                        XmlUtil.ToXml(_currentDataLoadingConfiguration),
                        out _typeNamesProcessed,
                        out _encodedOIDsProcessed);

                    // Any positive count marks the run as completed with errors; it is not an
                    // interruption, so the link chart can still open.
                    _hasImportErrors = errors > 0;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancellation sets IsInterrupted but leaves HasError false, which makes
                // FinalizeImport report it as canceled rather than failed.
                _importProgress.IsInterrupted = true;
                _importProgress.IsRunning = false;
            }
            catch (Exception exc)
            {
                // Other exceptions mark the run interrupted and keep the exception message for the
                // result text; FinalizeImport substitutes a generic message when that text is
                // empty.
                _importProgress.IsInterrupted = true;
                _importProgress.HasError = true;
                _importProgress.ErrorMessage = exc.Message;
                _importProgress.IsRunning = false;
                Trace.TraceError(exc.Message);
            }
            finally
            {
                // Decides who disposes the token source. If an open close-view dialog refuses
                // SetDialogResult, disposal is deferred to FinalizeImport through
                // _isCloseHandledByUser; otherwise it happens here.
                _isCloseHandledByUser = false;
                // The lock on _closeViewSync keeps the check and use of _closeViewDialogViewModel
                // consistent with any other code that takes the same lock.
                lock (_closeViewSync)
                {
                    if (_closeViewDialogViewModel != null)
                    {
                        if (!_closeViewDialogViewModel.SetDialogResult(true, false))
                        {
                            _isCloseHandledByUser = true;
                        }
                        else
                        {
                            _importProgressor.CancellationTokenSource.Dispose();
                            _isCloseHandledByUser = false;
                        }
                    }
                    else
                    {
                        _importProgressor.CancellationTokenSource.Dispose();
                        _isCloseHandledByUser = false;
                    }
                }

                // End time and duration are set before FinalizeImport queues its work, so the
                // message it builds shows the full run.
                _importProgress.ImportEndTime = DateTime.Now;
                // Duration is in seconds as a double; for example, a start at 10:00:00 and an end
                // at 10:00:12.6 gives 12.6, which FinalizeImport formats as 13.
                _importProgress.ImportDuration = _importProgress.ImportEndTime.Subtract(_importProgress.ImportStartTime).TotalSeconds;

                // FinalizeImport queues its UI update first; the two dispatches below use the
                // default Normal priority, so they run after it, in queue order.
                FinalizeImport();

                // A new link chart is opened only for runs that were not interrupted and only when
                // the user asked for it; runs with errors still qualify.
                if (!_importProgress.IsInterrupted && _displayResultInNewLinkChart)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        KnowledgeGraphModule.Current.AddToNewLinkChart_Explicit(
                            Internal.KnowledgeGraph.Utilities.DataConnectionHelper.GetServiceURIFromDataConnection(_associatedKnowledgeGraph.DataConnection),
                            false, _typeNamesProcessed, _encodedOIDsProcessed, "");
                    }));
                }
                // The completion event is published on every outcome, including cancellation and
                // failure, so listeners always learn that the process ended.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    InvestigationEvent.PublishAsync(new InvestigationEventArgs(_associatedKnowledgeGraph.InvestigationCimPath, null, InvestigationEventAction.LoadTableProcessCompleted));
                }));
            }
        }

        /// <summary>
        /// Builds the user-visible outcome of a run from the flags set by PerformImport and applies
        /// it on the UI thread.
        /// </summary>
        private void FinalizeImport()
        {
            // Everything here touches bound properties and collections, so it runs through the
            // dispatcher instead of on the background thread that calls this method.
            Action postImportAction = new Action(() =>
            {
                IsImportRunning = false;
                ShowImportResult = true;

                MessageType messageType = MessageType.Info;

                // The order of checks sets precedence: an interruption outranks an error count,
                // errors outrank warnings, and only a clean run reaches Success.
                if (_hasImportErrors || _importProgress.IsInterrupted)
                {
                    if (_importProgress.IsInterrupted)
                    {
                        ImportResultType = MessageType.Error;
                        ImportResultDescription = Resources.Ltp_LoadTableFailed;
                        messageType = MessageType.Error;
                    }
                    else
                    {
                        ImportResultType = MessageType.Error;
                        ImportResultDescription = Resources.Ltp_ProcessCompletedWithErrors;
                        messageType = MessageType.Error;
                    }
                }
                else
                {
                    if (_hasImportWarnings)
                    {
                        ImportResultType = MessageType.Warning;
                        ImportResultDescription = Resources.Ltp_ProcessCompletedWithWarnings;
                        messageType = MessageType.Warning;
                    }
                    else
                    {
                        ImportResultType = MessageType.Success;
                        // A successful run leaves messageType as Info, so the summary message is
                        // shown as informational rather than as success.
                        ImportResultDescription = Resources.Ltp_ProcessCompleted;
                    }
                }
                
                string errorMessage = string.Empty;
                if (_importProgress.IsInterrupted)
                {
                    // For an interrupted run, the summary is the exception text, or a generic
                    // unexpected-error text if that is empty; a cancellation without an error gets
                    // the canceled text.
                    string cancelMessage = _importProgress.HasError
                        ? (string.IsNullOrEmpty(_importProgress.ErrorMessage) ? Resources.Ltp_UnexpectedErrorDuringImport : _importProgress.ErrorMessage)
                        : Resources.Ltp_ProcessCanceled;
                    errorMessage += cancelMessage;
                }
                else
                {
                    // For a finished run, the summary reports the row count, for example the
                    // completed-loading text, then 2500, then the rows caption.
                    errorMessage += $"{Resources.Ltp_CompletedLoading} {_importProgress.CurrentRowsCount} {Resources.Ltp_RowsCaption}.";
                }
                
                MessageInfoModel errorMessageInfo = new MessageInfoModel
                {
                    MessageType = messageType,
                    Message = errorMessage
                };
                _errorMessages.Add(errorMessageInfo);

                // The second message shows the start as a long date plus long time, followed by
                // either the failed-at or completed-at text.
                string durationMessage = $"{Resources.Ltp_StartTime}: {_importProgress.ImportStartTime.ToLongDateString()} {_importProgress.ImportStartTime.ToLongTimeString()}\n";
                if (_importProgress.IsInterrupted)
                {
                    durationMessage += Resources.Ltp_FailedAt;
                }
                else
                {
                    durationMessage += Resources.Ltp_CompletedAt;
                }
                // The elapsed time uses the format 0, which rounds to a whole number of seconds.
                durationMessage += $" {_importProgress.ImportEndTime.ToLongDateString()} {_importProgress.ImportEndTime.ToLongTimeString()} ({Resources.Ltp_Elapsed} {_importProgress.ImportDuration:0} {Resources.Ltp_Seconds}).";

                MessageInfoModel durationMessageInfo = new MessageInfoModel
                {
                    MessageType = MessageType.Info,
                    Message = durationMessage
                };
                _errorMessages.Add(durationMessageInfo);

                // Clearing IsBusy and setting the page result ends the busy state that
                // RunImportCommand set on the review/run page.
                _pages[_reviewRunPageId].IsBusy = false;
                _pages[_reviewRunPageId].Result = _importResultType;

                // Completes the deferred disposal: when the close dialog refused its result in
                // PerformImport, the token source is disposed here, after the result has been
                // shown.
                if (_isCloseHandledByUser)
                {
                    _importProgressor.CancellationTokenSource.Dispose();
                }
            });
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                postImportAction();
            }), DispatcherPriority.Normal);
        }

        #endregion

        #region Delete Commands

        /// <summary>
        /// Removes each selected entity that is not a placeholder, then revalidates page
        /// navigation; it is enabled whenever anything is selected, placeholders included.
        /// </summary>
        public ICommand DeleteEntitiesCommand
        {
            get
            {
                if (_deleteEntitiesCommand == null)
                {
                    _deleteEntitiesCommand = new RelayCommand(() =>
                    {
                        // The snapshot taken with ToList keeps the loop stable while CleanupEntity
                        // changes the entity collections.
                        foreach (var entity in _selectedEntities.Where(ent => !ent.IsPlaceholder).ToList())
                        {
                            CleanupEntity(entity);
                        }
                        HasProcessChanges = true;
                        ValidatePageNavigation();
                    }, () =>
                    {
                        return _selectedEntities.Count > 0;
                    });
                }
                return _deleteEntitiesCommand;
            }
        }

        /// <summary>
        /// Removes the selected relationships, first cleaning up the entity properties they
        /// reference, then rechecks duplicates and page errors.
        /// </summary>
        public ICommand DeleteRelationshipsCommand
        {
            get
            {
                if (_deleteRelationshipsCommand == null)
                {
                    _deleteRelationshipsCommand = new RelayCommand(() =>
                    {
                        foreach (var selectedRelationship in _selectedRelationships.ToList())
                        {
                            // Cleanup raises property changed events for some properties, so 
                            // make a copy of the list first.
                            var entityDestProps = selectedRelationship.EntityDestinationProperties;
                            // Both property lists are read before any cleanup, so the loops below
                            // start from the relationship's state at that moment.
                            var entitySourceProps = selectedRelationship.EntitySourceProperties;
                            foreach (var entityDestProp in entityDestProps)
                            {
                                CleanupEntityProperty(entityDestProp);
                            }
                            foreach (var entitySourceProp in entitySourceProps)
                            {
                                CleanupEntityProperty(entitySourceProp);
                            }

                            // The relationship is removed only after its endpoint properties are
                            // cleaned up, and its handler is detached so it no longer raises
                            // events into this view model.
                            _relationships.Remove(selectedRelationship);
                            selectedRelationship.PropertyChanged -= RelationshipInfoOnPropertyChanged;
                        }
                        HasProcessChanges = true;
                        // Duplicate checking reruns after all removals, because removing one
                        // relationship can clear a duplicate flag on another.
                        CheckRelationshipDuplicates();
                        ValidatePageErrors();
                    }, () =>
                    {
                        return _selectedRelationships.Count > 0;
                    });
                }
                return _deleteRelationshipsCommand;
            }
        }

        #endregion

        #region Property Commands

        /// <summary>
        /// Cleans up every selected property, then revalidates page navigation.
        /// </summary>
        public ICommand DeletePropertiesCommand
        {
            get
            {
                if (_deletePropertiesCommand == null)
                {
                    _deletePropertiesCommand = new RelayCommand(() =>
                    {
                        foreach (var selectedProperty in _selectedProperties.ToList())
                        {
                            CleanupEntityProperty(selectedProperty);
                        }
                        HasProcessChanges = true;
                        ValidatePageNavigation();
                    }, () =>
                    {
                        return _selectedProperties.Count > 0;
                    });
                }
                return _deletePropertiesCommand;
            }
        }

        /// <summary>
        /// Adds a blank property flagged IsNewProperty to the current item's property list, just
        /// before its last entry.
        /// </summary>
        public ICommand AddPropertyCommand
        {
            get
            {
                if (_addPropertyCommand == null)
                {
                    _addPropertyCommand = new RelayCommand(() =>
                    {
                        PropertyInfoModel propertyInfonew = new PropertyInfoModel(_associatedKnowledgeGraph.InvestigationCimPath, _reservedSystemPropertyNames, _allowedSystemProperties);
                        propertyInfonew.IsNewProperty = true;
                        AddProperty(_itemProperties.Count - 1, propertyInfonew);
                    }, () =>
                    {
                        // Enabled for a selected relationship, or for a selected entity whose type
                        // does not take its name from a lookup. A lookup-named type qualifies only
                        // if its multiple-type lookup has a non-empty default type name; for
                        // example, a lookup type with an empty default name disables the command.
                        return (_selectedEntity != null && (!_selectedEntity.Type.NameIsTypeLookup || (_selectedEntity.Type.MultipleTypeLookup != null && !string.IsNullOrEmpty(_selectedEntity.Type.MultipleTypeLookup.DefaultTypeName)))) || _selectedRelationship != null;
                    });
                }
                return _addPropertyCommand;
            }
        }

        /// <summary>
        /// Moves the selected source spatial columns into the target list, which feeds the spatial
        /// coordinates summary.
        /// </summary>
        public ICommand AddSpatialColumnCommand
        {
            get
            {
                if (_addSpatialColumnCommand == null)
                {
                    _addSpatialColumnCommand = new RelayCommand(() =>
                    {
                        // Snapshot first, because the loop removes items from the source
                        // collection that the selection may be drawn from.
                        foreach (var importColumn in _selectedSourceSpatialColumns.ToList())
                        {
                            _targetSpatialColumns.Add(importColumn);
                            _sourceSpatialColumns.Remove(importColumn);
                        }
                        // The summary is a derived property, so it is notified by hand after the
                        // lists change.
                        this.NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
                        ValidateColumnUsage();
                        // The error is cleared without further checks, since the can-execute check
                        // guarantees at least one column was just added.
                        _selectedSpatial.HasError = false;
                        _selectedSpatial.ErrorMessage = string.Empty;
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return _selectedSpatial != null && _selectedSourceSpatialColumns.Count > 0;
                    });
                }
                return _addSpatialColumnCommand;
            }
        }

        /// <summary>
        /// Moves the selected target spatial column back to the source list and sets or clears the
        /// spatial error from ImportColumns.
        /// </summary>
        public ICommand RemoveSpatialColumnCommand
        {
            get
            {
                if (_removeSpatialColumnCommand == null)
                {
                    _removeSpatialColumnCommand = new RelayCommand(() =>
                    {
                        var importColumnInfo = _selectedTargetSpatialColumn;
                        _sourceSpatialColumns.Add(importColumnInfo);
                        _targetSpatialColumns.Remove(importColumnInfo);

                        this.NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
                        ValidateColumnUsage();
                        // The error state follows the count of _selectedSpatial.ImportColumns:
                        // zero columns sets the no-columns message, any other count clears it.
                        if (_selectedSpatial.ImportColumns.Count > 0)
                        {
                            _selectedSpatial.HasError = false;
                            _selectedSpatial.ErrorMessage = string.Empty;
                        }
                        else
                        {
                            _selectedSpatial.HasError = true;
                            _selectedSpatial.ErrorMessage = Resources.Ltp_NoColumnsForSpatialCoordinatesMessage;
                        }
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return _selectedSpatial != null && _selectedTargetSpatialColumn != null;
                    });
                }
                return _removeSpatialColumnCommand;
            }
        }

        /// <summary>
        /// Returns every target spatial column to the source list and always sets the no-columns
        /// error, since the target list is left empty.
        /// </summary>
        public ICommand RemoveAllSpatialColumnsCommand
        {
            get
            {
                if (_removeAllSpatialColumnsCommand == null)
                {
                    _removeAllSpatialColumnsCommand = new RelayCommand(() =>
                    {
                        // The loop only reads the target collection; it is cleared after the loop,
                        // so it is not modified while being enumerated.
                        foreach (var importColumnInfo in _targetSpatialColumns)
                        {
                            _sourceSpatialColumns.Add(importColumnInfo);
                        }
                        _targetSpatialColumns.Clear();

                        this.NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
                        ValidateColumnUsage();
                        _selectedSpatial.HasError = true;
                        _selectedSpatial.ErrorMessage = Resources.Ltp_NoColumnsForSpatialCoordinatesMessage;
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return _targetSpatialColumns.Count > 0;
                    });
                }
                return _removeAllSpatialColumnsCommand;
            }
        }

        /// <summary>
        /// Swaps the selected target spatial column with the one above it.
        /// </summary>
        public ICommand MoveSpatialColumnUpCommand
        {
            get
            {
                if (_moveSpatialColumnUpCommand == null)
                {
                    _moveSpatialColumnUpCommand = new RelayCommand(() =>
                    {
                        var importColumnInfo = _selectedTargetSpatialColumn;
                        var indexValue = _targetSpatialColumns.IndexOf(importColumnInfo);
                        _targetSpatialColumns.Remove(importColumnInfo);
                        // After the removal, index - 1 is the slot above. For [A, B, C] with B
                        // selected, index 1 gives [A, C] and then [B, A, C].
                        _targetSpatialColumns.Insert(indexValue - 1, importColumnInfo);

                        this.NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
                        HasProcessChanges = true;

                    }, () =>
                    {
                        // Requires the column to be somewhere below the first slot, so index - 1
                        // is never negative.
                        return _selectedSpatial != null &&
                            _selectedTargetSpatialColumn != null &&
                            _targetSpatialColumns.IndexOf(_selectedTargetSpatialColumn) > 0;
                    });
                }
                return _moveSpatialColumnUpCommand;
            }
        }
        /// <summary>
        /// Swaps the selected target spatial column with the one below it.
        /// </summary>
        public ICommand MoveSpatialColumnDownCommand
        {
            get
            {
                if (_moveSpatialColumnDownCommand == null)
                {
                    _moveSpatialColumnDownCommand = new RelayCommand(() =>
                    {
                        var importColumnInfo = _selectedTargetSpatialColumn;
                        var indexValue = _targetSpatialColumns.IndexOf(importColumnInfo);
                        _targetSpatialColumns.Remove(importColumnInfo);
                        // After the removal the list is one shorter, so index + 1 lands after the
                        // former next item. For [A, B, C] with B selected, index 1 gives [A, C]
                        // and then [A, C, B].
                        _targetSpatialColumns.Insert(indexValue + 1, importColumnInfo);

                        this.NotifyPropertyChanged(nameof(SpatialCoordinatesSummary));
                        HasProcessChanges = true;

                    }, () =>
                    {
                        // Requires the column to be above the last slot, so index + 1 never
                        // exceeds the shortened list's count.
                        return _selectedSpatial != null &&
                            _selectedTargetSpatialColumn != null &&
                            _targetSpatialColumns.IndexOf(_selectedTargetSpatialColumn) < _targetSpatialColumns.Count - 1;
                    });
                }
                return _moveSpatialColumnDownCommand;
            }
        }

        /// <summary>
        /// Creates up to two properties from the current column selection, one for each of the
        /// _propertyFromSource and _propertyFromTarget flags that is set.
        /// </summary>
        public ICommand AddPropertyFromColumnCommand
        {
            get
            {
                if (_addPropertyFromColumnCommand == null)
                {
                    _addPropertyFromColumnCommand = new RelayCommand(() =>
                    {
                        // HasProcessChanges is set before the flags are checked, so it is marked
                        // even when both flags are off and nothing is added.
                        HasProcessChanges = true;
                        // The boolean passed to CreatePropertyFromColumn matches the one passed to
                        // AddProperty below: false for the source flag, true for the target flag.
                        PropertyInfoModel propertyInfonewSource = _propertyFromSource ? CreatePropertyFromColumn(_selectedEntity, false) : null;
                        PropertyInfoModel propertyInfonewTarget = _propertyFromTarget ? CreatePropertyFromColumn(_selectedEntity, true) : null;

                        if (propertyInfonewSource != null)
                        {
                            // Each property is inserted before the current last entry, so with
                            // both flags set the source property ends up ahead of the target
                            // property.
                            AddProperty(_itemProperties.Count - 1, propertyInfonewSource, false);
                        }

                        if (propertyInfonewTarget != null)
                        {
                            AddProperty(_itemProperties.Count - 1, propertyInfonewTarget, true);
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
                return _addPropertyFromColumnCommand;
            }
        }

        /// <summary>
        /// Moves each selected property one slot up, keeping the selected properties in their
        /// relative order.
        /// </summary>
        public ICommand MovePropertyUpCommand
        {
            get
            {
                if (_movePropertyUpCommand == null)
                {
                    _movePropertyUpCommand = new RelayCommand(() =>
                    {
                        // Processing in ascending index order lets adjacent selections move as a
                        // block. With selected indices 2 and 3, index 2 moves to 1 first, then
                        // index 3 moves to 2.
                        foreach (var property in _selectedProperties.OrderBy(sbc => _itemProperties.IndexOf(sbc)).ToList())
                        {
                            int sbcIndex = _itemProperties.IndexOf(property);
                            // This guard is a second check; the can-execute rule already keeps the
                            // topmost selected property at index 1 or below it.
                            if (sbcIndex > 0)
                            {
                                _itemProperties.Move(sbcIndex, sbcIndex - 1);
                            }
                        }
                    }, () =>
                    {
                        bool canMoveProperty = _selectedProperties.Count > 0;
                        if (canMoveProperty)
                        {
                            // Do not allow the first selected property to move up.
                            var minIndex = _selectedProperties.Min(sbc => _itemProperties.IndexOf(sbc));
                            canMoveProperty = canMoveProperty && minIndex >= 1;
                        }

                        return canMoveProperty;
                    });
                }
                return _movePropertyUpCommand;
            }
        }

        /// <summary>
        /// Moves each selected property one slot down, working from the bottom up so adjacent
        /// selections keep their order.
        /// </summary>
        public ICommand MovePropertyDownCommand
        {
            get
            {
                if (_movePropertyDownCommand == null)
                {
                    _movePropertyDownCommand = new RelayCommand(() =>
                    {
                        var propertyList = _selectedProperties.OrderBy(sbc => _itemProperties.IndexOf(sbc)).ToList();
                        // Walking backwards avoids swapping two selected items with each other.
                        // With selected indices 1 and 2, index 2 moves to 3 first, then index 1
                        // moves to 2.
                        for (int index = propertyList.Count - 1; index >= 0; index--)
                        {
                            PropertyInfoModel sbcModel = propertyList[index];
                            int sbcIndex = _itemProperties.IndexOf(sbcModel);
                            if (sbcIndex < _itemProperties.Count - 1)
                            {
                                _itemProperties.Move(sbcIndex, sbcIndex + 1);
                            }
                        }
                    }, () =>
                    {
                        bool canMoveProperty = _selectedProperties.Count > 0;
                        if (canMoveProperty)
                        {
                            // Do not allow the last selected property to move down.
                            var maxIndex = _selectedProperties.Max(sbc => _itemProperties.IndexOf(sbc));

                            // Second to last = _itemProperties.Count - 2
                            canMoveProperty = canMoveProperty && maxIndex < _itemProperties.Count - 2;
                        }

                        return canMoveProperty;
                    });
                }
                return _movePropertyDownCommand;
            }
        }

        #endregion

        /// <summary>
        /// Opens the import result dialog modally, bound to this view model; it is skipped entirely
        /// in test mode so automated runs do not block on a dialog.
        /// </summary>
        public ICommand ShowImportResultCommand
        {
            get
            {
                if (_showImportResultCommand == null)
                {
                    _showImportResultCommand = new RelayCommand(() =>
                    {
                        if (!FrameworkApplication.TestMode)
                        {
                            ImportResultViewModel dialog = new ImportResultViewModel(this);
                            DialogManager.ShowDialog(dialog);

                            bool? dialogResult = dialog.DialogResult;
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
                return _showImportResultCommand;
            }
        }

        /// <summary>
        /// Opens the load-table help topic; any failure is written to the trace and not rethrown,
        /// so the command never breaks the pane.
        /// </summary>
        public ICommand ShowLoadTableHelpCommand
        {
            get
            {
                if (_showLoadTableHelpCommand == null)
                {
                    _showLoadTableHelpCommand = new RelayCommand(() =>
                    {
                        try
                        {
                            FrameworkApplication.ShowHelpTopic(LoadTableHelpId);
                        }
                        catch (Exception exc)
                        {
                            Trace.WriteLine("Failed to open load table help link: " + exc.Message);
                        }
                    }, () =>
                    {
                        return true;
                    });
                }
                return _showLoadTableHelpCommand;
            }
        }

        #region Provenance Commands

        /// <summary>
        /// Creates a provenance record, inserts it before the last entry, and attaches it to every
        /// currently selected provenance property.
        /// </summary>
        public ICommand AddProvenanceCommand
        {
            get
            {
                if (_addProvenanceCommand == null)
                {
                    _addProvenanceCommand = new RelayCommand(() =>
                    {
                        // Insertion, attachment and event subscription happen under
                        // _provenancesSync, the same lock that DeleteProvenancesCommand takes when
                        // removing.
                        lock (_provenancesSync)
                        {
                            ProvenanceInfoModel provenance = new ProvenanceInfoModel(this);
                            // The new record offers the original names of the non-spatial columns
                            // as its column choices.
                            provenance.AvailableColumnNames.AddRange(_nonSpatialColumns.Select(nsc => nsc.OriginalName));
                            // The record gets a reference to the shared custom configuration
                            // collection.
                            provenance.CustomProvenancePropertyConfigurations = _customProvenancePropertyConfigurations;

                            _provenances.Insert(_provenances.Count - 1, provenance);
                            AddedProvenance = provenance;

                            // Add the provenance to all selected properties
                            foreach (var selectedProvenanceProperty in _selectedProvenanceProperties)
                            {
                                // RefreshProvenanceNames runs after each add so the property's
                                // name text includes the new record.
                                selectedProvenanceProperty.Provenances.Add(provenance);
                                selectedProvenanceProperty.RefreshProvenanceNames();
                            }
                            provenance.PropertyChanged += ProvenanceInfoOnPropertyChanged;
                        }
                        // Flipping the flag ensures the value differs from its previous one on
                        // every add.
                        RefreshProvenanceDetails = !_refreshProvenanceDetails;
                        ValidatePageErrors();
                        HasProcessChanges = true;
                    }, () =>
                    {
                        return true;
                    });
                }
                return _addProvenanceCommand;
            }
        }

        /// <summary>
        /// Removes the selected non-placeholder provenance records, detaching each one first from
        /// the selected properties that list it.
        /// </summary>
        public ICommand DeleteProvenancesCommand
        {
            get
            {
                if (_deleteProvenancesCommand == null)
                {
                    _deleteProvenancesCommand = new RelayCommand(() =>
                    {
                        // First update the currently selected properties.
                        var selectedSupportProvenanceInfos = _selectedProvenanceProperties.ToList();

                        // Now delete the selected provenances
                        foreach (var provenance in _selectedProvenances.Where(prop => !prop.IsPlaceholder).ToList())
                        {
                            // Only properties that are selected at the time are updated; a record
                            // held by an unselected property is not removed from that property's
                            // list.
                            foreach (var itemWithProvenance in selectedSupportProvenanceInfos)
                            {
                                if (itemWithProvenance.Provenances.Contains(provenance))
                                {
                                    itemWithProvenance.Provenances.Remove(provenance);
                                    itemWithProvenance.RefreshProvenanceNames();
                                }
                            }

                            // The lock matches the one in AddProvenanceCommand, so a removal and
                            // an add do not change _provenances at the same time.
                            lock (_provenancesSync)
                            {
                                _provenances.Remove(provenance);
                                provenance.PropertyChanged -= ProvenanceInfoOnPropertyChanged;
                            }
                        }

                        ValidatePageErrors();
                        HasProcessChanges = true;
                    }, () =>
                    {
                        // Enabled only when at least one selected provenance record is not a
                        // placeholder, which matches the filter used by the action.
                        return _selectedProvenances.Where(prov => !prov.IsPlaceholder).Count() > 0;
                    });
                }
                return _deleteProvenancesCommand;
            }
        }

        /// <summary>
        /// Opens the fields view for the provenance type named in _provenanceTypeName; it can
        /// always execute.
        /// </summary>
        public ICommand ModifySchemaCommand
        {
            get
            {
                if (_modifySchemaCommand == null)
                {
                    _modifySchemaCommand = new RelayCommand(() =>
                    {
                        // Fire off an asynchronous task to modify the schema.
                        KnowledgeGraphModule.Current.OpenFieldsViewForLoadDataAsync(_provenanceTypeName);
                    }, () =>
                    {
                        return true;
                    });
                }
                return _modifySchemaCommand;
            }
        }

        #endregion

        #endregion
    }
}
