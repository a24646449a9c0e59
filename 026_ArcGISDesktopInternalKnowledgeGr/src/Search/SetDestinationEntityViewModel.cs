/*
 * Backs a dialog in which the user picks a destination entity through an entity search manager
 * built on the parent knowledge graph view's data connection. When the search manager reports a
 * non-null selection, the selection is wrapped as the DestinationEntity. The OK command becomes
 * available only once a destination exists and the save-edits message is hidden. While the dialog
 * is open, a static data-model update event refreshes the search type filters for this graph's
 * workspace. Setting any non-null DialogResult removes that handler.
 */
using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search
{
    //This class controls the "Set Destination Entity" dialog.
    internal class SetDestinationEntityViewModel : ViewModelBase
    {
        private bool? _dialogResult;
        private string _title;
        private object _destinationEntity;
        private KnowledgeGraphViewVM _parentKnowledgeGraph;
        private EntitySearchManager _searchManager;
        private ICommand _okCommand;
        private ICommand _newEntityTypeCommand;

        public SaveEditsMessageControlManager SaveEditsControlMgr { get; } = new SaveEditsMessageControlManager();

        #region Constructor
        public SetDestinationEntityViewModel(KnowledgeGraphViewVM parentKnowledgeGraph)
        {
            _parentKnowledgeGraph = parentKnowledgeGraph;
            // The second constructor argument is passed as null, and the search manager reads from
            // the parent's data connection.
            _searchManager = new EntitySearchManager(_parentKnowledgeGraph.DataConnection, null);
            // This is the only place the selection handler is attached, so a manager assigned
            // later through SearchManager does not feed DestinationEntity.
            _searchManager.SelectedEntityChanged += SearchManager_SelectedEntityChanged;

            Title = KnowledgeGraph.Properties.Resources.EntitySearch_SetDestinationEntityCaption;

            SaveEditsControlMgr.ExplanatoryMessage = Properties.Resources.SaveEditsExplanatoryMessage;

            // This subscribes to a static event; the handler is removed once a dialog result is set.
            KnowledgeGraphModule.DataModelUpdateEvent += KnowledgeGraphModule_DataModelUpdateEvent;
        }
        #endregion

        #region Public
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value, "Title");
        }

        public bool? DialogResult
        {
            get => _dialogResult;
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
                // Both true and false unsubscribe, while resetting to null keeps the handler;
                // removing a handler that is already gone does nothing in C#.
                if (value != null)
                    KnowledgeGraphModule.DataModelUpdateEvent -= KnowledgeGraphModule_DataModelUpdateEvent;
            }
        }

        public object DestinationEntity
        {
            get => _destinationEntity;
            set
            {
                _destinationEntity = value;
                NotifyPropertyChanged("DestinationEntity");
            }
        }

        public EntitySearchManager SearchManager
        {
            get => _searchManager;
            set
            {
                _searchManager = value;
                NotifyPropertyChanged("SearchManager");
            }
        }

        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Executing sets DialogResult to true, which also detaches the static event
                    // handler.
                    _okCommand = new RelayCommand(() => { DialogResult = true; },
                        () => _destinationEntity != null && !SaveEditsControlMgr.Visible, true, true);
                }
                return _okCommand;
            }
        }

        public ICommand NewEntityTypeCommand
        {
            get
            {
                if (_newEntityTypeCommand == null)
                {
                    _newEntityTypeCommand = new RelayCommand(async () =>
                    {
                        // The parent performs the work; this dialog only forwards the request with
                        // fixed arguments.
                        await _parentKnowledgeGraph.AddNewEntityType(string.Empty, false, null);
                    }, () => true, true, true);
                }
                return _newEntityTypeCommand;
            }
        }
        #endregion

        #region Private
        private void SearchManager_SelectedEntityChanged(object parent, EntitySearchResultItem selectedEntity)
        {
            // A null selection is ignored, so the previously chosen destination stays in place.
            if (selectedEntity != null)
            {
                DestinationEntity = new DetailsViewNamedObject(selectedEntity.Entity);
            }
        }

        private void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection cimwsc)
        {
            // Connection strings are compared exactly, so updates for other workspaces are
            // skipped.
            if (cimwsc.WorkspaceConnectionString != _parentKnowledgeGraph.DataConnection.WorkspaceConnectionString)
                return;

            // The refresh task is started without being awaited, so the handler returns before the
            // filters finish updating.
            _searchManager.TypeFilters.RefreshTypeFiltersAsync(null);
        }

        #endregion
    }
}
