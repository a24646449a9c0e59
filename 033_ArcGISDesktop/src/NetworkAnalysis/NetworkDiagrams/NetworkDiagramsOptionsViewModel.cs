/*
 * Backs an options page for network diagrams. The constructor copies stored user settings into
 * private fields, the bound properties let the page edit those copies, and CommitAsync writes them
 * back. Each persisted property's setter marks the page modified only when SetProperty reports an
 * actual change, so CommitAsync skips saving when nothing was altered. The two expander flags are
 * view state only: they never set IsModified and are not saved. The background color is held as a
 * CIMColor object and converted from and to its XML string form at load and save.
 */
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using Settings = ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties.Settings;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal class NetworkDiagramsOptionsViewModel : Page
    {
        /// <summary>
        /// The can-execute delegate returns true, so the help command is always enabled.
        /// </summary>
        private readonly RelayCommand _helpCmd = new RelayCommand(() =>
	    {
	        FrameworkApplication.ShowHelpTopic("120001301");
	    }, () => { return true; });

	    /// <summary>
	    /// These initial values last only while Settings.Default is null; otherwise the constructor
	    /// overwrites every persisted field, though not the two expander flags.
	    /// </summary>
	    private bool _displayAllLayers = false;
        private bool _addConnectivityAssociations = false;
        private bool _addStructuralAttachments = false;
        private bool _selectContainerIfNonSpatial = false;
        private bool _includeAggregations = true;
        private bool _zoomToSelection = true;
		private bool _generalExpanded = true;
        private bool _propagationExpanded = true;
        private bool _useLayoutDefaultParameters = true;
        private bool _autoZoomLayout = true;

        /// <summary>
        /// White fallback background, kept only when Settings.Default is null; otherwise it is
        /// replaced by the stored color.
        /// </summary>
        private CIMColor _defaultBackgroundColor = CIMColor.CreateRGBColor(255.0, 255.0, 255.0, 100);

        public NetworkDiagramsOptionsViewModel()
        {
            // When Settings.Default is null the fields keep their initializer values, for example
            // IncludeAggregations stays true and DisplayAllLayers stays false.
            if (Settings.Default != null)
            {
                _includeAggregations = Settings.Default.IncludeAggregations;
                _zoomToSelection = Settings.Default.ZoomToSelection;
                _displayAllLayers = Settings.Default.DisplayAllLayers;
                _useLayoutDefaultParameters = Settings.Default.UseLayoutDefaultParameters;
                _autoZoomLayout = Settings.Default.AutoZoomLayout;
                _addConnectivityAssociations = Settings.Default.AddConnectivityAssociations;
                _addStructuralAttachments = Settings.Default.AddStructuralAttachments;
                _selectContainerIfNonSpatial = Settings.Default.SelectContainerIfNonSpatial;
                // The stored color is a string that is parsed back into a CIMColor here.
                // CommitInternal writes it with ToXml, so the load and save formats must stay in
                // step.
                _defaultBackgroundColor = CIMColor.GetColorObject(Settings.Default.DefaultBackgroundColor);
            }
        }

	    /// <summary>
	    /// Expander state of the General section. Changing it does not set IsModified, and
	    /// CommitInternal never writes it.
	    /// </summary>
	    public bool GeneralExpanded
	    {
	        get { return _generalExpanded; }
	        set
	        {
	            SetProperty(ref _generalExpanded, value, () => GeneralExpanded);
	        }
	    }

        public bool PropagationExpanded
        {
            get { return _propagationExpanded; }
            set
            {
                SetProperty(ref _propagationExpanded, value, () => PropagationExpanded);
            }
        }

        public bool DisplayAllLayers
        {
            get { return _displayAllLayers; }
            set
            {
                // SetProperty returns true only when the value actually differs, so assigning the
                // current value again leaves IsModified untouched and triggers no save.
                if (SetProperty(ref _displayAllLayers, value, () => DisplayAllLayers))
                {
                    IsModified = true;
                }
            }
        }

        public bool UseLayoutDefaultParameters
	    {
            get { return _useLayoutDefaultParameters; }
	        set
	        {
	            if (SetProperty(ref _useLayoutDefaultParameters, value, () => UseLayoutDefaultParameters))
	            {
	                IsModified = true;
	            }
	        }
	    }

        public bool AutoZoomLayout
	    {
            get { return _autoZoomLayout; }
	        set
	        {
	            if (SetProperty(ref _autoZoomLayout, value, () => AutoZoomLayout))
	            {
	                IsModified = true;
	            }
	        }

	    }

        public bool IncludeAggregations
	    {
            get { return _includeAggregations; }
	        set
	        {
	            if (SetProperty(ref _includeAggregations, value, () => IncludeAggregations))
	            {
	                IsModified = true;
	            }
	        }
	    }

		public bool ZoomToSelection
	    {
            get { return _zoomToSelection; }
	        set
	        {
	            if (SetProperty(ref _zoomToSelection, value, () => ZoomToSelection))
	            {
	                IsModified = true;
	            }
	        }
	    }

        public bool AddConnectivityAssociations
        {
            get { return _addConnectivityAssociations; }
            set
            {
                if (SetProperty(ref _addConnectivityAssociations, value, () => AddConnectivityAssociations))
                {
                    IsModified = true;
                }
            }
        }

        public bool AddStructuralAttachments
        {
            get { return _addStructuralAttachments; }
            set
            {
                if (SetProperty(ref _addStructuralAttachments, value, () => AddStructuralAttachments))
                {
                    IsModified = true;
                }
            }
        }

        public bool SelectContainerIfNonSpatial
        {
            get { return _selectContainerIfNonSpatial; }
            set
            {
                if (SetProperty(ref _selectContainerIfNonSpatial, value, () => SelectContainerIfNonSpatial))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Like the boolean options, a change here marks the page modified so that it is written on
        /// commit.
        /// </summary>
        public CIMColor DefaultBackgroundColor
        {
            get { return _defaultBackgroundColor; }
            set
            {
                if (SetProperty(ref _defaultBackgroundColor, value, () => DefaultBackgroundColor))
                {
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Returns an already completed task either way, because the settings write in
        /// CommitInternal runs synchronously.
        /// </summary>
        protected override Task CommitAsync()
		{
			if (IsModified)
			{
                CommitInternal();
			}
			return Task.CompletedTask;
		}

        /// <summary>
        /// Dual property is needed for unit test because its hard to create a page object
        /// </summary>
        internal void CommitInternal()
        {
		    // Every persisted option is written, not only the changed ones. Save is called once at
		    // the end, so all values are stored together.
		    Settings.Default.DisplayAllLayers = _displayAllLayers;
            Settings.Default.AutoZoomLayout = _autoZoomLayout;
            Settings.Default.UseLayoutDefaultParameters = _useLayoutDefaultParameters;
			Settings.Default.IncludeAggregations = _includeAggregations;
		    Settings.Default.ZoomToSelection = _zoomToSelection;
            Settings.Default.AddConnectivityAssociations = _addConnectivityAssociations;
            Settings.Default.AddStructuralAttachments = _addStructuralAttachments;
            Settings.Default.SelectContainerIfNonSpatial = _selectContainerIfNonSpatial;
            Settings.Default.DefaultBackgroundColor = _defaultBackgroundColor.ToXml();
            Settings.Default.Save();
        }

        #region Command properties

        /// <summary>
        /// Exposes the help command for binding; it opens a fixed help topic.
        /// </summary>
        public System.Windows.Input.ICommand HelpCmd
        {
            get
            {
                return _helpCmd;
            }
        }

        #endregion Command properties

    }
}
