/*
 * Holds the spreadsheet options for exporting a report to XLSX. Refresh records the active pane
 * and, for the report pane only, copies the six options from an XLSXFormat when initializing. It
 * then raises change notifications so bound controls reread the values. Each option setter marks
 * the view model modified, and only ExportSheetOption raises its own change notification.
 */
using System.Collections.Generic;
using System.Security;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.DockPanes.Export;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using Guid = System.Guid;
using IComparer = System.Collections.IComparer;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	/// <summary>
	/// View model for the XLSX export PlugIn
	/// </summary>
	internal class XLSXExportPlugInVM : ExportDockPanePlugInVMBase
    {
        private bool _autoRowHeight = false;
        private bool _removeVerticalSpace = false;
        private bool _useCellMerging = false;
        /// <summary>
        /// Grid lines default to on; the other flags default to off.
        /// </summary>
        private bool _displayGridLines = true;
        private ArcGIS.Desktop.Mapping.ExportXLSXSheetOptions _exportSheetOption;
        private bool _exportValuesAsText;
        /// <summary>
        /// Marks this export as a raster format.
        /// </summary>
        protected override bool IsVectorFormat => false;

        /// <summary>
        /// Creates a new instance of the XLSXExportPlugInVM class
        /// </summary>
        public XLSXExportPlugInVM()
		{

	    }

		internal override string Caption
		{
			get
			{
				return Internal.Layouts.Properties.Resources.TextSymbolProperties;
			}
		}

		/// <summary>
		/// Refresh the view model with the latest page settings object that is used for printing and exporting.
		/// </summary>
		internal override void Refresh(ExportPane exportPane, bool initialize, ArcGIS.Desktop.Mapping.ExportFormat exportSettings)
		{
			// _initialized is cleared first; for a pane other than Report, the method returns with
			// it still false.
			_activePane = exportPane;
			_initialized = false;

            if (exportPane != ExportPane.Report)
                return;

            // exportSettings is expected to be an XLSXFormat; each as-cast yields null for any
            // other type.
            if (initialize && exportSettings != null)
            {
                // Assigning through the properties also sets IsModified, so loading settings
                // leaves the view model marked modified.
                AutoRowHeight = (exportSettings as XLSXFormat).AutoRowHeight;
                RemoveVerticalSpace = (exportSettings as XLSXFormat).RemoveVerticalSpace;
                UseCellMerging = (exportSettings as XLSXFormat).UseCellMerging;
                ExportSheetOption = (exportSettings as XLSXFormat).ExportSheetOption;
                DisplayGridLines = (exportSettings as XLSXFormat).DisplayGridLines;
                ExportValuesAsText = (exportSettings as XLSXFormat).ExportValuesAsText;

                // Needed because most setters raise no notification of their own;
                // ExportSheetOption is raised here a second time.
                NotifyPropertyChanged("AutoRowHeight");
                NotifyPropertyChanged("RemoveVerticalSpace");
                NotifyPropertyChanged("UseCellMerging");
                NotifyPropertyChanged("ExportSheetOption");
                NotifyPropertyChanged("DisplayGridLines");
                NotifyPropertyChanged("ExportValuesAsText");
            }
            // Raised on every report refresh, whether or not settings were loaded.
            NotifyPropertyChanged("ExportReport");
            NotifyPropertyChanged("SupportTransparency");

            _initialized = true;
		}

        
	    internal override void OnShow(bool show)
	    {
	    }

        internal override bool IsFocused
        {
            get
            {
                return base.IsFocused;
            }
            set
            {
                base.IsFocused = value;
            }
        }

        /// <summary>
        /// Get/Set AutoRowHeight
        /// </summary>
        public bool AutoRowHeight
        {
            get
            {
                return _autoRowHeight;

            }
            set
            {
                // No comparison with the old value, so any assignment, even an equal one, sets
                // IsModified; the same holds for the other option setters.
                _autoRowHeight = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Get/Set RemoveVerticalSpace
        /// </summary>
        public bool RemoveVerticalSpace
        {
            get
            {
                return _removeVerticalSpace;

            }
            set
            {
                _removeVerticalSpace = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Get/Set UseCellMerging
        /// </summary>
        public bool UseCellMerging
        {
            get
            {
                return _useCellMerging;

            }
            set
            {
                _useCellMerging = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Get/Set ExportSheetOption
        /// </summary>
        public ArcGIS.Desktop.Mapping.ExportXLSXSheetOptions ExportSheetOption
        {
            get
            {
                return _exportSheetOption;

            }
            set
            {
                _exportSheetOption = value;
                IsModified = true;
                // Unlike the other options, this setter notifies the binding itself.
                NotifyPropertyChanged("ExportSheetOption");
            }
        }

        /// <summary>
        /// Get/Set DisplayGridLines
        /// </summary>
        public bool DisplayGridLines
        {
            get
            {
                return _displayGridLines;

            }
            set
            {
                _displayGridLines = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// Get/Set ExportValuesAsText
        /// </summary>
        public bool ExportValuesAsText
        {
            get
            {
                return _exportValuesAsText;

            }
            set
            {
                _exportValuesAsText = value;
                IsModified = true;
            }
        }

        /// <summary>
        /// XLSX Export has no support for transparency
        /// </summary>
        public override bool SupportTransparency
        {
            get
            {
                // Always false, whatever the pane or settings.
                return false;
            }

        }

        public bool ExportReport
        {
            // True only when the active pane is the report pane.
            get { return _activePane == ExportPane.Report; }
        }
    }
}
