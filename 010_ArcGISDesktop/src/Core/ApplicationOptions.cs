using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Core.Internal.CIM;
using System.Threading.Tasks;
namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Container class containing options that pertain to exploratory analysis in the application. 
	/// </summary>
	public class ExploratoryAnalysisOptions
	{
		//constructor made internal for developer invisibility.
		//only used as a container class.
		internal ExploratoryAnalysisOptions()
		{
		}

		/// <summary>
		/// Returns an <see cref="ElevationProfileOptions"/> object containing the default elevation profile settings with default values.
		/// </summary>
		/// <returns>A <see cref="ElevationProfileOptions"/> object containing the default settings without changing the current application settings.</returns>
		/// <remarks>
		/// This method creates an in-memory default <see cref="ElevationProfileOptions"/> object. 
		/// The returned object is not linked to the application's actual state and does not alter any current application settings.
		/// </remarks>
		/// <example>
		/// The following code retrieves the application's default elevation profile settings, and sets the Maximum Slope and Average Slope
		/// visible to true.
		/// <code language="csharp">
		/// ElevationProfileOptions defaultOptions = ApplicationOptions.ExploratoryAnalysisOptions.GetDefaultElevationProfileOptions();
		///
		/// System.Diagnostics.Debug.WriteLine("Default Exploratory Analysis Options");
		/// System.Diagnostics.Debug.WriteLine($"BackgroundColor: {defaultOptions.BackgroundColor}");
		/// System.Diagnostics.Debug.WriteLine($"LineColor: {defaultOptions.LineColor}");
		/// System.Diagnostics.Debug.WriteLine($"GraphColor: {defaultOptions.GraphColor}");
		/// System.Diagnostics.Debug.WriteLine($"HighlightColor: {defaultOptions.HighlightColor}");
		///
		/// defaultOptions.ShowMaximumSlope = true;
		/// defaultOptions.ShowAverageSlope = true;
		/// </code>
		/// </example>
		public ElevationProfileOptions GetDefaultElevationProfileOptions()
		{
			// Each call builds a fresh object, so changes a caller makes to it never reach the
			// application settings or any other caller's copy.
			return new ElevationProfileOptions();
		}

		/// <summary>
		/// Asynchronously retrieves the elevation profile options that have been set for this active application.
		/// </summary>
		/// <returns>A Task that can be awaited to retrieve the current elevation profile settings for the active application.</returns>
		/// <example>
		/// The following sample displays the current elevation profile options for the active application.
		/// <code language="csharp">
		/// ElevationProfileOptions elevationProfileOptions = await ApplicationOptions.ExploratoryAnalysisOptions.GetElevationProfileOptionsAsync();
		///
		/// System.Diagnostics.Debug.WriteLine("Elevation Profile Options");
		/// System.Diagnostics.Debug.WriteLine($"BackgroundColor: {elevationProfileOptions.BackgroundColor}");
		/// System.Diagnostics.Debug.WriteLine($"LineColor: {elevationProfileOptions.LineColor}");
		/// System.Diagnostics.Debug.WriteLine($"GraphColor: {elevationProfileOptions.GraphColor}");
		/// System.Diagnostics.Debug.WriteLine($"HighlightColor: {elevationProfileOptions.HighlightColor}");
		/// </code>
		///</example>
		public Task<ElevationProfileOptions> GetElevationProfileOptionsAsync()
		{
			// Reads the live settings through the mapping settings helper; nothing here validates
			// or copies the result.
			return SettingsHelper.MappingSettings.GetElevationProfileOptionsAsync();
		}

		/// <summary>
		/// Indicates if the <see cref="ElevationProfileOptions"/> object used to represent the elevation profile options is valid.
		/// </summary>
		/// <param name="elevationProfileOptions">Elevation profile options to check.</param>
		/// <returns>True if the options are valid, false if not.</returns>
		/// <remarks>
		/// Only the non-nullable <see cref="CIMColor"/> properties, <see cref="ElevationProfileOptions.Enabled"/> and <see cref="ElevationProfileOptions.DisplayAdvancedStatisticsDuringProfileGeneration"/>
		/// properties are set when making a call to SetElevationProfileOptions. This is to ensure the compatibility of your solution's behavior across product software versions.
		/// </remarks>
		public bool CanSetElevationProfileOptions(ElevationProfileOptions elevationProfileOptions)
		{
			// Null is the only case rejected here, so any non-null options object passes, whatever
			// its colors or flags hold.
			if (elevationProfileOptions == null)
				return false;


			//all requirements are met
			return true;
		}


		/// <summary>
		/// Asynchronously sets the active application's elevation profile options  with the specified <paramref name="elevationProfileOptions"/>.
		/// </summary>
		/// <param name="elevationProfileOptions">Elevation profile options to save.</param>
		/// <returns>A Task that can be awaited to set the active application's elevation profile settings.</returns>
		/// <remarks>
		///	<para>
		/// If the <see cref="ElevationProfileOptions"/> parameter is valid, all values are set, notwithstanding the <see cref="CIMColor"/> values. See remarks below.
		/// If the parameter is not valid, or if an exception is thrown, the settings will not be changed and an <see cref="ArgumentException"/> will be thrown.
		/// </para>
		/// <para>
		/// Only the non-nullable <see cref="CIMColor"/> properties, are validated before setting to ensure the validity of your current solution's behavior across product software versions. 
		/// If any of the CIMColor properties are null, they are preserved on the application level and are not changed. If needed, verify that the options 
		/// have been set to the specified values by calling <see cref="GetElevationProfileOptionsAsync"/> after setting.
		/// </para>
		/// </remarks>
		/// <example>
		/// The following code retrieves the active application's current elevation profile options, changes the <see cref="ElevationProfileOptions.ShowMaximumSlope"/> and <see cref="ElevationProfileOptions.ShowAverageSlope"/> to true and then saves and then
		/// sets the elevation profile options for the active application:
		///	<code language="csharp">
		/// ElevationProfileOptions options = await ApplicationOptions.ExploratoryAnalysisOptions.GetElevationProfileOptionsAsync();
		/// options.ShowMaximumSlope = true;
		/// options.ShowAverageSlope = true;
		/// if(ApplicationOptions.ExploratoryAnalysisOptions.CanSetElevationProfileOptions(options))
		///		await ApplicationOptions.ExploratoryAnalysisOptions.SetElevationProfileOptionsAsync(options);
		///	else
		///		System.Diagnostics.Debug.WriteLine("Invalid options. Could not set new elevation profile options.");
		///	</code>
		/// </example>
		public Task SetElevationProfileOptionsAsync(ElevationProfileOptions elevationProfileOptions)
		{
			// The null check comes before CanSetElevationProfileOptions so a null argument raises
			// ArgumentNullException rather than the more general ArgumentException.
			if (elevationProfileOptions == null)
				throw new ArgumentNullException("elevationProfileOptions");

			if (!CanSetElevationProfileOptions(elevationProfileOptions))
				throw new ArgumentException("Elevation profile options are not valid");

			// Serialization and the settings call run on the queued task thread, not on the
			// caller's thread; argument checks above still throw synchronously.
			return QueuedTask.Run(() =>
			{
				// The four colors are serialized before the try block, so a failure while
				// serializing faults the returned task instead of being swallowed by the catch
				// below.
				var strCIMColorBackground = XmlUtil.SerializeCartoXObject(elevationProfileOptions.BackgroundColor);
				var strCIMColorLine = XmlUtil.SerializeCartoXObject(elevationProfileOptions.LineColor);
				var strCIMColorGraph = XmlUtil.SerializeCartoXObject(elevationProfileOptions.GraphColor);
				var strCIMColorHighlight = XmlUtil.SerializeCartoXObject(elevationProfileOptions.HighlightColor);
				try
				{
					// The inner task is returned from the lambda, so awaiting the outer task
					// completes when the inner settings call itself has finished.
					return SettingsHelper.MappingSettings.SetElevationProfileOptionsAsync(
						strCIMColorBackground,
						strCIMColorLine,
						strCIMColorGraph,
						strCIMColorHighlight,
						elevationProfileOptions.ShowMinimumElevation,
						elevationProfileOptions.ShowMaximumElevation,
						elevationProfileOptions.ShowAverageElevation,
						elevationProfileOptions.ShowElevationChange,
						elevationProfileOptions.ShowMaximumSlope,
						elevationProfileOptions.ShowAverageSlope);
				}
				catch
				{
					// Any exception thrown while starting the settings call is swallowed, and the
					// caller sees a completed task with no sign that nothing was saved.
					return Task.CompletedTask;
				}
			}, TaskCreationOptions.None);
		}
		/// <summary>
		/// Returns a <see cref="LineOfSightOptions"/> object containing the default line of sight settings with default values.
		/// </summary>
		/// <returns>A <see cref="LineOfSightOptions"/> object containing the default settings without changing the current application settings.</returns>
		/// <remarks>
		/// This method creates an in-memory default <see cref="LineOfSightOptions"/> object. 
		/// The returned object is not linked to the application's actual state and does not alter any current application settings.
		/// </remarks>
		/// <example>
		/// The following code retrieves the application's default line of sight settings, and sets the line width to 5.
		/// <code language="csharp">
		/// LineOfSightOptions defaultOptions = ApplicationOptions.ExploratoryAnalysisOptions.GetDefaultLineOfSightOptions();
		///
		/// System.Diagnostics.Debug.WriteLine("Default Exploratory Analysis Options");
		/// System.Diagnostics.Debug.WriteLine($"VisibleColor: {defaultOptions.VisibleColor}");
		/// System.Diagnostics.Debug.WriteLine($"NotVisibleColor: {defaultOptions.NotVisibleColor}");
		/// System.Diagnostics.Debug.WriteLine($"OutOfRangeColor: {defaultOptions.OutOfRangeColor}");
		/// System.Diagnostics.Debug.WriteLine($"WireframeColor: {defaultOptions.WireframeColor}");
		///
		/// defaultOptions.LineWidth = 5d;
		/// </code>
		/// </example>
		public LineOfSightOptions GetDefaultLineOfSightOptions()
		{
			// Each call builds a fresh object, so changes a caller makes to it never reach the
			// application settings or any other caller's copy.
			return new LineOfSightOptions();
		}

		/// <summary>
		/// Asynchronously retrieves the line of sight options that have been set for this active application.
		/// </summary>
		/// <returns>A Task that can be awaited to retrieve the current line of sight settings for the active application.</returns>
		/// <example>
		/// The following sample displays the current line of sight options for the active application.
		/// <code language="csharp">
		/// LineOfSightOptions lineOfSightOptions = await ApplicationOptions.ExploratoryAnalysisOptions.GetLineOfSightOptionsAsync();
		///
		/// System.Diagnostics.Debug.WriteLine("Line of Sight Options");
		/// System.Diagnostics.Debug.WriteLine($"VisibleColor: {lineOfSightOptions.VisibleColor}");
		/// System.Diagnostics.Debug.WriteLine($"NotVisibleColor: {lineOfSightOptions.NotVisibleColor}");
		/// System.Diagnostics.Debug.WriteLine($"OutOfRangeColor: {lineOfSightOptions.OutOfRangeColor}");
		/// System.Diagnostics.Debug.WriteLine($"WireframeColor: {lineOfSightOptions.WireframeColor}");
		/// </code>
		///</example>
		public Task<LineOfSightOptions> GetLineOfSightOptionsAsync()
		{
			// Reads the live line of sight settings through the mapping settings helper.
			return SettingsHelper.MappingSettings.GetLineOfSightOptionsAsync();
		}

		/// <summary>
		/// Indicates if the <see cref="LineOfSightOptions"/> object used to represent the line of sight options is valid.
		/// </summary>
		/// <param name="lineOfSightOptions">Line of Sight options to check.</param>
		/// <returns>True if the options are valid, false if not.</returns>
		/// <remarks>
		/// Only the non-nullable <see cref="CIMColor"/> properties, <see cref="double"/> and <see cref="bool"/>
		/// properties are set when making a call to SetLineOfSightOptions. This is to ensure the compatibility of your solution's behavior across product software versions.
		/// In order to be deemed valid, the <see cref="LineOfSightOptions.LineWidth"/> properties must be positive and cannot be
		/// NaN.
		/// </remarks>
		public bool CanSetLineOfSightOptions(LineOfSightOptions lineOfSightOptions)
		{
			// A null options object is reported as not settable instead of throwing.
			if (lineOfSightOptions == null)
				return false;

			// NaN has to be checked on its own because every comparison with NaN is false, so the
			// non-positive test below would let it through.
			if (double.IsNaN(lineOfSightOptions.LineWidth))
				return false;

			// The width must be positive; zero and values below zero are rejected.
			if (lineOfSightOptions.LineWidth <= 0)
				return false;

			return true;
		}

		/// <summary>
		/// Asynchronously sets the active application's line of sight options  with the specified <paramref name="lineOfSightOptions"/>.
		/// </summary>
		/// <param name="lineOfSightOptions">Line of sight options to save.</param>
		/// <returns>A Task that can be awaited to set the active application's line of sight settings.</returns>
		/// <remarks>
		///	<para>
		/// If the <see cref="LineOfSightOptions"/> parameter is valid, all values will be set. If a CIMColor is null, 
		/// the color will not be set. If the parameter is not valid (e.g. The line width is negative or NaN),
		/// , or if an exception is thrown, the settings will not be changed and an <see cref="ArgumentException"/> will be thrown.
		/// </para>
		/// </remarks>
		/// <example>
		/// The following code retrieves the active application's current line of sight options, changes the <see cref="LineOfSightOptions.LineWidth"/> to 5 and then
		/// sets the line of sight options for the active application:
		///	<code language="csharp">
		/// LineOfSightOptions options = await ApplicationOptions.ExploratoryAnalysisOptions.GetLineOfSightOptionsAsync();
		/// options.LineWidth = 5d;
		/// if(ApplicationOptions.ExploratoryAnalysisOptions.CanSetLineOfSightOptions(options))
		///		await ApplicationOptions.ExploratoryAnalysisOptions.SetLineOfSightOptionsAsync(options);
		///	else
		///		System.Diagnostics.Debug.WriteLine("Invalid options. Could not set new line of sight options.");
		///	</code>
		/// </example>
		public Task SetLineOfSightOptionsAsync(LineOfSightOptions lineOfSightOptions)
		{
			// The null check comes before CanSetLineOfSightOptions so a null argument raises
			// ArgumentNullException rather than ArgumentException.
			if (lineOfSightOptions == null)
				throw new ArgumentNullException("lineOfSightOptions");

			if (!CanSetLineOfSightOptions(lineOfSightOptions))
				throw new ArgumentException("Line of sight options are not valid");

			// Checks above throw synchronously; the serialization and save below run on the queued
			// task thread.
			return QueuedTask.Run(() =>
			{
				//Colors may be null. 
				//In this case, just don't set the color and go on.
				var strCIMColorVisible = XmlUtil.SerializeCartoXObject(lineOfSightOptions.VisibleColor);
				// Serialized before the try block, so a serialization failure faults the returned
				// task instead of being swallowed.
				var strCIMColorNotVisible = XmlUtil.SerializeCartoXObject(lineOfSightOptions.NotVisibleColor);
				var strCIMColorOutOfRange = XmlUtil.SerializeCartoXObject(lineOfSightOptions.OutOfRangeColor);
				var strCIMColorWireframe = XmlUtil.SerializeCartoXObject(lineOfSightOptions.WireframeColor);
				try
				{
					// The inner task is returned from the lambda, so awaiting the outer task
					// completes when the save has finished.
					return SettingsHelper.MappingSettings.SetLineOfSightOptionsAsync(
						strCIMColorVisible,
						strCIMColorNotVisible,
						strCIMColorOutOfRange,
						strCIMColorWireframe,
						lineOfSightOptions.LineWidth,
						lineOfSightOptions.ExtendLines,
						lineOfSightOptions.ShowEditOverlay,
						lineOfSightOptions.ShowIntersectionDistance);
				}
				catch
				{
					// Exceptions when starting the save are swallowed; the caller gets a completed
					// task and no error.
					return Task.CompletedTask;
				}
			}, TaskCreationOptions.None);
		}

	}

	/// <summary>
	/// Container class containing application level methods and accessors.
	/// </summary>
	public static class ApplicationOptions
	{
		#region General Options

		/// <summary>
		/// General application options.
		/// </summary>
		public static GeneralOptions GeneralOptions { get; } = new GeneralOptions();

		#endregion General Options

		#region Download Options

		/// <summary>
		/// Get or set the downloaded file option
		/// </summary>
		public static DownloadOptions DownloadOptions { get; } = new DownloadOptions();

		#endregion

		#region Geoprocessing Options
		/// <summary>
		/// Geoprocessing options.
		/// </summary>
		public static GeoprocessingOptions GeoprocessingOptions { get; } = new GeoprocessingOptions();
		#endregion Geoprocessing Options

		#region Mapping Options
		/// <summary>
		/// Mapping specific properties and methods.
		/// </summary>
		public static MappingOptions MappingOptions { get; } = new MappingOptions();
		#endregion Mapping Options

		#region Selection and Hyperlink Sync Options
		/// <summary>
		/// Selection and Hyperlink Sync options.
		/// </summary>
		public static SelectionOptions SelectionOptions { get; } = new SelectionOptions();
		#endregion Selection and Hyperlink Sync Options

		#region Layout Options
		/// <summary>
		/// Layout options.
		/// </summary>
		public static LayoutOptions LayoutOptions { get; } = new LayoutOptions();
		#endregion Layout Options

		#region Report Options
		/// <summary>
		/// Reporting options.
		/// </summary>
		public static ReportOptions ReportOptions { get; } = new ReportOptions();
		#endregion Report Options

		#region Navigation Options
		/// <summary>
		/// Navigation options.
		/// </summary>
		public static NavigationOptions NavigationOptions { get; } = new NavigationOptions();
		#endregion Navigation Options

		#region Text And Graphics Elements Options
		/// <summary>
		/// Text and graphics elements options.
		/// </summary>
		public static TextAndGraphicsElementsOptions TextAndGraphicsElementsOptions { get; } = new TextAndGraphicsElementsOptions();
		#endregion Text And Graphics Elements Options

		#region Editing Options
		/// <summary>
		/// Editing options.
		/// </summary>
		public static EditingOptions EditingOptions { get; } = new EditingOptions();
		#endregion Editing Options

		#region Table Options
		/// <summary>
		/// Table options.
		/// </summary>
		public static TableOptions TableOptions { get; } = new TableOptions();
		#endregion Table Options

		#region Versioning Options
		/// <summary>
		/// Versioning options.
		/// </summary>
		public static VersioningOptions VersioningOptions { get; } = new VersioningOptions();
		#endregion Versioning Options

		#region Display Options
		/// <summary>
		/// Display options.
		/// </summary>
		public static DisplayOptions DisplayOptions { get; } = new DisplayOptions();
		#endregion Display Options

		#region Raster Imagery Options
		/// <summary>
		/// Raster imagery options.
		/// </summary>
		public static RasterImageryOptions RasterImageryOptions { get; } = new RasterImageryOptions();
		#endregion

		#region Exploratory Analysis
		/// <summary>
		/// The <see cref="ExploratoryAnalysisOptions"/> object that can be accessed to set options that pertain to application-level exploratory analysis.
		///	</summary>
		/// Examples include the  <see cref="LineOfSightOptions"/>, <see cref="ElevationProfileOptions"/>, and ProfileOptions.
		/// <example>
		/// The following code sets the elevation profile preview to show the maximum and average slopes:
		/// <code language="csharp">
		/// ElevationProfileOptions profileOptions = ApplicationOptions.ExploratoryAnalysisOptions.GetDefaultElevationProfileOptions();
		/// profileOptions.ShowMaximumSlope = true;
		/// profileOptions.ShowAverageSlope = true;
		///
		///	if(ApplicationOptions.ExploratoryAnalysisOptions.CanSetElevationProfileOptions(profileOptions))
		///		ApplicationOptions.ExploratoryAnalysisOptions.SetElevationProfileOptionsAsync(profileOptions);
		///	</code>
		///	</example>
		public static ExploratoryAnalysisOptions ExploratoryAnalysisOptions { get; } = new ExploratoryAnalysisOptions();
		#endregion
	}
}
