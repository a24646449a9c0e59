using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core.Geoprocessing
{
	/// <summary>
	/// Provides the helper methods and constants required to work with the geoprocessing framework.
	/// </summary>
	public static class Geoprocessing
	{
		/// <summary>
		/// Returns the module instance of type <see cref="IGeoprocessing2"/>.
		/// </summary>
		private static IGeoprocessing2 gp => Framework.FrameworkApplication.FindModule("esri_geoprocessing_module") as IGeoprocessing2;

		/// <summary>
		/// constant for the geoprocessing history container key.
		/// </summary>
		public const string HistoryContainerKey = "GPHistory";

		/// <summary>
		/// Executes the specified geoprocessing tool.
		/// </summary>
		/// <param name="toolPath">
		/// The toolbox-qualified toolname. If the name contains special characters (e.g. spaces), the -alias switch <b>is required</b> e.g "CreateRandomPoints_management -alias "Create Random Points""
		/// </param>		
		/// <param name="values">The tool parameters that specify input/outputs, and other Esri recognized flow control, and handling directives. Use the helper
		/// <see cref="Geoprocessing.MakeValueArray"/> function to help in create the argument array.</param>
		/// <param name="environments">Specifies the geoprocessing environment that will be used when the tool is executed. Use the helper 
		/// function <see cref="Geoprocessing.MakeEnvironmentArray"/> that returns an array of environment settings.
		/// </param>
		/// <param name="cancelToken">You can abort tool execution by specifying this cancellation token.</param>
		/// <param name="callback">An event handler to receive execute event notifications.</param>
		/// <param name="flags">Specifies execution options.</param>
		/// <returns>
		/// A <see cref="Task{TResult}"/> representing the async operation. <see cref="IGPResult"/> contains the geoprocessing result.
		/// </returns>
		public static Task<IGPResult> ExecuteToolAsync(
			string toolPath,
			IEnumerable<string> values,
			IEnumerable<KeyValuePair<string, string>> environments = null,
			CancellationToken? cancelToken = null,
			GPToolExecuteEventHandler callback = null,
			GPExecuteToolFlags flags = GPExecuteToolFlags.Default)
		{
			// An empty tool path is rejected with the same exception as a null one. The check runs
			// before the module is looked up.
			if (string.IsNullOrEmpty(toolPath))
				throw new ArgumentNullException("toolPath");
			// gp looks up the module again on every access. If the geoprocessing module cannot be
			// found, it is null and this call throws NullReferenceException.
			return gp.ExecuteTool(toolPath, values, environments, cancelToken, callback, flags);
		}

		/// <summary>
		/// Executes the specified geoprocessing tool.
		/// </summary>
		/// <param name="toolPath">
		/// The toolbox-qualified toolname. If the name contains special characters (e.g. spaces), the -alias switch <b>is required</b> e.g "CreateRandomPoints_management -alias "Create Random Points""
		/// </param>		
		/// <param name="values">The tool parameters that specify input/outputs, and other Esri recognized flow control, and handling directives. Use the helper
		/// <see cref="Geoprocessing.MakeValueArray"/> function to help in create the argument array.</param>
		/// <param name="environments">Specifies the geoprocessing environment that will be used when the tool is executed. Use the helper 
		/// function <see cref="Geoprocessing.MakeEnvironmentArray"/> that returns an array of environment settings.
		/// </param>
		/// <param name="progressor">You can abort tool execution by specifying the progress bar.</param>		
		/// <param name="flags">Specifies execution options.</param>
		/// <returns>
		/// A <see cref="Task{TResult}"/> representing the async operation. <see cref="IGPResult"/> contains the geoprocessing result.
		/// </returns>
		public static Task<IGPResult> ExecuteToolAsync(
			string toolPath,
			IEnumerable<string> values,
			IEnumerable<KeyValuePair<string, string>> environments,
			CancelableProgressor progressor,
			GPExecuteToolFlags flags = GPExecuteToolFlags.Default)
		{
			// Same guard as the token overload. Here the progressor supplies cancellation instead
			// of a token.
			if (string.IsNullOrEmpty(toolPath))
				throw new ArgumentNullException("toolPath");
			// This overload has no callback parameter. Execution events reach the caller only
			// through the progressor.
			return gp.ExecuteTool(toolPath, values, environments, progressor, flags);
		}


		/// <summary>
		/// Opens the tool dialog and runs a geoprocessing tool with the specified values and settings.
		/// </summary>
		/// <param name="toolPath">
		/// The toolbox-qualified toolname. If the name contains special characters (e.g. spaces), the -alias switch <b>is required</b> e.g "CreateRandomPoints_management -alias "Create Random Points""
		/// </param>
		/// <param name="environments">
		/// Specifies the geoprocessing environment that will be used when the tool is executed. Use the helper 
		/// function <see cref="MakeEnvironmentArray"/> that returns an array of key-value pairs containing geoprocessing environment settings.
		/// </param>
		/// <param name="newSubPane">if set to <c>true</c> tool dialog is opened in a new sub-pane.  No effect if set to <c>false</c>. The 
		/// newly opened pane will be the active pane.</param>
		/// <param name="callback">(optional) an event handler to receive execute event notifications.</param>
		public static void OpenToolDialog(
			string toolPath,
			IEnumerable<string> values,
			IEnumerable<KeyValuePair<string, string>> environments = null,
			bool newSubPane = false,
			GPToolExecuteEventHandler callback = null)
		{
			// The tool path is validated before the dialog is requested. Values and environments
			// are forwarded without checks.
			if (string.IsNullOrEmpty(toolPath))
				throw new ArgumentNullException("toolPath");
			// This does not wait for the tool. Results are reported only through the callback.
			gp.OpenToolDialog(toolPath, values, environments, newSubPane, callback);
		}

		/// <summary>
		/// Opens the tool dialog and runs a geoprocessing tool with the specified values and settings.
		/// </summary>
		/// <param name="toolPath">
		/// The toolbox-qualified toolname. If the name contains special characters (e.g. spaces), the -alias switch <b>is required</b> e.g "CreateRandomPoints_management -alias "Create Random Points""
		/// </param>
		/// <param name="values">
		/// The tool parameters that specify input/outputs, and other Esri recognized flow control, and handling directives. Use the helper
		/// <see cref="MakeValueArray"/> function to help in create the argument array.
		/// </param>
		/// <param name="environments">
		/// Specifies the geoprocessing environment that will be used when the tool is executed. Use the helper 
		/// function <see cref="MakeEnvironmentArray"/> that returns an array of key-value pairs containing geoprocessing environment settings.
		/// </param>
		/// <param name="callback">(optional) an event handler to receive execute event notifications.</param>
		/// <param name="dialogFlags">(optional) specifies how the geoprocessing tool dialog is opened.
		/// </param>
		/// <param name="executeFlags">(optional) specifies tool execution OPTIONS (not valid in the presence of dialogFlags)
		/// </param>
		/// <param name="dialogTitle">(optional) Typically the tool name for tool dialogs invoked from code or the tool name in the dialog other wise</param>
		/// <returns>A <see cref="Task"/> that returns a GPResult on completion.</returns>
		public static Task<IGPResult> OpenToolDialogAsync(
			string toolPath,
			IEnumerable<string> values = null,
			IEnumerable<KeyValuePair<string, string>> environments = null,
			GPToolExecuteEventHandler callback = null,
			GPExecuteToolFlags executeFlags = GPExecuteToolFlags.Default,
			GPToolDialogFlags dialogFlags = GPToolDialogFlags.Default,
			string dialogTitle = null)
		{
			// Unlike OpenToolDialog, a null values argument is allowed here and is forwarded
			// unchanged.
			if (string.IsNullOrEmpty(toolPath))
				throw new ArgumentNullException("toolPath");

			// The returned task completes with the result of the run started from the dialog.
			return gp.OpenToolDialogAsync(toolPath, values, environments, callback, executeFlags, dialogFlags, dialogTitle);
		}

		/// <summary>Opens <b>Sharing a Python notebook</b> dialog.</summary>
		/// <remarks>
		/// <para>
		/// This dialog box displays information required to share a Notebook in-process. When launched, the dialog box displays a Temporary Access Token and the URL to be used when launching the share from Notebook. The
		/// user can also download a YAML file to save the Notebook's tool dependencies.
		/// </para>
		/// </remarks>
		public static void OpenNotebook() => gp.OpenNotebook("");

		/// <summary>
		/// Shows a message box displaying information about the specified messages.
		/// </summary>
		/// <param name="messages">Any user-relevant geoprocessing messages that need to be displayed.  Error, Warning, Info severity levels only.
		/// Typically the messages returned by <see cref="IGPResult"/> from a previous tool execute.
		/// </param>
		/// <param name="parentViewModel">an optional parent viewmodel - usually its best to provide one if possible</param>
		public static void ShowMessageBox(IEnumerable<IGPMessage> messages,
			string content_header,
			GPMessageBoxStyle style,
			string window_title = null,
			string icon_source = null,
			ViewModelBase parentViewModel = null) => gp.ShowMessageBox(messages, content_header, style, window_title, icon_source, parentViewModel);

		/// <summary>
		/// Creates a read only collection of string values to be passed to a geoprocessing tool as tool arguments.
		/// </summary>
		/// <remarks>
		/// Converting tool arguments from their native type to their string representation uses different rules dependent on the tool and its argument(s). This method is tool agnostic
		/// and so may not provide the results that are expected.
		/// 
		/// If you are trying to pass arguments to the following tools, use this method instead to generate the tool argument list. The list can then be passed to <see cref="Geoprocessing.ExecuteToolAsync"/> or <see cref="Geoprocessing.OpenToolDialog"/> 
		/// <list type="bullet">
		/// <item>ArcGIS.ImageAnalyst*</item>
		/// <item>impoundments</item>
		/// <item>MergeEVA</item>
		/// <item>HappyTime</item>
		/// <item>DelineateEVA</item>
		/// <item>watershedeva</item>
		/// <item>ModelTide</item>
		/// <item>ModelTide_WC</item>
		/// <item>SelectTide</item>
		/// <item>Click</item>
		/// </list>
		/// </remarks>
		/// <param name="args">Arguments to pass to the tool as array of values</param>
		/// <returns>read only collection of strings</returns>
		public static IReadOnlyList<string> MakeValueArray(params object[] args)
		{
			// This list stores a reference tag next to each string. Arguments that cannot be fully
			// represented as text keep their link to the original object this way.
			var list = new value_reference_list<string>();
			// Calling this with an explicit null array throws on enumeration. An empty call
			// produces an empty list.
			foreach (var arg in args)
			{
				object reftag = null;
				// reftag is non-null when the string alone is not enough to describe the argument.
				var val = gp.MakeValueString(arg, out reftag);
				// Value and tag are added together so their positions stay aligned, one entry per
				// argument in argument order.
				list.Add(val, reftag);
			}
			// The return type is read-only, but the object is the concrete list that carries the
			// tags the engine needs.
			return list;
		}

		/// <summary>
		/// Creates the tool values of a parameter object: with <paramref name="expand"/> each of its public properties is one
		/// value, in the order they are declared (the tool's order); without it the object and the flag are the two values.
		/// </summary>
		public static IReadOnlyList<string> MakeValueArray(object paramObject, bool expand) =>
			expand && paramObject != null
				? MakeValueArray(paramObject.GetType().GetProperties().OrderBy(p => p.MetadataToken).Select(p => p.GetValue(paramObject)).ToArray())
				: MakeValueArray(new object[] { paramObject, expand });

		/// <summary>
		/// Creates the value string.
		/// </summary>
		/// <param name="arg">The argument.</param>
		/// <returns>value string</returns>
		/// <remarks>
		/// Converting tool arguments from their native type to their string representation uses different rules dependent on the tool and it's argument(s). This method is tool agnostic
		/// and so may not provide the results that are expected.
		///
		/// If you are trying to pass arguments to the following tools, use <see cref="MakeValueArray" /> instead to generate the tool argument list.The list can then be passed to <see cref="Geoprocessing.ExecuteToolAsync" /> or <see cref="Geoprocessing.OpenToolDialog" />
		/// <list type="bullet">
		/// <item>ArcGIS.ImageAnalyst*</item>
		/// <item>impoundments</item>
		/// <item>MergeEVA</item>
		/// <item>HappyTime</item>
		/// <item>DelineateEVA</item>
		/// <item>watershedeva</item>
		/// <item>ModelTide</item>
		/// <item>ModelTide_WC</item>
		/// <item>SelectTide</item>
		/// <item>Click</item>
		/// </list>
		/// </remarks>
		public static string MakeValueString(object arg)
		{
			// reftag needs no initial value because the out parameter always assigns it.
			object reftag  ;
			string val;
			try
			{
				// Conversion failures from the module reach the caller unchanged.
				val = gp.MakeValueString(arg, out reftag);
			}
			catch (Exception)
			{
				throw;
			}
			// A plain string cannot carry the reference tag. Arguments that produce one are
			// rejected, and the caller is pointed to MakeValueArray, which keeps the tag.
			if (reftag != null)
				throw new InvalidOperationException("Use MakeValueArray() for this type of argument");
			// This is only reached when the conversion produced no tag.
			return val;
		}

		/// <summary>
		/// Creates a read only collection geoprocessing environments to be passed to a geoprocessing tool.
		/// </summary>
		/// <param name="workspace">Sets the current workspace if one is not already set. The current workspace is set to this input workspace. If the current workspace is set, it is not changed.</param>
		/// <param name="packageWorkspace">Sets the current package workspace on which the tool will always operate. The current workspace is set to this input workspace.</param>
		/// <param name="scratchFolder">Folder for storing temporary files or folders created during execution of a geoprocessing tool or model as scratch data (for example, intermediary datasets).</param>
		/// <param name="scratchGDB">File geodatabase for storing temporary datasets or objects created during execution of a geoprocessing tool or model as scratch data (for example, intermediary datasets).</param>
		/// <param name="scratchWorkspace">Each tool's output scratch workspace. By default this will point to the project's scratch geodatabase, and typically will not be need to be changed.</param>
		/// <param name="outputCoordinateSystem">Changes the spatial reference of the output dataset to the specified value.</param>
		/// <param name="geographicTransformations">Specify a list of transformations between geographic coordinate system realizations.</param>
		/// <param name="extent">Specifies the minimum and maximum X and Y values in the map units of the output dataset. The default extent is defined by the XY Domain. <br/>
		///	MinX MinY MaxX MaxY</param>
		/// <param name="retryOnFailures">Specifies the number of times a service request will be retried if it fails. 
		///	The delay between retries is 30 seconds. The default value is zero.</param>
		///<param name="parallelProcessingFactor">Specifies the number or percentage of cores used to enable multiprocessing. The default is core utilization is 50%.<br/>
		///	0 None of the cores will be used.<br/>
		///	50% -to use 50% of the available CPU cores.<br/>
		///	0-50% to use 0 to 50% of the available CPU cores (50% being optional if 50% of available CPU cores should be used).
		///</param>
		/// <param name="recycleProcessingWorkers">Specifies whether to recycle the worker compute.</param>
		/// <param name="cellAlignment">Align the output cells with another grid or its corners.</param>
		/// <param name="cellSize">Specifies the target cell size for a new raster using one of the options below.</param>
		/// <param name="cellSizeProjectionMethod">Specifies the cell size projection method used to project the input's cell size.</param>
		/// <param name="mask">Specifies the area that will be analyzed. Any locations outside the mask are excluded from analysis.</param>
		/// <param name="snapRaster">Specifies the output cells that will be snapped to the cells of this raster layer.</param>
		/// <param name="configKeyword">Specifies the initialization parameters for a geoprocessing tool.</param>
		/// <param name="autoCommit">Geodatabase transaction setting. Thhis setting will control the number of features that are edited before they are committed into the database.<br/>
		/// This setting will only be applied when the Workspace is an enterprise geodatabase.
		/// </param>
		/// <param name="maintainAttachments">Specifies whether to maintain associations with geodatabase attachments in the output dataset, if attachments are defined on the input dataset.<br/>
		///	Select this parameter to preserve the blobs that are used for geodatabase attachments to an output dataset if attachments already exist in an input dataset.
		///	The attachments attribute definitions remain the same.<br/>
		///	This parameter is checked by default.
		///	<list type="bullet">
		///	<item>Checked—Attachments in an input dataset will be copied or maintained in the output dataset. This is the default.</item>
		///	<item>Unchecked—Attachments in an input dataset will not be copied or maintained in the output dataset.
		///	</item>
		///	</list></param>
		/// <param name="maintainSpatialIndex">Specifies whether to automatically maintain or update the spatial indexes of your datasets after features are added or updated in geodatabase feature tables.<br/>
		/// The default is Checked.
		/// <list type="bullet">
		///	<item>Checked—The spatial index is updated after the tool runs. This is the default.</item>
		///	<item>Unchecked—The spatial index is not updated after the tool runs.
		///	</item>
		///	</list>
		///</param>
		/// <param name="preserveGlobalIds">Specifies whether the datasets that are produced by geoprocessing tools will preserve global IDs if a global ID field exists in the input dataset.<br/>
		/// The default is Unchecked.
		///	<list type="bullet">
		///	<item>Checked—Any geodatabase feature classes or tables that are processed by the tool will preserve the existing global IDs of input features. This option cannot be chosen if preserving
		///	object IDs is not also chosen.<br/>
		///	Finally, if using the environment to control the preservation of global IDs, be aware that it will only work for feature classes and tables that are either created by the ArcGIS Data Interoperability extension or those based on some sort of file or enterprise geodatabase feature type.
		///	</item>
		///	<item>Unchecked—Preserving global IDs from input to output does not apply. This is the default.</item>
		///	</list>
		///</param>
		/// <param name="transferGDBAttributeProperties">Specifies whether the datasets that are produced by geoprocessing tools will also transfer the field  attribute properties—alias and visibility status.<br/>
		/// The default is Checked.
		///	<list type="bullet">
		///	<item>Checked—Field properties from input feature classes or tables will be transferred to the output feature class or table. This option is not used if Qualified Field Names is also chosen.
		///	</item>
		///	<item>Unchecked—The field properties from the input will be set to the default properties. This is the default.</item>
		///	</list>
		///</param>
		/// <param name="qualifiedFieldNames">Specifies whether qualified field names are preserved in the output. This option only works for output datasets stored as geodatabase feature classes or in feature class and SDE formats.
		///	<list type="bullet">
		///	<item>Checked—Fully qualified field names will be used.
		///	</item>
		///	<item>Unchecked—Nonfully qualified field names will be used. This is the default.</item>
		///	</list>
		///</param>
		/// <param name="transferDomains">Specifies whether geodatabase attribute domains associated with input fields will be applied to corresponding output fields.<br/>
		/// The default is Unchecked.
		///	<list type="bullet">
		///	<item>Checked—The attribute domains from input fields in the output geodatabase feature class or table will be applied to corresponding output fields.
		///	</item>
		///	<item>Unchecked—The attribute domains from input fields in the output geodatabase feature class or table will not be applied to corresponding output fields. This is the default.</item>
		///	</list>
		///</param>
		/// <param name="XYDomain">Specifies the XY domain value that defines the valid domain of coordinates.<br/>
		///<b>Extent</b> - The extent of domain is determined from the input data.
		///<b>Custom</b> Specify the minimum and maximum allowable XY values.<br/>
		/// minx miny maxx maxy
		///</param>
		/// <param name="XYResolution">Specifies the XY resolution of the dataset.<br/>
		///	<b>Using Default</b> - The default resolution for the  XY domain will be used.
		///	<b>Custom</b> Specify a custom XY resolution. If you specify a value for the X resolution, you must also specify a value for the Y resolution.
		///</param>
		/// <param name="XYTolerance">Specifies the XY cluster tolerance for the  input spatial reference.<br/>
		/// <b>Using Default</b> - The default XY tolerance for the spatial reference of the input data will be used.
		/// <b>Custom</b> Specify a custom XY tolerance value. If you specify a value for the X tolerance, you must also specify a value for the Y tolerance.
		///</param>
		/// <param name="MDomain">Specifies the M domain value which defines the valid domain of m measures.<br/>
		/// <b>Inherit</b> - the domain of the parent feature dataset will be used if the feature class does not already exist. If this is a new feature class but it is not being created within a feature dataset, the M domain will be left unspecified.<br/>
		/// <b>From Features</b> - If this a new feature class, the M domain value will be determined from the input data.
		/// <b>Custom</b> Specify the minimum and maximum allowable M values.<br/>
		///	min max
		///</param>
		/// <param name="outputMFlag">Specifies how measures will be enabled in the output.<br/>
		/// M values are optional.<br/>
		/// If the input dataset contains M values, the output dataset will not include M values unless the parameter is set to Enabled, in which case the M values that are present will be transferred to the output.<br/>
		/// M values are mandatory.<br/>
		///	If the input dataset does not contain M values, the tool will fail unless the parameter is set to Disabled or True M (the value will be treated as global), in which case measures will be added to the output, but will all be  <c>NaN</c>.<br/>
		/// <list type="bullet">
		///	<item>
		///	Same as Input—The output geometry will have the same M Flag as the input.<br/>
		///	If many inputs of different type exist, the params.outputMFlag value of the larger of the geometry set(<c>mitaDorPoint</c>,<c>mitaDorPolyline</c>,<c>mitaDorPolygon</c>) are chosen.This option is not valid for spatial joins.
		///	If this is an option, it will be listed in the tool dialog box.This option will validate if the input M flag are true values and will not if the input M values are false.
		///	</item>
		///	<item>
		///	Enabled—M values will be included.
		///	If this is an option, it will be listed in the tool dialog box.This option will validate if the input M flag are true values and will not if the input M values are false.
		///	</item>
		///	<item>
		///	Disabled—M values are excluded. This is the default.
		///	If this is an option, it will be listed in the tool dialog box.This option will validate if the input M flag are true values and will not if the input M values are false.
		///	</item>
		///	<item>True M—M values are present in the output feature class and are considered global.
		///	When true M is selected, the M coordinates will not inherit the previous values from the input feature. The M coordinates will be populated with the current M value(new value from an output feature if it is only a spatial schema change or a NaN(NotANumber)  value if the M output value is not populated) on every output feature.This option should not be used with the following tools:<br/>
		///	Calculate Field<br/>
		///	Calculate Field (Batch)<br/>
		///	Calculate Geometry Attributes<br/>
		///	Calculate Geometry Attributes (Data Management)<br/>
		///	Calculate M<br/>
		///	Calculate M (Batch)<br/>
		///	If this is an option, it will be listed in the tool dialog box.This option will validate if the input M flag are true values and will not if the input M values are false.
		///	</item>
		/// </list>
		/// </param>
		///<param name="MTolerance">
		/// Specifies the M cluster tolerance for the input spatial reference.<br/>
		/// <b>Using Default</b>- The default M tolerance for the spatial reference will be used.<br/>
		/// <b>Custom</b>- Specify a custom M tolerance. The M resolution cannot be specified if the M tolerance is specified.
		/// </param>
		/// <param name="MResolution">
		/// Specifies the M resolution of the spatial reference for the output coordinates.<br/>
		/// <b>Using Default</b>- The default M resolution for the spatial reference will be used.<br/>
		/// <b>Custom</b>- Specify a custom M resolution. The M tolerance cannot be specified if the M resolution is specified.
		/// </param>
		/// <param name="ZDomain">
		/// Specifies the Z domain value which defines the valid domain of Z values.<br/>
		/// <b>Inherit</b> - The domain of the parent feature dataset will be used when the feature class does not already exist. If this is a new feature class and it is not being created within a feature dataset, the Z domain will be left unspecified.<br/>
		/// <b>From Features</b> This is new feature class, the Z domain value will be determined from the input data.<br/>
		/// <b>Custom</b> specify the minimum and maximum allowable Z values.
		/// </param>
		/// <param name="outputZValue">
		/// Specifies the constant Z value to replace all Z-coordinates of the input features.<br/>
		/// This constant replaces the default value.
		/// This parameter is only used if the input features have a Z-enabled geometry type.
		/// This parameter is not supported in models or when using Python.
		/// </param>
		/// <param name="outputZFlag">
		/// Specifies how Z will be enabled in the output.<br/>
		/// Z values are optional.<br/>
		/// <b>Same As Input</b> The output geometry will have the same Z Flag as the input.<br/>
		/// <b>Enabled</b> Z values will be included.
		///	This will validate if the input Z flag are true values and will not if the input Z values are false.<br/>
		///	<b>Disabled</b> Z values are excluded.
		///	This will validate if the input Z flag are true values and will not if the input Z values are false.<br/>
		///	<b>True Z</b> Z values are present in the output feature class. When true Z is selected, the Z coordinates will not inherit the previous values from the input feature. The Z coordinates will be populated with the current Z value (new value from an output feature if it is only a spatial schema change or a value of 0 if the Z output value is not populated) on every output feature.<br/>
		///	This option is not valid for spatial joins.
		/// </param>
		/// <param name="ZResolution">Specifies the Z resolution for all Z-enabled output feature class geometries.<br/>
		///	<b>Using Default</b> The default Z resolution of all Z-enabled output feature class geometries will be used.<br/>
		/// <b>Custom</b> Specify a custom Z resolution for all Z-enabled output feature class geometries. If there are multiple Z-enabled input geometry types, a geometry type-based dictionary of Z resolution values is required. For example, [[geometryType, value],…,[geometryType, value]] ([["point",0.5],["polyline",2],["polygon",1]]).
		/// </param>
		/// <param name="ZTolerance">
		/// Specifies the Z tolerance value for all Z-enabled output feature class geometries.<br/>
		/// <b>Using Default</b> The default Z tolerance of all Z-enabled output feature class geometries will be used.<br/>
		/// <b>Custom</b> Specify a custom Z tolerance for all Z-enabled output feature class geometries. If there are multiple Z-enabled input geometry types, a geometry type-based dictionary of Z tolerance values is required. For example, [[geometryType, value],…,[geometryType, value]] ([["point",0.5],["polyline",2],["polygon",1]]).
		/// </param>
		/// <param name="randomGenerator">Specifies the algorithm (and optionally the seed) used for generating random values.<br/>
		///Values are generated using the Mersenne twister algorithm. This is the only method currently available.
		///</param>
		/// <param name="cartographicCoordinateSystem">Changes the coordinate system of the desired scale maps.</param>
		/// <param name="referenceScale">Specifies the scale at which symbols, labels, and annotation in an associated geodatabase display on the map according to their defined real-world size. For example, text that is 10 point size will display in 10 point size if the current reference scale matches the scale being viewed; if the scale differs, the text will be larger or smaller according to that difference.</param>
		/// <param name="cartographicPartitions">Specifies the logically related set of features. Attached text/annotation will use the established partition.</param>
		/// <param name="annotationTextStringFieldLength">Specifies the maximum length of the annotation text string of the feature class.</param>
		/// <param name="pyramid">Defines the types of pyramids that are built on the output raster. If the Compression environment is set to JPEG or JPEG2000, only statistics will be generated.<br/>
		/// <b>NONE</b> No pyramid will be built for the output raster. If the compression is set to LZ77, then overviews will be built.<br/>
		///	<b>PCI</b> Generates PCI type pyramids on the output raster. This is the default.<br/>
		///	<b>ESRI</b> Generates ESRI type pyramids on the output raster.<br/>
		///	<b>NEAREST</b> Generates pyramids using a nearest neighbor resampling method.<br/>
		///	<b>AVERAGE</b> Generates pyramids using the pixel averaging resampling method.<br/>
		///	<b>GAUSSIAN</b> Generates pyramids using a Gaussian resampling method.<br/>
		///	<b>CUBIC</b> Generates pyramids using a cubic resampling method.<br/>
		///	<b>BILINEAR</b> Generates pyramids using a bilinear interpolation resampling method.<br/>
		///	<b>NONE</b> No pyramid will be built for the output raster.<br/><br/>
		///	If the compression is set to LZ77, then overviews will be built.NEAREST uses the value of the single closest cell and is recommended for thematic data.AVERAGE calculates the average value based on the four closest cells and is recommended for continuous or near continuous data.BILINEAR interpolation determines the new value of a cell based on a weighted distance average of the four nearest input cell centers.CUBIC calculates the average value of the sixteen closest cells and, due to increased smoothing, is recommended for continuous data.
		///</param>
		/// <param name="rasterStatistics">
		/// Specifies whether statistics will be calculated.<br/>
		/// <b>NONE</b> No statistics will be calculated.<br/>
		/// <b>MINIMUM</b> Computes the minimum pixel value for each band.<br/>
		/// <b>MAXIMUM</b> Computes the maximum pixel value for each band.<br/>
		/// <b>STANDARD_DEVIATION</b> Computes the standard deviation for each band.<br/>
		/// <b>MEAN</b> Computes the mean pixel value for each band.<br/>
		/// <b>SYNC_MINIMUM</b> Computes the minimum pixel value conforming to the global minimum of all bands defined in the input raster.<br/>
		/// <b>SYNC_MAXIMUM</b> Computes the maximum pixel value conforming to the global maximum of all bands defined in the input raster.<br/>
		/// <b>SYNC_STANDARD_DEVIATION</b> Computes the global standard deviation conforming to the global minimum and maximum for all bands defined in the input raster.<br/>
		/// <b>SYNC_MEAN</b> Computes the mean pixel value that conforms to the global minimum and maximum for all bands defined in the input raster.<br/>
		/// ALL Computes minimum, maximum, standard deviation, and mean to all pixels in the raster.<br/>
		/// </param>
		/// <param name="compression">
		/// Specifies the compression method and corresponding compression quality to create a compressed raster.<br/><br/>
		/// <b>NONE</b> No compression method will be used.<br/><br/>
		/// <b>LZ77</b> The LZ77 compression algorithm will be used. This is a lossless compression method.<br/>
		/// <b>JPEG</b> The JPEG compression method will be used.<br/>
		/// The Query function is used to determine the valid input range for this compression method. If the valid input range value is TRUE, valid input for this compression method, values of 1 to 99 may be supplied. The following applies to if the valid input range does not return TRUE, and therefore JPEG will be grayed out as an invalid method choice :<br/>
		///	The single band has to be 8-bit unsigned and the colormap attribute of the image structure has to be NULL.For multiband, each band has to be 8-bit unsigned.The color map attribute of the image structure has to be NULL.<br/>
		///	<b>JPEG 2000</b> The JPEG 2000 compression method will be used.<br/>
		///	The Query function is used to determine the valid input range for this compression method. If the valid input range value is TRUE, valid input for this compression method, values of 1 to 100 may be supplied. The following applies to if the valid input range does not return TRUE, and therefore JPEG 2000 will be grayed out as an invalid method choice :<br/>
		///	The single band has to be 8-bit unsigned and the colormap attribute of the image structure has to be NULL.For multiband, each band has to be 8-bit unsigned.The color map attribute of the image structure has to be NULL.<br/>
		///</param>
		/// <param name="tileSize">Specifies the dimension, in pixels, for the tiles. The inputs can be either a single integer or a pair of integers separated by a space.</param>
		/// <param name="resamplingMethod">Specifies the resampling algorithm that will be applied to determine the values of the cells based on the value of the source cells.<br/>
		///	If any color map has been defined for the raster, it will not be applied to the created raster if it is resampled.<br/>
		/// <b>NEAREST</b> Cell values are determined by the value of the closest source cell.<br/>
		/// <b>BILINEAR</b> Cell values are determined by the four nearest source cell centers.<br/>
		///	If any color map has been defined for the raster, it will not be applied to the created raster if it is resampled.<br/>
		///	<b>CUBIC</b> Cell values are determined by the sixteen nearest source cell centers.<br/>
		///	If any color map has been defined for the raster, it will not be applied to the created raster if it is resampled. <br/>
		///	<b>MAJORITY</b> Cell values are determined by finding the majority of the twenty-five nearest source cell centers.<br/><br/>
		///	The default value of this environment may change depending on the tool; review the help of the specific tool for more information.<br/>
		/// </param>
		/// <param name="nodata">
		/// Specifies how NoData values will be handled in the raster by defining what must occur for a pixel location to be assigned a valid value in the output.<br/><br/>
		/// There are two options for how a NoData value can be defined in the output raster; for multiband rasters, the properties can also be assigned to particular bands.<br/><br/>
		/// In some cases, such as when a value value of 1 must be maintained as valid, it is important to be able to specify a value in the output that will not be in the output otherwise.To specify a value when NoData is identified in the input, set th output cell value to a value not represented in the input, such as -1.<br/><br/>
		/// Note that the format of the value will be based on the input raster; to use the multiple band option. Where the input has an explicit NoData value defined as part of the properties, this value will be used, otherwise, the max value of the cell type will be assigned as the NoData.<br/><br/>
		/// </param>
		/// <param name="terrainMemoryUsage">
		/// Specifies whether to maintain additional data structures in memory to support retiling during terrain creation.<br/><br/>
		/// <b>Maintain data in memory for quick updates</b><br/>
		/// Sufficient memory will be used to sustain the updating of the TIN by not requiring a reread of all the points from the input feature classes at each iteration. This option will require additional time to process but the processing can be sustained over a significantly larger point density.Checked—The TIN will be created in memory.This option is the default.<br/><br/>
		/// <b>Use standard memory usage during terrain creation</b><br/>
		///	Sufficient memory will be used to sustain the updating of the terrain by rereading all the points from the input feature classes at each iteration. This option will process quickly, but the point density it can sustain will be limited.Unchecked— The TIN will not be created in memory.
		/// </param>
		/// <param name="tinSaveVersion">
		/// Specifies the version of TIN to be created.<br/><br/>
		/// <b>CURRENT</b> A TIN that provides the latest available functionality available.This is the default.<br/><br/>
		/// <b>9.1</b> A TIN that provides functionality equivalent to ArcGIS 9.1.<br/><br/>
		/// <b>9.0</b> A TIN that provides functionality equivalent to ArcGIS 9.0.<br/>
		///	</param>
		/// <param name="coincidentPoints">
		///	<b>IGNORE_MIN</b> Any coincident points with the minimum Z value will be removed among the coincident points.Input features of Z or M values except the min Z values will be mapped.<br/><br/>
		///	<b>IGNORE_MAX</b> Any coincident points with highest Z value will be removed from among the coincident points.Input features of Z or M values except the max Z values will be mapped.<br/>
		///</param>
		/// <param name="S100FeatureCatalogueFile">Xml S100 feature catalogue file defining the model and schema for S-101 v1.2 standard data product (ENC).</param>
		/// <param name="processorType">Specifies whether to use the CPU or a GPU.<br/>
		/// <b>CPU</b> The processing is done on the CPU.<br/>
		/// Note that if a GPU is not available on the machine, the CPU is used.<br/>
		/// <b>GPU</b> The processing is done on the GPU.<br/>
		/// If the GPU is not available on the machine, the processing will not occur.<br/>
		/// </param>
		/// <param name="gpuId">
		/// Specifies which GPU to use for processing.<br/>
		/// <b>Auto</b> Processing will occur on the default GPU. <br/>
		/// GPUs will be numbered starting at 0. 0- the first GPU, 1- the second GPU, etc.<br/><br/>
		/// Note that if Auto is selected and the processor type is determined to be CPU and not GPU , this option will always be set to Auto.<br/>
		/// </param>
		/// <param name="processingServer">
		/// Specifies the processing server for administration.<br/>
		/// this value can be the name or IP Address of the machine and the port number.<br/>
		/// If the port number is not specified, the 7001 port will be used to connect and communicate with server, for example, "machinename: 7001", or
		/// "NOMINAL" if the processing if the web tool or script is to be processing locally (on the client) instead of on the server.<br/><br/>
		/// Use "NOMINAL" for testing purposes when a web tool is to be deployed and it is to be executed locally, on the client, instead of on the   processing server.This is helpful because the web tool can be run without a server.This is not a method to process on a local server.
		///	</param>
		/// <param name="processingServerUser">
		/// Specifies the user name needed to access the processing server for administration.
		/// The user name must have the appropriate privileges on the server to perform the operations provided in the processing server URL parameter.<br/>
		/// </param>
		/// <param name="processingServerPassword">
		/// Specifies the password needed to access the processing server for administration.
		/// The user name must have the appropriate privileges on the server to perform the operations provided in the processing server URL parameter.<br/>
		/// </param>
		/// <param name="matchMultidimensionalVariable">
		/// This option is enabled when the Multidimension Raster tab in the Raster Settings ⟶ Conversion & Overwrite Settings has the overwrite option set to No (False) and the Raster Settings ⟶ Multidimension Raster ⟶Target Variable has been specified. By default, the option is unchecked.
		/// The values of the Multidimension Raster ⟶ Target Variable parameters in the conversion dialog box will be matched.
		/// If the parameter is checked, the values of the target variable will not be matched. It will be used to match dimension information and not the target variable parameters from the Raster Settings dialog box.
		///	</param>
		///<param name="unionDimension">
		///When true, the all dimensions and dimension values in the input multidimensional raster datasets will be retained. By default, the option is checked.
		///	<list type="bullet">
		///	<item>
		///	True- Checked- To maintain values from two datasets by joining, this parameter should be checked. Checked this value will maintain all dimensions and dimension values in the input multidimensional raster datasets. It is possible that for one layer the value might not exist for a given dimension whereas the other layer does. In this case, the pixel would contain the NoData value for the variables which did not contain the value for the given dimension.If the parameter is True and the union of dimension applies, the order of the dimensions in the first input will take preference.For example, ([Band, Time, Height], [Band, Height, Time]) will become (Band, Time, Height, Height, Time).The default, which is true, means consider the union of the dimensions
		///	</item>
		///	<item>
		///	False— Unchecked- To maintain values from two datasets by overlaying, this parameter should be  unchecked.Unchecked, this will consider the intersection of the dimensions, that is, only the common dimensions in all the inputs will be taken, along with the common dimension values of the input multidimensional raster datasets.Unchecked will consider the intersection of the dimensions.The order of the dimensions in the first input will take preference.For example, ([Band, Time, Height], [Band, Height, Time]) will become (Band, Time, Height).
		///	If there's no intersecting dimension in the two multidimensional inputs, false will yield no common dimensions and the resulting intersection of two multidimensional inputs will result in one of the mutually exclusive dimensions, the second one will take precedence.For example, ([Band], [Time]) will become ([Time]), which is the second input.
		///	</item>
		///	</list>
		///</param>
		/// <param name="baDataSource">
		/// Specifies the layer or table that contains the origins or destinations.
		/// The time impedance of the road network will be used to create service areas.
		/// If using a network dataset as the Input network dataset, the Time Impedance option is unavailable.Break values will be specified in the specific unit (minutes, miles, etc) that was evaluated for the network dataset.
		/// </param>
		/// <param name="baNetworkSource">
		/// Specifies the layer or table that contains the origins or destinations.
		/// If using a network dataset as the Input network dataset, the Network Impedance parameter must be specified.This defines the unit that will be used to create the service area.
		/// </param>
		/// <param name="baUseDetailedAggregation">
		/// Specifies whether the built-up areas will have the genralization applied and result in more basic areas, or more detailes as represented bu more edges that are used in the output.
		/// When checked, indicates that the (explicit) edges used in the service area polygons will be preserved when building the output polygons. The network edge connectivity is used to build each service area. This can result in disconnected or multipart service area polygons.
		/// In areas where there are many edges that are close together, slightly different service area results may be created depending on the direction from which the edge is first reached. When Detailed Polygons is checked, the overlapping service areas from each direction will be included in the output polygon.
		/// When unchecked, indicates the output polygons will be generalized, which includes smoothing the polygon boundaries and allowing gaps in between edges if they are sufficiently close.Output polygons will not include extraneous network side streets.
		/// </param>
		/// <param name="maintainCurveSegments">
		/// Specifies whether the line segments and other curves will be preserved in the output.
		/// <list type="bullet">
		/// <item>Checked—The curve values will be evapolarted.</item>
		/// <item>Unchecked—The curve values will not be evapolarted. This is the default.</item>
		/// </list>
		/// </param>
		/// <param name="overwriteoutput">True- Overwrite the output
		/// False- Do not overwrite the output</param>
		/// <returns>A read only collection of key-value pairs.</returns>
		public static IReadOnlyList<KeyValuePair<string, string>> MakeEnvironmentArray(
			object workspace = null,
			object packageWorkspace = null,
			object scratchFolder = null,
			object scratchGDB = null,
			object scratchWorkspace = null,
			object outputCoordinateSystem = null,
			object geographicTransformations = null,
			object extent = null,
			int? retryOnFailures = null,
			object parallelProcessingFactor = null,
			int? recycleProcessingWorkers = null,
			object cellAlignment = null,
			object cellSize = null,
			object cellSizeProjectionMethod = null,
			object mask = null,
			object snapRaster = null,
			object configKeyword = null,
			int? autoCommit = null,
			bool? maintainAttachments = null,
			bool? maintainSpatialIndex = null,
			bool? preserveGlobalIds = null,
			bool? transferGDBAttributeProperties = null,
			bool? qualifiedFieldNames = null,
			bool? transferDomains = null,
			object XYDomain = null,
			object XYResolution = null,
			object XYTolerance = null,
			object MDomain = null,
			object outputMFlag = null,
			double? MTolerance = null,
			double? MResolution = null,
			object ZDomain = null,
			double? outputZValue = null,
			object outputZFlag = null,
			object ZResolution = null,
			object ZTolerance = null,
			object randomGenerator = null,
			object cartographicCoordinateSystem = null,
			double? referenceScale = null,
			object cartographicPartitions = null,
			int? annotationTextStringFieldLength = null,
			object pyramid = null,
			object rasterStatistics = null,
			object compression = null,
			object tileSize = null,
			object resamplingMethod = null,
			object nodata = null,
			bool? terrainMemoryUsage = null,
			object tinSaveVersion = null,
			object coincidentPoints = null,
			object S100FeatureCatalogueFile = null,
			object processorType = null,
			int? gpuId = null,
			string processingServer = null,
			string processingServerUser = null,
			object processingServerPassword = null,
			bool? matchMultidimensionalVariable = null,
			bool? unionDimension = null,
			object baDataSource = null,
			object baNetworkSource = null,
			bool? baUseDetailedAggregation = null,
			bool? maintainCurveSegments = null,
			bool? overwriteoutput = null)
		{
			// some settings only accept Space-seperated string as "X Y".
			var doubles = tileSize as double[];
			// Only a double array is reshaped here. An int array or a string is passed on
			// unchanged.
			if (doubles != null)
			{
				// Only two-element arrays become "X Y", for example {256, 128} becomes "256 128".
				// Other lengths stay as arrays and are converted by the module.
				if (doubles.Length == 2)
				{
					tileSize = $"{doubles[0]} {doubles[1]}";
				}
			}
			// The extent array is joined with single spaces at any length, for example {0, 0, 10,
			// 20} becomes "0 0 10 20", in the order MinX MinY MaxX MaxY.
			var d = extent as double[];
			if (d != null)
			{
				// Each number uses the current culture's default formatting.
				extent = string.Join(' ', d);
			}

			// Every setting is added, including nulls. Null entries are filtered out later, so
			// each key appears once per call. Dictionary.Add throws if the same key is added
			// twice.
			var pairs = new Dictionary<string, object>();
			// Keys are the environment names passed to the engine, so they must match its spelling
			// exactly.
			pairs.Add("workspace", workspace);
			pairs.Add("packageWorkspace", packageWorkspace);
			pairs.Add("scratchFolder", scratchFolder);
			pairs.Add("scratchGDB", scratchGDB);
			pairs.Add("scratchWorkspace", scratchWorkspace);
			pairs.Add("outputCoordinateSystem", outputCoordinateSystem);
			pairs.Add("geographicTransformations", geographicTransformations);
			pairs.Add("extent", extent);
			// Nullable value types are boxed here. An unset nullable becomes a null object and is
			// skipped like any other null.
			pairs.Add("retryOnFailures", retryOnFailures);
			pairs.Add("parallelProcessingFactor", parallelProcessingFactor);
			pairs.Add("recycleProcessingWorkers", recycleProcessingWorkers);
			pairs.Add("cellAlignment", cellAlignment);
			pairs.Add("cellSize", cellSize);
			pairs.Add("cellSizeProjectionMethod", cellSizeProjectionMethod);
			pairs.Add("mask", mask);
			pairs.Add("snapRaster", snapRaster);
			pairs.Add("configKeyword", configKeyword);
			pairs.Add("autoCommit", autoCommit);
			pairs.Add("maintainAttachments", maintainAttachments);
			pairs.Add("maintainSpatialIndex", maintainSpatialIndex);
			pairs.Add("preserveGlobalIds", preserveGlobalIds);
			pairs.Add("transferGDBAttributeProperties", transferGDBAttributeProperties);
			pairs.Add("qualifiedFieldNames", qualifiedFieldNames);
			pairs.Add("transferDomains", transferDomains);
			pairs.Add("XYDomain", XYDomain);
			pairs.Add("XYResolution", XYResolution);
			pairs.Add("XYTolerance", XYTolerance);
			pairs.Add("MDomain", MDomain);
			pairs.Add("outputMFlag", outputMFlag);
			pairs.Add("MTolerance", MTolerance);
			pairs.Add("MResolution", MResolution);
			pairs.Add("ZDomain", ZDomain);
			pairs.Add("outputZValue", outputZValue);
			pairs.Add("outputZFlag", outputZFlag);
			pairs.Add("ZResolution", ZResolution);
			pairs.Add("ZTolerance", ZTolerance);
			pairs.Add("randomGenerator", randomGenerator);
			pairs.Add("cartographicCoordinateSystem", cartographicCoordinateSystem);
			pairs.Add("referenceScale", referenceScale);
			pairs.Add("cartographicPartitions", cartographicPartitions);
			pairs.Add("annotationTextStringFieldLength", annotationTextStringFieldLength);
			pairs.Add("pyramid", pyramid);
			pairs.Add("rasterStatistics", rasterStatistics);
			pairs.Add("compression", compression);
			pairs.Add("tileSize", tileSize);
			pairs.Add("resamplingMethod", resamplingMethod);
			pairs.Add("nodata", nodata);
			pairs.Add("terrainMemoryUsage", terrainMemoryUsage);
			pairs.Add("tinSaveVersion", tinSaveVersion);
			pairs.Add("coincidentPoints", coincidentPoints);
			pairs.Add("S100FeatureCatalogueFile", S100FeatureCatalogueFile);
			pairs.Add("processorType", processorType);
			pairs.Add("gpuId", gpuId);
			pairs.Add("processingServer", processingServer);
			pairs.Add("processingServerUser", processingServerUser);
			pairs.Add("processingServerPassword", processingServerPassword);
			// This key is passed to the engine exactly as written, including every character.
			pairs.Add("matchMultidimensionalVariable", matchMultidimensionalVariable);
			pairs.Add("unionDimension", unionDimension);
			pairs.Add("baDataSource", baDataSource);
			pairs.Add("baNetworkSource", baNetworkSource);
			pairs.Add("baUseDetailedAggregation", baUseDetailedAggregation);
			pairs.Add("maintainCurveSegments", maintainCurveSegments);
			pairs.Add("overwriteoutput", overwriteoutput);

			// The list keeps each setting's reference tag alongside its key-value pair.
			var list = new value_reference_list<KeyValuePair<string, string>>();
			// The Select lambda fills the list as a side effect. Count() forces it to run once for
			// every non-null setting. Replacing Count() with Any() would stop after the first
			// entry and leave the list incomplete.
			if (pairs.Where(it => it.Value != null).Select(it =>
				{
					object reftag = null;
					string val;
					try
					{
						// Any conversion error aborts the whole array. No partial list is
						// returned.
						val = gp.MakeValueString(it.Value, out reftag);
					}
					catch (Exception)
					{
						throw;
					}

					// The key stays as written. Only the value is converted to the string form the
					// engine expects.
					var xx = new KeyValuePair<string, string>(it.Key, val);
					list.Add(xx, reftag);
					// A result greater than zero means at least one setting was supplied.
					return true;
				}).Count() > 0)
				return list;

			// When every argument is null the method returns null, not an empty list. Callers must
			// handle null.
			return null;
		}
	}

	/// <summary>
	/// Extension methods for querying geoprocessing item info.
	/// </summary>
	public static class GPItemInfoExtensions
	{
		/// <summary>
		/// check if the parameter has the specific limit
		/// </summary>
		public static bool HasLimit(this IGPItemInfo ti, string name)
		{
			// Invalid item info reports every limit as present.
			if (!ti.IsValid)
				return true;
			// When Limits is null the answer is false. Otherwise the name must be an exact member
			// of the collection.
			return ti.Limits?.Contains(name) ?? false;
		}
	}
}
