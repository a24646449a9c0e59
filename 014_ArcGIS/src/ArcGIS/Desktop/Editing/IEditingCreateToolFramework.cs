using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

using ArcGIS.Desktop.Mapping;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using System.Windows;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Editing
{
	#region EditingTemplate Create Tool Controls

	#region EditingTemplate Create Tool Base Control Interface

	/// <summary>
	/// Interface for EditingTemplate Create Tool Controls.  This is all that is needed to hook up with the 
	/// EditingCreateToolFramework.  The InitializeForActiveTemplate is called by the framework before the 
	/// tool is activated so that its activation can be controlled.  This method is sent ToolOptions that contain an OptionsXML.  
	/// </summary>
	/// <remarks>
	/// OptionsXML contain:
	/// <list type="number">
	///		<item>The toolId</item>
	///     <item>The IDs of the templates it applies to</item>
	///     <item>The IDs ellipsed templates</item>
	///     <item>The IDs of the all of the templates for the features (not the category)</item>
	///     <item>The FeatureLayer that will be editted</item>
	///     <item>The current active map</item>
	///     <item>The current active map view</item>
	///     <item>The current layer and row selections</item>
	///     <item>Whether the current selections are from the edit or target layers</item>
	///     <item>Which template if any that was just ellipsed</item>
	///     <item>Whether the current event is from an edit operation ended or undo/redo</item>
	///     <item>Whether to show ellipse for this tool</item>
	///     <item>FeatureClass that will be editted</item>
	///     <item>The FeatureClass target for creation</item>
	///     <item>The name, Id, and combobox contents for the subtype ('type') if defined and if editting datasource is a FC</item>
	/// </list>
	/// </remarks>
	public interface IEditingCreateToolControl
	{
		/// <summary>
		/// Called by framework when a new active EditingTemplate is chosen to determine whether the
		/// tool will be active or not.  If true then the control will be called via the MappingTool.OnActiveTemplateChanged.
		/// </summary>
		/// <param name="options">ToolOptions for the tool as defined in the Config.esriAddinX - perFeatureClass, perGeometry, perGeometryType.  
		///  This call is made before the tool is activated and must include updating of option parameters.</param>
		/// <returns>true if active else false</returns>
		bool InitializeForActiveTemplate(ToolOptions options);

        /// <summary>
        /// Called to determine if the ActiveTemplateSelector pane should be opened upon tool activation.
        /// </summary>
        /// <param name="toolID">Active tool ID</param>
        /// <returns>true if should be opened else false</returns>
        bool AutoOpenActiveTemplatePane(string toolID);

        /// <summary>
        /// Icon to show in the ellipse for the tool if visible.
        /// </summary>
        ImageSource ActiveTemplateSelectorIcon { get; }

        /// <summary>
        /// Called to show ToolOptions for the tool.  This method is called after the ShowAfterExecute of 
        /// the MappingTool, if true, and a 'ToolOptions' mode choice which is set by the user.  Options
        /// can be perFeatureclass, perGeometryType, and perGeometry, independently or collectively.   
        /// </summary>
        /// <param name="options">ToolOptions for the tool as defined in the Config.esriAddinX - perFeatureClass, perGeometry, perGeometryType</param>
        /// <returns>true if options were changed else false</returns>
        bool InitializeForTemplateProperties(ToolOptions options);

        /// <summary>
        /// Determines if the tool has valid options or pre-conditions to be used.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Determines if the tool has inactive pre-conditions to be modified.
        /// </summary>
        bool IsDirty { get; }


	}

	#endregion

	#region EditingTemplate Create Tool ControlMultiple Interface

	/// <summary>
	/// Interface for EditingTemplate Create Tool Controls that support multiple templates.  In this case the
	/// control can be called via 2 means.  The InitializeForActiveTemplate is called by the framework for 
	/// each ActiveTemplate information that is passed to the framework individually via the OnActiveTemplateChanged.
	/// The framework then calls InitializeForMultipleTemplateProperties is called once with all the templates 
	/// ellipsed.  This method is sent ToolOptions[] that contain an OptionsXML for each active template.
	/// </summary>
	/// <remarks>
	/// OptionsXML contain:
	/// <list type="number">
	///		<item>The toolId</item>
	///     <item>The IDs of the templates it applies to</item>
	///     <item>The IDs ellipsed templates</item>
	///     <item>The IDs of the all of the templates for the features (not the category)</item>
	///     <item>The FeatureLayer that will be editted</item>
	///     <item>The current active map</item>
	///     <item>The current active map view</item>
	///     <item>The current layer and row selections</item>
	///     <item>Whether the current selections are from the edit or target layers</item>
	///     <item>Which template if any that was just ellipsed</item>
	///     <item>Whether the current event is from an edit operation ended or undo/redo</item>
	///     <item>Whether to show ellipse for this tool</item>
	///     <item>FeatureClass that will be editted</item>
	///     <item>The FeatureClass target for creation</item>
	///     <item>The name, Id, and combobox contents for the subtype ('type') if defined and if editting datasource is a FC</item>
	/// </list>
	/// </remarks>
	public interface IEditingCreateToolMultiple : IEditingCreateToolControl
	{
		/// <summary>
		/// Called to interrogate the tool if it can work with all templates that have been ellipsed via the selector.
		/// Note in this case that the InitializeForActiveTemplate is still called by the framework for each individual
		/// template so that enable state can be determined.
		/// </summary>
		/// <param name="optionsCollection">ToolOptions for the tool as defined in the Config.esriAddinX - perFeatureClass, perGeometry, perGeometryType.  
		/// This call is made before the tool is activated and must include updating of option parameters. In this case
		/// there is one options collection for each ellipsed template.
		/// </param>
		/// <returns>true if active else false</returns>
		bool InitializeForMultipleTemplateProperties(IEnumerable<ToolOptions> optionsCollection);
	}

	#endregion
	#endregion
}
