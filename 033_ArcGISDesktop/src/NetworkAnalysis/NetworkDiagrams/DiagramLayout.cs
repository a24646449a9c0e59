/*
 * Wraps one layout entry from add-in configuration and applies it to the active diagram layer. The
 * constructor requires group and image attributes and maps the component ID to a geoprocessing
 * tool name ending in "_nd". For an ID it does not know, it creates the component as a custom
 * layout object instead. Display name and tooltip come from attributes, with a resource file as
 * fallback. Apply either calls the custom object's Apply method by reflection, or builds a
 * parameter list for the tool and either runs it with defaults behind a progress dialog or opens
 * its tool dialog. Once past its early checks, Apply records this layout as the context's
 * ActiveDiagramLayout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal class DiagramLayout
	{
		/// <summary>
		/// Appended to every built-in tool name.
		/// </summary>
		private const string HiddenToolnameSuffix = "_nd";

		private readonly string _layoutID;
		private readonly string _toolName;
		/// <summary>
		/// Set only when the component ID maps to no tool; holds the object created from the
		/// component.
		/// </summary>
		private readonly object _customLayout;


		public DiagramLayout(string name, ComponentElement component)
		{
			// Group and image are both required; a missing or whitespace value throws
			// ModuleFailedToInitializeException naming the component ID.
			Group = component.ReadAttribute("group");
			if (string.IsNullOrWhiteSpace(Group))
			{
				throw new ModuleFailedToInitializeException(string.Format(ExceptionAndWarningRes.GroupIdentifierIsMissing, component.ID));
			}

			ImagePath = component.ReadAttribute("image");
			if (string.IsNullOrWhiteSpace(ImagePath))
			{
				throw new ModuleFailedToInitializeException(string.Format(ExceptionAndWarningRes.ImageIdentifierIsMissing, component.ID));
			}

			_layoutID = component.ID;
			_toolName = null;
			// Several IDs share one tool. The five edge-reshaping IDs map to
			// ReshapeDiagramEdgesLayout_nd, and the four smart tree and four mainline tree
			// directions each map to one tool; Apply tells them apart by extra parameters. For
			// example, squareEdges gives "ReshapeDiagramEdgesLayout_nd".
			switch (_layoutID)
			{
				case "esri_networkdiagrams_layout_angleDirected":
					_toolName = "ApplyAngleDirectedLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_compression":
					_toolName = "ApplyCompressionLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_forceDirected":
					_toolName = "ApplyForceDirectedLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_geoPositions":
					_toolName = "ApplyGeoPositionsLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_grid":
					_toolName = "ApplyGridLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_linearDispatch":
					_toolName = "ApplyLinearDispatchLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_spatialDispatch":
					_toolName = "ApplySpatialDispatchLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_mainRing":
					_toolName = "ApplyMainRingLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_partialOverlappingEdges":
					_toolName = "ApplyPartialOverlappingEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_radialTree":
					_toolName = "ApplyRadialTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_relativeMainline":
					_toolName = "ApplyRelativeMainlineLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_removeVertices":
					_toolName = "ReshapeDiagramEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_squareEdges":
					_toolName = "ReshapeDiagramEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_separateOverlappingEdges":
					_toolName = "ReshapeDiagramEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_reduceVerticesbyAngle":
					_toolName = "ReshapeDiagramEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_markCrossingEdges":
					_toolName = "ReshapeDiagramEdgesLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_rotateTree":
					_toolName = "ApplyRotateTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_smartTreeLR":
					_toolName = "ApplySmartTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_smartTreeRL":
					_toolName = "ApplySmartTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_smartTreeTB":
					_toolName = "ApplySmartTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_smartTreeBT":
					_toolName = "ApplySmartTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_mainLineTreeLR":
					_toolName = "ApplyMainlineTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_mainLineTreeRL":
					_toolName = "ApplyMainlineTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_mainLineTreeTB":
					_toolName = "ApplyMainlineTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_mainLineTreeBT":
					_toolName = "ApplyMainlineTreeLayout" + HiddenToolnameSuffix;
					break;
				case "esri_networkdiagrams_layout_templateLayouts":
					_toolName = "ApplyTemplateLayouts" + HiddenToolnameSuffix;
					break;
			}

			// Any ID missing from the switch leaves _toolName null, so the component itself is
			// instantiated as a custom layout, and a null result throws.
			if (string.IsNullOrWhiteSpace(_toolName))
			{
				_customLayout = component.CreateComponent();
				if (_customLayout == null)
				{
					throw new ModuleFailedToInitializeException(string.Format(ExceptionAndWarningRes.CannotInstantiateLayoutComponent, (component.ID)));
				}
			}

			// The ResPath attribute names the resource base; without it the default LayoutsRes
			// resources in the executing assembly are used.
			string resourcePath = component.ReadAttribute("ResPath");
			if (string.IsNullOrWhiteSpace(resourcePath))
			{
				resourcePath = @"ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.LayoutsRes";
			}

			string displayName = component.ReadAttribute("displayName");
			string tooltip = component.ReadAttribute("tooltip");

			// Resources are read only when an attribute is missing, so a display name or tooltip
			// given in configuration always wins.
			if (string.IsNullOrWhiteSpace(displayName) || string.IsNullOrWhiteSpace(tooltip))
			{
				var culture = Thread.CurrentThread.CurrentUICulture;
				ResourceManager rm = new ResourceManager(resourcePath, System.Reflection.Assembly.GetExecutingAssembly());
				// The lookup key is the constructor's name argument; if no string is found, the
				// name itself becomes the display name.
				var rmDisplayName = rm.GetString(name, culture);
				if (string.IsNullOrWhiteSpace(rmDisplayName))
				{
					rmDisplayName = name;
				}

				if (string.IsNullOrWhiteSpace(displayName))
				{
					displayName = rmDisplayName;
				}

				if (string.IsNullOrWhiteSpace(tooltip))
				{
					// Template layouts use their own fixed tooltip string. Others fill the
					// ApplyLayoutTooltip format with the resource display name, even when the
					// displayName attribute was set. If that format is missing, the tooltip stays
					// empty.
					if (_layoutID == "esri_networkdiagrams_layout_templateLayouts")
					{
						tooltip = rm.GetString("ApplyTempateLayoutsTooltip");
					}
					else
					{
						var format = rm.GetString("ApplyLayoutTooltip");
						if (!string.IsNullOrWhiteSpace(format))
						{
							tooltip = string.Format(format, rmDisplayName);
						}
					}
				}
			}


			Name = displayName;
			Tooltip = tooltip;
		}

		public string Name { get; private set; }

		public string Tooltip { get; private set; }

		public string ImagePath { get; private set; }

		public string Group { get; private set; }

		public async void Apply()
		{
			var context = NetworkDiagramsModule.NetworkDiagramContext;
			// A null context shows an error and stops, and a missing active diagram layer returns
			// silently; in neither case is ActiveDiagramLayout updated.
			if (context == null)
			{
				NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.NullContext, Resources.ApplyDiagramLayoutTitle);
				return;
			}

			var activeDiagramLayer = context.ActiveDiagramLayer;
			var diagramLayer = activeDiagramLayer;

			if (diagramLayer == null)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(_toolName) && _customLayout != null)
			{
				// A custom layout must expose a public method named Apply that takes the diagram
				// layer as its only argument; it is found by name through reflection.
				var applyMethod = _customLayout?.GetType()?.GetMethod("Apply");
				if (applyMethod == null)
				{
					NetworkDiagramsUtil.DisplayError(ExceptionAndWarningRes.InvalidCustomLayoutMethod, Resources.ApplyDiagramLayoutTitle);
					return;
				}

				try
				{
					applyMethod.Invoke(_customLayout, new object[] { diagramLayer });

					// The active layer's display cache is cleared after the custom call returns.
					// An exception from either step is caught and dropped, and Apply still goes on
					// to set ActiveDiagramLayout.
					activeDiagramLayer.ClearDisplayCache();
				}
				catch
				{
				}
			}
			else
			{
				List<string> parameterValues = new List<string>();

				if (diagramLayer != null)
				{
					// The tool's first parameter is always the diagram layer name.
					parameterValues.Add(diagramLayer.Name);
				}

				// Direction and reshape variants add an empty second parameter and a keyword
				// third, e.g. smartTreeTB yields [layerName, "", "FROM_TOP_TO_BOTTOM"]; every
				// other tool gets only the layer name.
				switch (_layoutID)
				{
					case "esri_networkdiagrams_layout_smartTreeLR":
					case "esri_networkdiagrams_layout_mainLineTreeLR":
						parameterValues.Add("");
						parameterValues.Add("FROM_LEFT_TO_RIGHT");
						break;
					case "esri_networkdiagrams_layout_smartTreeRL":
					case "esri_networkdiagrams_layout_mainLineTreeRL":
						parameterValues.Add("");
						parameterValues.Add("FROM_RIGHT_TO_LEFT");
						break;
					case "esri_networkdiagrams_layout_smartTreeTB":
					case "esri_networkdiagrams_layout_mainLineTreeTB":
						parameterValues.Add("");
						parameterValues.Add("FROM_TOP_TO_BOTTOM");
						break;
					case "esri_networkdiagrams_layout_smartTreeBT":
					case "esri_networkdiagrams_layout_mainLineTreeBT":
						parameterValues.Add("");
						parameterValues.Add("FROM_BOTTOM_TO_TOP");
						break;
					case "esri_networkdiagrams_layout_removeVertices":
						parameterValues.Add("");
						parameterValues.Add("REMOVE_VERTICES");
						break;
					case "esri_networkdiagrams_layout_squareEdges":
						parameterValues.Add("");
						parameterValues.Add("SQUARE_EDGES");
						break;
					case "esri_networkdiagrams_layout_separateOverlappingEdges":
						parameterValues.Add("");
						parameterValues.Add("SEPARATE_OVERLAPPING_EDGES");
						break;
					case "esri_networkdiagrams_layout_reduceVerticesbyAngle":
						parameterValues.Add("");
						parameterValues.Add("REDUCE_VERTICES_BY_ANGLE");
						break;
					case "esri_networkdiagrams_layout_markCrossingEdges":
						parameterValues.Add("");
						parameterValues.Add("MARK_CROSSING_EDGES");
						break;
				}

				// When the setting is true the tool runs at once with default parameters; when
				// false its dialog opens prefilled with the same values.
				if (Settings.Default.UseLayoutDefaultParameters)
				{
					var layoutName = this.Name;
					var closeMessage = Resources.CancelingMessage;

					using (var progressDlg = new ProgressDialog(layoutName, closeMessage, true))
					using (var cps = new CancelableProgressorSource(progressDlg))
					{
						// Runs with the overwrite-output environment, and the run is added to
						// geoprocessing history.
						var args = NetworkDiagramsUtil.OverwriteOutput();
						var result = await Geoprocessing.ExecuteToolAsync(_toolName, parameterValues.ToArray(), args,
							cps.Progressor, GPExecuteToolFlags.AddToHistory);

						const GPMessageBoxStyle messageStyle = GPMessageBoxStyle.Error;

						// A null or canceled result shows nothing.
						if (null != result && !result.IsCanceled)
						{
							string caption = Resources.ApplyLayoutTitle;
							string errorMessage = ExceptionAndWarningRes.ApplyLayoutFailed;

							// A failed run, or an error code above 1, lists warnings and errors in
							// a message box. A run that only has warnings posts a toast
							// notification that lists each warning text on its own line.
							if (result.IsFailed || result.ErrorCode > 1)
							{
								// Show the error messages.
								Geoprocessing.ShowMessageBox(result.Messages.Where(msg =>
										msg.Type == GPMessageType.Warning || msg.Type == GPMessageType.Error),
									errorMessage, messageStyle, (string) caption);
							}
							else if (result.HasWarnings)
							{
								string warningMessages = "";

								foreach (var m in result.Messages.Where(msg => msg.Type == GPMessageType.Warning))
									warningMessages += m.Text + "\n";


								FrameworkApplication.AddNotification(new Notification()
								{
									ImageSource = System.Windows.Application.Current.Resources["Warning_Toast48"] as ImageSource,
									Title = caption,
									Message = warningMessages
								});
							}
						}
					}
				}
				else
				{
					Geoprocessing.OpenToolDialog(_toolName, parameterValues.ToArray());
				}
			}

			// Set after a custom call that threw, a failed tool run or a dialog that was only
			// opened, as well as after success.
			context.ActiveDiagramLayout = this;
		}
	}
}
