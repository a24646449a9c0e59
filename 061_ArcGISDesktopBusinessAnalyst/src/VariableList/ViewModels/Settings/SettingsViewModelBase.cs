/*
 * Common base for the settings pages. Each page subscribes at construction to the root model's
 * data-source change and reloads its values on the UI thread when that fires. It writes its edits
 * into the shared variable list when Save is called.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Models;


namespace ArcGIS.Desktop.BusinessAnalyst.VariableList.ViewModels.Settings
{
    internal abstract class SettingsViewModelBase : VariableListPropertiesViewModelBase
    {
        #region <<< Properties >>>

        public abstract string Title { get; }

        #endregion //<<< Properties >>>

        #region <<< Methods >>>

        protected abstract void OnVariableListChanged();
        protected abstract void SaveToDocument();
        #endregion //<<< Methods >>>
        #region <<< Constructors >>>
        protected SettingsViewModelBase(VariableListPropertiesViewModel rootViewModel) : base(rootViewModel)
        {
            RootModel.DataSourceChanged += DataSourceChangedBase;
        }
        /// <summary>
        /// Read from the root model on every access, so each page works on whichever list is
        /// currently loaded. It can be null, and derived pages check for that.
        /// </summary>
        protected CIMBAVariableList VList
        {
            get
            {
                return RootModel.VariableList;
            }
        }
        #endregion //<<< Constructors >>>
        #region <<< Public Methods >>>
        public void Save()
        {
            SaveToDocument();
        }
        #endregion
        #region <<< Event Handlers >>>
        protected void DataSourceChangedBase(IVariableListModel model)
        {
            // The derived reload assigns view-model properties, so it runs through RunInUiThread
            // rather than directly on the thread that raised the event.
            RunInUiThread(OnVariableListChanged);
        }
        public void UpdateCanSaveChanges(bool canSave)
        {
            // The flag lives on the shared root view model, so a value passed from any page
            // applies to every page under that root.
            RootViewModel.CanSaveChanges = canSave;
        }
        #endregion //<<< Event Handlers >>>
    }
}
