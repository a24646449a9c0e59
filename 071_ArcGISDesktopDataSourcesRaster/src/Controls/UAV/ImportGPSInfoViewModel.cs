/*
 * Holds the state of a partial view model for GPS information: an orientation mode read by three
 * private flags, an asynchronous OK callback, a spatial-reference change flag, a string array, and
 * publicly readable parameters, dirty and valid properties.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
	internal partial class ImportGPSInfoViewModel : ViewModelBase
	{
		private esriOrientationMode _mode;
		private Func<Task> _onOkHandler;
		private bool _gpsSRChanged;
		private string[] _allGTs;

		/// <summary>
		/// Each flag only compares _mode with one mode value and keeps no state of its own.
		/// </summary>
		private bool IsImportingGPSInfo => _mode == esriOrientationMode.ImportGPS;
		private bool IsEditingGPSInfo => _mode == esriOrientationMode.EditGPS;
		private bool IsImportingFrames => _mode == esriOrientationMode.ImportFrames;

		/// <summary>
		/// Typed dynamic, so member access on it is resolved at run time, not checked at compile
		/// time.
		/// </summary>
		public dynamic OrientationParameters { get; private set; }

		/// <summary>
		/// Both setters are private, so only code of this class can change these flags.
		/// </summary>
		public bool IsDirty { get; private set; }
		public bool IsValid { get; private set; }
	}
}
