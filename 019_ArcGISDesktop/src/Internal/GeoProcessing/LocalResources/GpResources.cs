/*
 * Supplies localized interface strings for the geoprocessing screens, read from an embedded
 * resource table in the current UI culture. Every public property calls GetResourceString with a
 * fixed key. That method gets the shared ResourceManager, which is built once on first use and
 * then reused, and looks the key up in the calling thread's CurrentUICulture. It then replaces any
 * token pairs it was given. Last, if the running application's name differs from the literal
 * "ArcGIS Pro", it swaps that literal in the text for the application's name. Nothing is cached
 * per string, so each property read repeats the lookup and the rewrite.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using System.Globalization;
using System.Threading;

namespace ArcGIS.Desktop.Internal.GeoProcessing.LocalResources
{
    /// <summary>
    /// Static holder for the strings: no instance state exists, and the resourceMan field is the
    /// only state the class keeps, shared by every getter.
    /// </summary>
    class GpResources
    {
        // cached resources
        static System.Resources.ResourceManager resourceMan;

        // string property accessors
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            // Builds the manager lazily, so the resource table is only opened when the first
            // string is asked for. After that the same instance serves every lookup.
            get
            {
                // On the first read the field is still null, so a manager is built; later reads
                // skip this branch and reuse the stored one.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded resource's manifest name inside the
                    // assembly that holds GpResources. ResourceManager then finds culture-specific
                    // satellite resources and falls back to the neutral table when a culture has
                    // no entry for a key.
                    resourceMan = new System.Resources.ResourceManager("ArcGIS.Desktop.GeoProcessing.LocalResources.GpResources", typeof(GpResources).Assembly);
                }

                // Returns the instance stored in the static field, so the culture-specific
                // resource sets it has already loaded are reused on later lookups.
                return resourceMan;
            }
        }

        /// <summary>
        /// Resolves a key to display text in three steps: culture lookup, then token replacement,
        /// then the application-name rewrite. Tokens come as flat pairs of old text and new text,
        /// so the array length must be even. For example, tokens {"{0}", "Clip"} turn "Run {0}"
        /// into "Run Clip". Every getter shown calls this with only a key, so tokens is an empty
        /// array and that step does nothing. The EditorBrowsable attribute only affects what
        /// editors list; it does not change behaviour.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Reads the culture on every call rather than storing it, so if the thread's UI
            // culture changes at run time, later property reads return text in the new language
            // without any reset.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // If no culture, including the neutral fallback, has this key,
            // ResourceManager.GetString returns null rather than throwing. Lookup is
            // case-sensitive, so a key typed in the wrong case also gives null.
            string errorString = GpResources.ResourceManager.GetString(key, culture);
            // Steps by two so that tokens[i] is the text to find and tokens[i + 1] is its
            // replacement. An odd-length array would index past the end on its last pair. A pair
            // is applied to the output of the pairs before it, so a later pair can match text that
            // an earlier pair inserted. String.Replace rejects an empty search string, so each
            // search token must be non-empty.
            for (int i = 0; i < tokens.Length; i += 2)
                errorString = errorString.Replace(tokens[i], tokens[i + 1]);

            //If our Application name is set then use that
            if (FrameworkApplication.AppName != @"ArcGIS Pro")
            {
                // Any exception from the rewrite is swallowed, so the method still returns the
                // text as it stood after token replacement. For example, if AppName is null the
                // comparison above is true and Regex.Replace throws on the null replacement; the
                // catch keeps the unrewritten string. If the lookup returned null, the throw on
                // the null input is caught too, and null is returned.
                try
                {
                    // The \b anchors match only the whole phrase. "Open in ArcGIS Pro" with
                    // AppName "MyApp" becomes "Open in MyApp". "ArcGIS Professional" stays
                    // unchanged because no word boundary follows "Pro" before the "f". "ArcGIS
                    // Pro's" is rewritten because the apostrophe is a boundary. Matching is
                    // case-sensitive, so "arcgis pro" is left alone. The application name is used
                    // as a regex replacement pattern, so any "$" sequence in it is read as a
                    // substitution rather than as literal text.
                    errorString = Regex.Replace(errorString, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
                }
                catch
                {
                }
            }

            // The result is built anew on every call; nothing is stored, so changing the culture
            // or the application name takes effect on the next read.
            return errorString;
        }

        /// <summary>
        /// The getters from here on pass a key spelled like their own name and give no tokens.
        /// Renaming a property therefore does not affect the lookup, but changing the string
        /// literal does. A literal with no entry in the resources compiles fine and yields null at
        /// run time, so key typos show up only as missing text.
        /// </summary>
        public static string button_Back
        {
            get
            {
                return GetResourceString("button_Back");
            }
        }
        /// <summary>
        /// Each read goes through the culture lookup and the application-name pass, so a caller
        /// that shows this text in several places may read it once and keep the result for as long
        /// as the culture cannot change.
        /// </summary>
        public static string env_Category
        {
            get
            {
                return GetResourceString("env_Category");
            }
        }
        public static string env_header_Param
        {
            get
            {
                return GetResourceString("env_header_Param");
            }
        }
        public static string env_header_Value
        {
            get
            {
                return GetResourceString("env_header_Value");
            }
        }
        public static string LogOperationsLabel
        {
            get
            {
                return GetResourceString("LogOperationsLabel");
            }
        }
        public static string OverwriteOutputLabel
        {
            get
            {
                return GetResourceString("OverwriteOutputLabel");
            }
        }
        public static string DisplayDisabledParamsLabel
        {
            get
            {
                return GetResourceString("DisplayDisabledParamsLabel");
            }
        }
        public static string AutoOpenDetails
        {
            get
            {
                return GetResourceString("AutoOpenDetails");
            }
        }
        public static string toolDialogButton_Run
        {
            get
            {
                return GetResourceString("toolDialogButton_Run");
            }
        }
        /// <summary>
        /// A name ending in _TT follows the same path as its base string but reads a separate key,
        /// so the tooltip and the button caption can be translated independently.
        /// </summary>
        public static string toolDialogButton_Run_TT
        {
            get
            {
                return GetResourceString("toolDialogButton_Run_TT");
            }
        }
        public static string toolDialog_EnvironmentsTab
        {
            get
            {
                return GetResourceString("toolDialog_EnvironmentsTab");
            }
        }
        public static string toolDialog_ParametersTab
        {
            get
            {
                return GetResourceString("toolDialog_ParametersTab");
            }
        }
        public static string searchPageButton
        {
            get
            {
                return GetResourceString("searchPageButton");
            }
        }

        public static string MaxThreadsLabel
        {
            get
            {
                return GetResourceString("MaxThreadsLabel");
            }
        }

        public static string ScriptEditorLabel
        {
            get
            {
                return GetResourceString("ScriptEditorLabel");
            }
        }
        public static string scriptEditorDialogTitle
        {
            get
            {
                return GetResourceString("scriptEditorDialogTitle");
            }
        }

        public static string searchDialogOpenTool
        {
            get
            {
                return GetResourceString("searchDialogOpenTool");
            }
        }

        public static string searchDialogRemove
        {
            get
            {
                return GetResourceString("searchDialogRemove");
            }
        }

        public static string systemtoolsDialogPin
        {
            get
            {
                return GetResourceString("systemtoolsDialogPin");
            }
        }

        public static string MaxStatsLabel
        {
            get
            {
                return GetResourceString("MaxStatsLabel");
            }
        }
        /// <summary>
        /// No tokens are passed, so any placeholder text in this resource comes back unfilled and
        /// the caller must substitute values. The application-name rewrite has already run by then,
        /// so any value the caller inserts afterward is not rewritten.
        /// </summary>
        public static string param_help_template
        {
            get
            {
                return GetResourceString("param_help_template");
            }
        }
        public static string ScriptToolGeneralEmbedLabel
        {
            get
            {
                return GetResourceString("ScriptToolGeneralEmbedLabel");
            }
        }
        public static string ScriptToolGeneralFileLabel
        {
            get
            {
                return GetResourceString("ScriptToolGeneralFileLabel");
            }
        }
        public static string ScriptToolGeneralInProcLabel
        {
            get
            {
                return GetResourceString("ScriptToolGeneralInProcLabel");
            }
        }
        public static string ToolGeneralLabelLabel
        {
            get
            {
                return GetResourceString("ToolGeneralLabelLabel");
            }
        }
        public static string ToolGeneralNameLabel
        {
            get
            {
                return GetResourceString("ToolGeneralNameLabel");
            }
        }
        public static string ToolGeneralPasswordLabel
        {
            get
            {
                return GetResourceString("ToolGeneralPasswordLabel");
            }
        }

        public static string ToolGeneralRelativePathLabel
        {
            get
            {
                return GetResourceString("ToolGeneralRelativePathLabel");
            }
        }

        public static string ScriptToolParametersLabel
        {
            get
            {
                return GetResourceString("ScriptToolParametersLabel");
            }
        }
        public static string ScriptToolDataTypeParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolDataTypeParamHeader");
            }
        }
        public static string ScriptToolDependencyParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolDependencyParamHeader");
            }
        }
        public static string ScriptToolDefaultValueParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolDefaultValueParamHeader");
            }
        }
        public static string ScriptToolDirectionParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolDirectionParamHeader");
            }
        }
        public static string ScriptToolFilterParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolFilterParamHeader");
            }
        }
        public static string ToolMultiValueParamHeader
        {
            get
            {
                return GetResourceString("ToolMultiValueParamHeader");
            }
        }
        public static string ScriptToolSchemaParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolSchemaParamHeader");
            }
        }
        public static string ScriptToolSymbologyParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolSymbologyParamHeader");
            }
        }
        public static string ScriptToolTypeParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolTypeParamHeader");
            }
        }
        public static string ScriptToolEnvironmentParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolEnvironmentParamHeader");
            }
        }
        public static string EmptyTabTitle
        {
            get
            {
                return GetResourceString("EmptyTabTitle");
            }
        }
        public static string FavoritesSeparator
        {
            get
            {
                return GetResourceString("FavoritesSeparator");
            }
        }
        public static string RecentSeparator
        {
            get
            {
                return GetResourceString("RecentSeparator");
            }
        }

        /// <summary>
        /// Like the other getters, this one returns the raw culture string. If the resource holds
        /// format placeholders, a caller that passes it to string.Format must supply as many
        /// arguments as the placeholders expect, or formatting throws.
        /// </summary>
        public static string SearchSeparatorFormat
        {
            get
            {
                return GetResourceString("SearchSeparatorFormat");
            }
        }
        public static string ToolGeneralToolsetLabel
        {
            get
            {
                return GetResourceString("ToolGeneralToolsetLabel");
            }
        }
        public static string Project_Tools
        {
            get
            {
                return GetResourceString("Project_Tools");
            }
        }
        public static string System_Tools
        {
            get
            {
                return GetResourceString("System_Tools");
            }
        }
        public static string TableRemoveAllJoins
        {
            get
            {
                return GetResourceString("TableRemoveAllJoins");
            }
        }
        public static string TableRemoveAllJoinsVerify
        {
            get
            {
                return GetResourceString("TableRemoveAllJoinsVerify");
            }
        }
        public static string TableDeleteField
        {
            get
            {
                return GetResourceString("TableDeleteField");
            }
        }
        public static string TableDeleteFieldVerify
        {
            get
            {
                return GetResourceString("TableDeleteFieldVerify");
            }
        }
        public static string LayerNewSelectionLayerMsg
        {
            get
            {
                return GetResourceString("LayerNewSelectionLayerMsg");
            }
        }
        public static string LayerDeleteFieldMsg
        {
            get
            {
                return GetResourceString("LayerDeleteFieldMsg");
            }
        }
        public static string LayerRemoveJoinMsg
        {
            get
            {
                return GetResourceString("LayerRemoveJoinMsg");
            }
        }
        public static string Cancel
        {
            get
            {
                return GetResourceString("Cancel");
            }
        }
        public static string toolHistory_CopyAll
        {
            get
            {
                return GetResourceString("toolHistory_CopyAll");
            }
        }
        public static string toolHistory_Environments
        {
            get
            {
                return GetResourceString("toolHistory_Environments");
            }
        }
        public static string toolHistory_Messages
        {
            get
            {
                return GetResourceString("toolHistory_Messages");
            }
        }
        /// <summary>
        /// Text whose placeholders are filled by the caller is rewritten for the application name
        /// only in its fixed part. A field or layer name inserted later keeps any "ArcGIS Pro"
        /// literal it contains.
        /// </summary>
        public static string TableDeleteSubtypeFieldErrorFmt
        {
            get
            {
                return GetResourceString("TableDeleteSubtypeFieldErrorFmt");
            }
        }
        public static string ScriptToolCategoryParamHeader
        {
            get
            {
                return GetResourceString("ScriptToolCategoryParamHeader");
            }
        }
        public static string LayerRemoveRelateMsg
        {
            get
            {
                return GetResourceString("LayerRemoveRelateMsg");
            }
        }
        public static string TableRemoveAllRelates
        {
            get
            {
                return GetResourceString("TableRemoveAllRelates");
            }
        }
        public static string TableRemoveAllRelatesVerify
        {
            get
            {
                return GetResourceString("TableRemoveAllRelatesVerify");
            }
        }
        public static string ToolboxPropertiesViewAlias
        {
            get
            {
                return GetResourceString("ToolboxPropertiesViewAlias");
            }
        }
        public static string ToolboxPropertiesViewDescription
        {
            get
            {
                return GetResourceString("ToolboxPropertiesViewDescription");
            }
        }
        public static string ToolboxPropertiesViewLabel
        {
            get
            {
                return GetResourceString("ToolboxPropertiesViewLabel");
            }
        }
        public static string ToolboxPropertiesViewName
        {
            get
            {
                return GetResourceString("ToolboxPropertiesViewName");
            }
        }
        public static string AnalysisForProLabel
        {
            get
            {
                return GetResourceString("AnalysisForProLabel");
            }
        }

        public static string ToolboxGeneralAliasError
        {
            get
            {
                return GetResourceString("ToolboxGeneralAliasError");
            }
        }

        public static string ToolboxGeneralAliasErrorCaption
        {
            get
            {
                return GetResourceString("ToolboxGeneralAliasErrorCaption");
            }
        }
        public static string generalNameError
        {
            get
            {
                return GetResourceString("generalNameError");
            }
        }

        public static string generalNameErrorCaption
        {
            get
            {
                return GetResourceString("generalNameErrorCaption");
            }
        }

        public static string converter_click_help
        {
            get
            {
                return GetResourceString("converter_click_help");
            }
        }

        public static string converter_click_openfile
        {
            get
            {
                return GetResourceString("converter_click_openfile");
            }
        }

        public static string SearchSeparator_result
        {
            get
            {
                return GetResourceString("SearchSeparator_result");
            }
        }

        public static string progress_status_completed
        {
            get
            {
                return GetResourceString("progress_status_completed");
            }
        }

        public static string progress_status_failed
        {
            get
            {
                return GetResourceString("progress_status_failed");
            }
        }

        public static string progress_stop_tooltip
        {
            get
            {
                return GetResourceString("progress_stop_tooltip");
            }
        }

        public static string progress_expand_tooltip
        {
            get
            {
                return GetResourceString("progress_expand_tooltip");
            }
        }

        public static string progress_message_running
        {
            get
            {
                return GetResourceString("progress_message_running");
            }
        }

        public static string PyWindow_Clear
        {
            get
            {
                return GetResourceString("PyWindow_Clear");
            }
        }
        public static string PyWindow_ClearTranscript
        {
            get
            {
                return GetResourceString("PyWindow_ClearTranscript");
            }
        }
        public static string PyWindow_EnterCodeHere
        {
            get
            {
                return GetResourceString("PyWindow_EnterCodeHere");
            }
        }
        public static string PyWindow_LoadCode
        {
            get
            {
                return GetResourceString("PyWindow_LoadCode");
            }
        }
        public static string PyWindow_SaveTranscript
        {
            get
            {
                return GetResourceString("PyWindow_SaveTranscript");
            }
        }


        public static string progress_status_canceling
        {
            get
            {
                return GetResourceString("progress_status_canceling");
            }
        }
        public static string button_close_TT
        {
            get
            {
                return GetResourceString("button_close_TT");
            }
        }
        public static string toolHistory_popout_TT
        {
            get
            {
                return GetResourceString("toolHistory_popout_TT");
            }
        }
        public static string ModelConnectErrorDependent
        {
            get
            {
                return GetResourceString("ModelConnectErrorDependent");
            }
        }
        public static string ModelConnectErrorElementTypes
        {
            get
            {
                return GetResourceString("ModelConnectErrorElementTypes");
            }
        }
        public static string ModelConnectErrorNoMatches
        {
            get
            {
                return GetResourceString("ModelConnectErrorNoMatches");
            }
        }
        public static string ModelConnectErrorNoParameters
        {
            get
            {
                return GetResourceString("ModelConnectErrorNoParameters");
            }
        }
        public static string ModelConnectFailed
        {
            get
            {
                return GetResourceString("ModelConnectFailed");
            }
        }
        public static string ToolboxChangeAliasError
        {
            get
            {
                return GetResourceString("ToolboxChangeAliasError");
            }
        }

        public static string ToolboxChangeDescriptionError
        {
            get
            {
                return GetResourceString("ToolboxChangeDescriptionError");
            }
        }

        public static string ToolboxChangeLabelError
        {
            get
            {
                return GetResourceString("ToolboxChangeLabelError");
            }
        }

        public static string ToolboxChangeNameError
        {
            get
            {
                return GetResourceString("ToolboxChangeNameError");
            }
        }
        public static string AddToolCommand
        {
            get
            {
                return GetResourceString("AddToolCommand");
            }
        }
        public static string MBOptionsToolTip_Elements
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Elements");
            }
        }
        public static string MBOptionsToolTip_Levels
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Levels");
            }
        }
        public static string MBOptionsToolTip_Sub_Graphs
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Sub_Graphs");
            }
        }
        public static string MBOptionsToolTip_Sub_Graphs_Layout
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Sub_Graphs_Layout");
            }
        }
        public static string MBOptionsToolTip_Sub_Graphs_in_Group
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Sub_Graphs_in_Group");
            }
        }
        public static string MBOptionsToolTip_Enforce_Link_Flow
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Enforce_Link_Flow");
            }
        }
        public static string MBOptionsToolTip_Straighten_Long_Links
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Straighten_Long_Links");
            }
        }
        public static string MBOptionsToolTip_Orthogonal_Links
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Orthogonal_Links");
            }
        }
        public static string MBOptionsToolTip_Right_to_Left_for_Language
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Right_to_Left_for_Language");
            }
        }
        public static string MBOptionsToolTip_Use_Grid_Router
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Use_Grid_Router");
            }
        }
        public static string MBOptionsToolTip_Grid_Size
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Grid_Size");
            }
        }
        public static string MBOptionsToolTip_Length_Cost
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Length_Cost");
            }
        }
        public static string MBOptionsToolTip_Turn_Cost
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Turn_Cost");
            }
        }
        public static string MBOptionsToolTip_Crossing_Cost
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Crossing_Cost");
            }
        }
        public static string MBOptionsToolTip_Node_Vicinity_Cost
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Node_Vicinity_Cost");
            }
        }
        public static string MBOptionsToolTip_Node_Vicinity_Size
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Node_Vicinity_Size");
            }
        }
        public static string MBOptionsToolTip_Reset
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Reset");
            }
        }
        public static string MBOptionsToolTip_AutoSync
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_AutoSync");
            }
        }
        public static string MBOptionsToolTip_Spacing
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Spacing");
            }
        }
        public static string MBOptionsToolTip_Layout_and_Link_Shape
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Layout_and_Link_Shape");
            }
        }
        public static string MBOptionsToolTip_Connectors
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Connectors");
            }
        }
        public static string MBOptionsToolTip_Language
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Language");
            }
        }

        public static string MBOptionsToolTip_Link_Shape
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Link_Shape");
            }
        }
        public static string RemoveCommand
        {
            get
            {
                return GetResourceString("RemoveCommand");
            }
        }
        public static string common_Browse
        {
            get
            {
                return GetResourceString("common_Browse");
            }
        }
        /// <summary>
        /// The number in the name is part of the key string; this getter and its siblings each read
        /// a separate entry, and nothing here maps the number to any value.
        /// </summary>
        public static string toolboxSaveAs103
        {
            get
            {
                return GetResourceString("toolboxSaveAs103");
            }
        }
        public static string toolboxSaveAs100
        {
            get
            {
                return GetResourceString("toolboxSaveAs100");
            }
        }
        public static string toolboxSaveAs102
        {
            get
            {
                return GetResourceString("toolboxSaveAs102");
            }
        }
        public static string toolboxSaveAs93
        {
            get
            {
                return GetResourceString("toolboxSaveAs93");
            }
        }
        public static string toolboxSaveAs104
        {
            get
            {
                return GetResourceString("toolboxSaveAs104");
            }
        }

        public static string toolboxSaveAsError
        {
            get
            {
                return GetResourceString("toolboxSaveAsError");
            }
        }

        public static string ToolboxAlreadyExists
        {
            get
            {
                return GetResourceString("ToolboxAlreadyExists");
            }
        }

        public static string ToolboxGeneralErrorCaption
        {
            get
            {
                return GetResourceString("ToolboxGeneralErrorCaption");
            }
        }
        public static string param_tooltip_Disabled
        {
            get
            {
                return GetResourceString("param_tooltip_Disabled");
            }
        }
        public static string param_tooltip_ERROR
        {
            get
            {
                return GetResourceString("param_tooltip_ERROR");
            }
        }
        public static string param_tooltip_Optional
        {
            get
            {
                return GetResourceString("param_tooltip_Optional");
            }
        }
        public static string param_tooltip_Required
        {
            get
            {
                return GetResourceString("param_tooltip_Required");
            }
        }
        public static string param_tooltip_WARNING
        {
            get
            {
                return GetResourceString("param_tooltip_WARNING");
            }
        }

        public static string progress_status_running
        {
            get
            {
                return GetResourceString("progress_status_running");
            }
        }

        public static string toolReadError
        {
            get
            {
                return GetResourceString("toolReadError");
            }
        }

        public static string ToolGeneralNameError
        {
            get
            {
                return GetResourceString("ToolGeneralNameError");
            }
        }
        public static string ToolGeneralNameExistsError
        {
            get
            {
                return GetResourceString("ToolGeneralNameExistsError");
            }
        }
        public static string ToolGeneralLabelExistsError
        {
            get
            {
                return GetResourceString("ToolGeneralLabelExistsError");
            }
        }
        public static string scriptToolReadingDatatypesError
        {
            get
            {
                return GetResourceString("scriptToolReadingDatatypesError");
            }
        }
        public static string scriptToolReadingEnvError
        {
            get
            {
                return GetResourceString("scriptToolReadingEnvError");
            }
        }
        public static string ModelCreateElementFailed
        {
            get
            {
                return GetResourceString("ModelCreateElementFailed");
            }
        }
        public static string ModelSameModel
        {
            get
            {
                return GetResourceString("ModelSameModel");
            }
        }
        public static string ScriptToolValidationEditWithIDE
        {
            get
            {
                return GetResourceString("ScriptToolValidationEditWithIDE");
            }
        }
        public static string ScriptToolValidationEditWithIDE_TT
        {
            get
            {
                return GetResourceString("ScriptToolValidationEditWithIDE_TT");
            }
        }

        public static string ScriptToolIllustration
        {
            get
            {
                return GetResourceString("ScriptToolIllustration");
            }
        }
        public static string ModelToolParametersLabel
        {
            get
            {
                return GetResourceString("ModelToolParametersLabel");
            }
        }

        public static string modelTool_PropSheet_Title
        {
            get
            {
                return GetResourceString("modelTool_PropSheet_Title");
            }
        }

        public static string Tool_PropSheet_Title
        {
            get
            {
                return GetResourceString("Tool_PropSheet_Title");
            }
        }

        public static string SelectLayerFileTitle
        {
            get
            {
                return GetResourceString("SelectLayerFileTitle");
            }
        }

        public static string SelectFileTitle
        {
            get
            {
                return GetResourceString("SelectFileTitle");
            }
        }
        public static string GalleryCustomize_Add_Group
        {
            get
            {
                return GetResourceString("GalleryCustomize_Add_Group");
            }
        }
        public static string GalleryCustomize_Delete
        {
            get
            {
                return GetResourceString("GalleryCustomize_Delete");
            }
        }
        public static string GalleryCustomize_Move_Down
        {
            get
            {
                return GetResourceString("GalleryCustomize_Move_Down");
            }
        }
        public static string GalleryCustomize_Move_To
        {
            get
            {
                return GetResourceString("GalleryCustomize_Move_To");
            }
        }
        public static string GalleryCustomize_Move_Up
        {
            get
            {
                return GetResourceString("GalleryCustomize_Move_Up");
            }
        }
        public static string GalleryCustomize_Rename
        {
            get
            {
                return GetResourceString("GalleryCustomize_Rename");
            }
        }
        public static string ModelRenameElementFailed
        {
            get
            {
                return GetResourceString("ModelRenameElementFailed");
            }
        }
        public static string SelectSchemaTitle
        {
            get
            {
                return GetResourceString("SelectSchemaTitle");
            }
        }
        public static string DatatypeDialogTitle
        {
            get
            {
                return GetResourceString("DatatypeDialogTitle");
            }
        }
        public static string ExportScriptDialogTitle
        {
            get
            {
                return GetResourceString("ExportScriptDialogTitle");
            }
        }
        public static string SetPasswordDialogTitle
        {
            get
            {
                return GetResourceString("SetPasswordDialogTitle");
            }
        }
        public static string RemovePasswordDialogTitle
        {
            get
            {
                return GetResourceString("RemovePasswordDialogTitle");
            }
        }
        public static string PropertyEditorConfirmPassword
        {
            get
            {
                return GetResourceString("PropertyEditorConfirmPassword");
            }
        }
        public static string PropertyEditorConfirmPasswordRemoval
        {
            get
            {
                return GetResourceString("PropertyEditorConfirmPasswordRemoval");
            }
        }
        public static string PropertyEditorCurrentPassword
        {
            get
            {
                return GetResourceString("PropertyEditorCurrentPassword");
            }
        }
        public static string PropertyEditorExportLocation
        {
            get
            {
                return GetResourceString("PropertyEditorExportLocation");
            }
        }
        public static string PropertyEditorExportPassword
        {
            get
            {
                return GetResourceString("PropertyEditorExportPassword");
            }
        }
        public static string PropertyEditorInvalidPassword
        {
            get
            {
                return GetResourceString("PropertyEditorInvalidPassword");
            }
        }
        public static string PropertyEditorSetPassword
        {
            get
            {
                return GetResourceString("PropertyEditorSetPassword");
            }
        }
        public static string AskForPasswordDialogTitle
        {
            get
            {
                return GetResourceString("AskForPasswordDialogTitle");
            }
        }
        public static string VariableDataType
        {
            get
            {
                return GetResourceString("VariableDataType");
            }
        }
        public static string ToolTypeLabelModel
        {
            get
            {
                return GetResourceString("ToolTypeLabelModel");
            }
        }
        public static string ToolTypeLabelScript
        {
            get
            {
                return GetResourceString("ToolTypeLabelScript");
            }
        }

        public static string ToolTypeLabelFunctionTool
        {
            get
            {
                return GetResourceString("ToolTypeLabelFunctionTool");
            }
        }
        public static string ToolboxTypeLabel
        {
            get
            {
                return GetResourceString("ToolboxTypeLabel");
            }
        }
        public static string SaveModel
        {
            get
            {
                return GetResourceString("SaveModel");
            }
        }
        public static string ToolParametersView_Direction_IN
        {
            get
            {
                return GetResourceString("ToolParametersView_Direction_IN");
            }
        }
        public static string ToolParametersView_Direction_OUT
        {
            get
            {
                return GetResourceString("ToolParametersView_Direction_OUT");
            }
        }
        /// <summary>
        /// The trailing digit belongs to the key and is not an index computed at run time. Code
        /// that picks one of these strings from a number must choose the property itself, because
        /// the class has no lookup by number.
        /// </summary>
        public static string ToolParametersView_ParamType_0
        {
            get
            {
                return GetResourceString("ToolParametersView_ParamType_0");
            }
        }
        public static string ToolParametersView_ParamType_1
        {
            get
            {
                return GetResourceString("ToolParametersView_ParamType_1");
            }
        }
        public static string ToolParametersView_ParamType_2
        {
            get
            {
                return GetResourceString("ToolParametersView_ParamType_2");
            }
        }
        public static string GPPane_FindTools
        {
            get
            {
                return GetResourceString("GPPane_FindTools");
            }
        }
        public static string GPPane_ShowProgress
        {
            get
            {
                return GetResourceString("GPPane_ShowProgress");
            }
        }

        public static string toolDialog_MissingMSG
        {
            get
            {
                return GetResourceString("toolDialog_MissingMSG");
            }
        }

        public static string toolDialog_MissingMSG2
        {
            get
            {
                return GetResourceString("toolDialog_MissingMSG2");
            }
        }

        public static string toolDialog_NoEnv
        {
            get
            {
                return GetResourceString("toolDialog_NoEnv");
            }
        }

        public static string toolDialog_NoParam
        {
            get
            {
                return GetResourceString("toolDialog_NoParam");
            }
        }
        public static string CannotOverwriteToolbox
        {
            get
            {
                return GetResourceString("CannotOverwriteToolbox");
            }
        }
        public static string ConfirmCreateNewToolboxPrompt
        {
            get
            {
                return GetResourceString("ConfirmCreateNewToolboxPrompt");
            }
        }
        public static string ReplaceToolboxPrompt
        {
            get
            {
                return GetResourceString("ReplaceToolboxPrompt");
            }
        }
        public static string LearnMoreAboutScriptTools
        {
            get
            {
                return GetResourceString("LearnMoreAboutScriptTools");
            }
        }

        public static string AddToolboxTitle
        {
            get
            {
                return GetResourceString("AddToolboxTitle");
            }
        }
        public static string LearnMoreAboutGPOptions
        {
            get
            {
                return GetResourceString("LearnMoreAboutGPOptions");
            }
        }
        public static string LearnMoreAboutMBOptions
        {
            get
            {
                return GetResourceString("LearnMoreAboutMBOptions");
            }
        }
        public static string CannotDownloadRasters
        {
            get
            {
                return GetResourceString("CannotDownloadRasters");
            }
        }
        public static string CannotDownloadRastersTitle
        {
            get
            {
                return GetResourceString("CannotDownloadRastersTitle");
            }
        }

        public static string PyWindow_BlockMessage
        {
            get
            {
                return GetResourceString("PyWindow_BlockMessage");
            }
        }

        public static string ModelSaveAs
        {
            get
            {
                return GetResourceString("ModelSaveAs");
            }
        }

        public static string ModelExportImage
        {
            get
            {
                return GetResourceString("ModelExportImage");
            }
        }
        public static string ModelExportImageFilter
        {
            get
            {
                return GetResourceString("ModelExportImageFilter");
            }
        }
        public static string ModelExportScript
        {
            get
            {
                return GetResourceString("ModelExportScript");
            }
        }
        public static string ModelExportScriptFilter
        {
            get
            {
                return GetResourceString("ModelExportScriptFilter");
            }
        }
        public static string GalleryCustomize_Title
        {
            get
            {
                return GetResourceString("GalleryCustomize_Title");
            }
        }
        public static string Gallery_PrimaryGroup
        {
            get
            {
                return GetResourceString("Gallery_PrimaryGroup");
            }
        }

        public static string TableDeleteRequiredFieldErrorFmt
        {
            get
            {
                return GetResourceString("TableDeleteRequiredFieldErrorFmt");
            }
        }
        public static string ModelHasIterator
        {
            get
            {
                return GetResourceString("ModelHasIterator");
            }
        }
        public static string HasSkippedElements
        {
            get
            {
                return GetResourceString("HasSkippedElements");
            }
        }
        public static string ModelExportReport
        {
            get
            {
                return GetResourceString("ModelExportReport");
            }
        }
        public static string ModelExportReportFilter
        {
            get
            {
                return GetResourceString("ModelExportReportFilter");
            }
        }
        public static string ModelLabel
        {
            get
            {
                return GetResourceString("ModelLabel");
            }
        }
        public static string ExportModelButtonCaption
        {
            get
            {
                return GetResourceString("ExportModelButtonCaption");
            }
        }
        public static string ModelPasteIteratorFailed
        {
            get
            {
                return GetResourceString("ModelPasteIteratorFailed");
            }
        }

        public static string tool_search_ignore
        {
            get
            {
                return GetResourceString("tool_search_ignore");
            }
        }

        public static string SelectScriptFile
        {
            get
            {
                return GetResourceString("SelectScriptFile");
            }
        }

        /// <summary>
        /// The unit and data-type labels that follow are separate entries read one at a time. The
        /// class has no list of them, so adding a new label means adding both a resource entry and
        /// a getter like this one.
        /// </summary>
        public static string DomainFilterLabelAcres
        {
            get
            {
                return GetResourceString("DomainFilterLabelAcres");
            }
        }
        public static string DomainFilterLabelAnnotation
        {
            get
            {
                return GetResourceString("DomainFilterLabelAnnotation");
            }
        }
        public static string DomainFilterLabelArealUnits
        {
            get
            {
                return GetResourceString("DomainFilterLabelArealUnits");
            }
        }
        public static string DomainFilterLabelBlob
        {
            get
            {
                return GetResourceString("DomainFilterLabelBlob");
            }
        }
        public static string DomainFilterLabelBoolean
        {
            get
            {
                return GetResourceString("DomainFilterLabelBoolean");
            }
        }
        public static string DomainFilterLabelCentimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelCentimeters");
            }
        }
        public static string DomainFilterLabelCenturies
        {
            get
            {
                return GetResourceString("DomainFilterLabelCenturies");
            }
        }
        public static string DomainFilterLabelDate
        {
            get
            {
                return GetResourceString("DomainFilterLabelDate");
            }
        }
        public static string DomainFilterLabelDays
        {
            get
            {
                return GetResourceString("DomainFilterLabelDays");
            }
        }
        public static string DomainFilterLabelDecades
        {
            get
            {
                return GetResourceString("DomainFilterLabelDecades");
            }
        }
        public static string DomainFilterLabelDecimalDegrees
        {
            get
            {
                return GetResourceString("DomainFilterLabelDecimalDegrees");
            }
        }
        public static string DomainFilterLabelDecimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelDecimeters");
            }
        }
        public static string DomainFilterLabelDegrees
        {
            get
            {
                return GetResourceString("DomainFilterLabelDegrees");
            }
        }
        public static string DomainFilterLabelDimension
        {
            get
            {
                return GetResourceString("DomainFilterLabelDimension");
            }
        }
        public static string DomainFilterLabelDouble
        {
            get
            {
                return GetResourceString("DomainFilterLabelDouble");
            }
        }
        public static string DomainFilterLabelFeatureClass
        {
            get
            {
                return GetResourceString("DomainFilterLabelFeatureClass");
            }
        }
        public static string DomainFilterLabelFeet
        {
            get
            {
                return GetResourceString("DomainFilterLabelFeet");
            }
        }
        public static string DomainFilterLabelField
        {
            get
            {
                return GetResourceString("DomainFilterLabelField");
            }
        }
        public static string DomainFilterLabelFile
        {
            get
            {
                return GetResourceString("DomainFilterLabelFile");
            }
        }
        public static string DomainFilterLabelFileSystem
        {
            get
            {
                return GetResourceString("DomainFilterLabelFileSystem");
            }
        }
        public static string DomainFilterLabelFloat
        {
            get
            {
                return GetResourceString("DomainFilterLabelFloat");
            }
        }
        public static string DomainFilterLabelGeometry
        {
            get
            {
                return GetResourceString("DomainFilterLabelGeometry");
            }
        }
        public static string DomainFilterLabelGlobalID
        {
            get
            {
                return GetResourceString("DomainFilterLabelGlobalID");
            }
        }
        public static string DomainFilterLabelGUID
        {
            get
            {
                return GetResourceString("DomainFilterLabelGUID");
            }
        }
        public static string DomainFilterLabelHectares
        {
            get
            {
                return GetResourceString("DomainFilterLabelHectares");
            }
        }
        public static string DomainFilterLabelHours
        {
            get
            {
                return GetResourceString("DomainFilterLabelHours");
            }
        }
        public static string DomainFilterLabelInches
        {
            get
            {
                return GetResourceString("DomainFilterLabelInches");
            }
        }
        public static string DomainFilterLabelKilometers
        {
            get
            {
                return GetResourceString("DomainFilterLabelKilometers");
            }
        }
        public static string DomainFilterLabelLinearUnits
        {
            get
            {
                return GetResourceString("DomainFilterLabelLinearUnits");
            }
        }
        public static string DomainFilterLabelLocalDatabase
        {
            get
            {
                return GetResourceString("DomainFilterLabelLocalDatabase");
            }
        }
        public static string DomainFilterLabelLong
        {
            get
            {
                return GetResourceString("DomainFilterLabelLong");
            }
        }
        public static string DomainFilterLabelMeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelMeters");
            }
        }
        public static string DomainFilterLabelMiles
        {
            get
            {
                return GetResourceString("DomainFilterLabelMiles");
            }
        }
        public static string DomainFilterLabelMillimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelMillimeters");
            }
        }
        public static string DomainFilterLabelMilliseconds
        {
            get
            {
                return GetResourceString("DomainFilterLabelMilliseconds");
            }
        }
        public static string DomainFilterLabelMinutes
        {
            get
            {
                return GetResourceString("DomainFilterLabelMinutes");
            }
        }
        public static string DomainFilterLabelMonths
        {
            get
            {
                return GetResourceString("DomainFilterLabelMonths");
            }
        }
        public static string DomainFilterLabelMultipoint
        {
            get
            {
                return GetResourceString("DomainFilterLabelMultipoint");
            }
        }
        public static string DomainFilterLabelNauticalMiles
        {
            get
            {
                return GetResourceString("DomainFilterLabelNauticalMiles");
            }
        }
        public static string DomainFilterLabelNone
        {
            get
            {
                return GetResourceString("DomainFilterLabelNone");
            }
        }
        public static string DomainFilterLabelOID
        {
            get
            {
                return GetResourceString("DomainFilterLabelOID");
            }
        }
        public static string DomainFilterLabelPoint
        {
            get
            {
                return GetResourceString("DomainFilterLabelPoint");
            }
        }
        public static string DomainFilterLabelPoints
        {
            get
            {
                return GetResourceString("DomainFilterLabelPoints");
            }
        }
        public static string DomainFilterLabelPolygon
        {
            get
            {
                return GetResourceString("DomainFilterLabelPolygon");
            }
        }
        public static string DomainFilterLabelPolyline
        {
            get
            {
                return GetResourceString("DomainFilterLabelPolyline");
            }
        }
        public static string DomainFilterLabelMultipatch
        {
            get
            {
                return GetResourceString("DomainFilterLabelMultipatch");
            }
        }
        public static string DomainFilterLabelRange
        {
            get
            {
                return GetResourceString("DomainFilterLabelRange");
            }
        }
        public static string DomainFilterLabelRaster
        {
            get
            {
                return GetResourceString("DomainFilterLabelRaster");
            }
        }
        public static string DomainFilterLabelRemoteDatabase
        {
            get
            {
                return GetResourceString("DomainFilterLabelRemoteDatabase");
            }
        }
        public static string DomainFilterLabelSeconds
        {
            get
            {
                return GetResourceString("DomainFilterLabelSeconds");
            }
        }
        public static string DomainFilterLabelShort
        {
            get
            {
                return GetResourceString("DomainFilterLabelShort");
            }
        }
        public static string DomainFilterLabelSquareCentimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareCentimeters");
            }
        }
        public static string DomainFilterLabelSquareFeet
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareFeet");
            }
        }
        public static string DomainFilterLabelSquareInches
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareInches");
            }
        }
        public static string DomainFilterLabelSquareKilometers
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareKilometers");
            }
        }
        public static string DomainFilterLabelSquareMeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareMeters");
            }
        }
        public static string DomainFilterLabelSquareMiles
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareMiles");
            }
        }
        public static string DomainFilterLabelSquareMillimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareMillimeters");
            }
        }
        public static string DomainFilterLabelSquareYards
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareYards");
            }
        }
        public static string DomainFilterLabelText
        {
            get
            {
                return GetResourceString("DomainFilterLabelText");
            }
        }
        public static string DomainFilterLabelTimeUnits
        {
            get
            {
                return GetResourceString("DomainFilterLabelTimeUnits");
            }
        }
        public static string DomainFilterLabelUnknown
        {
            get
            {
                return GetResourceString("DomainFilterLabelUnknown");
            }
        }
        public static string DomainFilterLabelValueList
        {
            get
            {
                return GetResourceString("DomainFilterLabelValueList");
            }
        }
        public static string DomainFilterLabelValueTable
        {
            get
            {
                return GetResourceString("DomainFilterLabelValueTable");
            }
        }
        public static string DomainFilterLabelWeeks
        {
            get
            {
                return GetResourceString("DomainFilterLabelWeeks");
            }
        }
        public static string DomainFilterLabelWorkspace
        {
            get
            {
                return GetResourceString("DomainFilterLabelWorkspace");
            }
        }
        public static string DomainFilterLabelXML
        {
            get
            {
                return GetResourceString("DomainFilterLabelXML");
            }
        }
        public static string DomainFilterLabelYards
        {
            get
            {
                return GetResourceString("DomainFilterLabelYards");
            }
        }
        public static string DomainFilterLabelYears
        {
            get
            {
                return GetResourceString("DomainFilterLabelYears");
            }
        }
        public static string DomainFilterLabelSquareDecimeters
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareDecimeters");
            }
        }
        public static string DomainFilterLabelAres
        {
            get
            {
                return GetResourceString("DomainFilterLabelAres");
            }
        }

        public static string CreateToolboxFailed
        {
            get
            {
                return GetResourceString("CreateToolboxFailed");
            }
        }
        public static string toolDialog_AddToQueueMessage
        {
            get
            {
                return GetResourceString("toolDialog_AddToQueueMessage");
            }
        }
        public static string progress_message_pending
        {
            get
            {
                return GetResourceString("progress_message_pending");
            }
        }
        public static string progress_message_processing_output
        {
            get
            {
                return GetResourceString("progress_message_processing_output");
            }
        }
        public static string progress_message_task_prepare
        {
            get
            {
                return GetResourceString("progress_message_task_prepare");
            }
        }

        public static string common_delete_confirmation
        {
            get
            {
                return GetResourceString("common_delete_confirmation");
            }
        }

        public static string common_delete_title
        {
            get
            {
                return GetResourceString("common_delete_title");
            }
        }

        /// <summary>
        /// Read with the UI culture only. Any date or time a caller joins to this text is formatted
        /// by the caller's own culture settings, not by this lookup.
        /// </summary>
        public static string common_today_at
        {
            get
            {
                return GetResourceString("common_today_at");
            }
        }
        public static string ToolGeneralMessage_ScriptEmpty
        {
            get
            {
                return GetResourceString("ToolGeneralMessage_ScriptEmpty");
            }
        }
        public static string ModelPrecondition
        {
            get
            {
                return GetResourceString("ModelPrecondition");
            }
        }

        public static string toolDialog_open_failed
        {
            get
            {
                return GetResourceString("toolDialog_open_failed");
            }
        }
        public static string DataTypeDialog_Column_Name
        {
            get
            {
                return GetResourceString("DataTypeDialog_Column_Name");
            }
        }

        public static string DataTypeDialog_MultiValue
        {
            get
            {
                return GetResourceString("DataTypeDialog_MultiValue");
            }
        }

        public static string DataTypeDialog_ValueTable
        {
            get
            {
                return GetResourceString("DataTypeDialog_ValueTable");
            }
        }
        public static string DataTypeDialog_SingleValue
        {
            get
            {
                return GetResourceString("DataTypeDialog_SingleValue");
            }
        }
        public static string DataTypeDialog_WhatIsSingleValue
        {
            get
            {
                return GetResourceString("DataTypeDialog_WhatIsSingleValue");
            }
        }
        public static string DataTypeDialog_WhatIsMultiValue
        {
            get
            {
                return GetResourceString("DataTypeDialog_WhatIsMultiValue");
            }
        }
        public static string DataTypeDialog_WhatIsValueTable
        {
            get
            {
                return GetResourceString("DataTypeDialog_WhatIsValueTable");
            }
        }
        public static string DataTypeDialog_ChooseValueSubHeader
        {
            get
            {
                return GetResourceString("DataTypeDialog_ChooseValueSubHeader");
            }
        }
        public static string DataTypeDialog_ChooseValueDataTypeSubHeader
        {
            get
            {
                return GetResourceString("DataTypeDialog_ChooseValueDataTypeSubHeader");
            }
        }
        public static string button_close
        {
            get
            {
                return GetResourceString("button_close");
            }
        }
        public static string ModelNewFailed
        {
            get
            {
                return GetResourceString("ModelNewFailed");
            }
        }
        public static string ModelOpenFailed
        {
            get
            {
                return GetResourceString("ModelOpenFailed");
            }
        }
        public static string model_variables_separator
        {
            get
            {
                return GetResourceString("model_variables_separator");
            }
        }

        public static string PyWindow_Copy
        {
            get
            {
                return GetResourceString("PyWindow_Copy");
            }
        }
        public static string PyWindow_Cut
        {
            get
            {
                return GetResourceString("PyWindow_Cut");
            }
        }
        public static string PyWindow_Paste
        {
            get
            {
                return GetResourceString("PyWindow_Paste");
            }
        }
        public static string PyWindow_SelectAll
        {
            get
            {
                return GetResourceString("PyWindow_SelectAll");
            }
        }
        public static string AddToProjectPrompt
        {
            get
            {
                return GetResourceString("AddToProjectPrompt");
            }
        }
        public static string CreateToolsetFailed
        {
            get
            {
                return GetResourceString("CreateToolsetFailed");
            }
        }
        public static string FixToolboxPathPrompt
        {
            get
            {
                return GetResourceString("FixToolboxPathPrompt");
            }
        }
        public static string GPOptionsTitle
        {
            get
            {
                return GetResourceString("GPOptionsTitle");
            }
        }
        public static string MBOptionsTitle
        {
            get
            {
                return GetResourceString("MBOptionsTitle");
            }
        }
        /// <summary>
        /// This caption and the shorter Cancel entry are separate keys, so they can carry different
        /// translations even if their English text matches.
        /// </summary>
        public static string CancelButtonText
        {
            get
            {
                return GetResourceString("CancelButtonText");
            }
        }
        public static string OkButtonText
        {
            get
            {
                return GetResourceString("OkButtonText");
            }
        }
        public static string pythonToolboxErrorsTitle
        {
            get
            {
                return GetResourceString("pythonToolboxErrorsTitle");
            }
        }
        public static string checkSyntaxButtonText
        {
            get
            {
                return GetResourceString("checkSyntaxButtonText");
            }
        }
        public static string editPythonToolboxButtonText
        {
            get
            {
                return GetResourceString("editPythonToolboxButtonText");
            }
        }
        public static string PythonToolbox_SyntaxChecking_msg
        {
            get
            {
                return GetResourceString("PythonToolbox_SyntaxChecking_msg");
            }
        }
        public static string ToolTypeLabelPythonToolboxTool
        {
            get
            {
                return GetResourceString("ToolTypeLabelPythonToolboxTool");
            }
        }
        public static string editTool_script_file_empty
        {
            get
            {
                return GetResourceString("editTool_script_file_empty");
            }
        }
        public static string environmentBurgerBtnText
        {
            get
            {
                return GetResourceString("environmentBurgerBtnText");
            }
        }
        public static string ToolGeneralOptionsLabel
        {
            get
            {
                return GetResourceString("ToolGeneralOptionsLabel");
            }
        }

        public static string ToolGeneralOptionsAttributes
        {
            get
            {
                return GetResourceString("ToolGeneralOptionsAttributes");
            }
        }

        public static string GPMessageBoxTitle_Error
        {
            get
            {
                return GetResourceString("GPMessageBoxTitle_Error");
            }
        }

        public static string GPMessageBoxTitle_Message
        {
            get
            {
                return GetResourceString("GPMessageBoxTitle_Message");
            }
        }

        public static string GPMessageBoxTitle_Warning
        {
            get
            {
                return GetResourceString("GPMessageBoxTitle_Warning");
            }
        }

        public static string ToolGeneral_ModelEdit_TextInfo
        {
            get
            {
                return GetResourceString("ToolGeneral_ModelEdit_TextInfo");
            }
        }

        public static string ToolParameter_require
        {
            get
            {
                return GetResourceString("ToolParameter_require");
            }
        }
        public static string FavoritesItemTT
        {
            get
            {
                return GetResourceString("FavoritesItemTT");
            }
        }
        public static string PyWindow_CancelButtonTT
        {
            get
            {
                return GetResourceString("PyWindow_CancelButtonTT");
            }
        }
        public static string GalleryCustomize_Category
        {
            get
            {
                return GetResourceString("GalleryCustomize_Category");
            }
        }
        public static string GalleryCustomize_Tools
        {
            get
            {
                return GetResourceString("GalleryCustomize_Tools");
            }
        }
        public static string toolDialog_ConsumeCreditInfo
        {
            get
            {
                return GetResourceString("toolDialog_ConsumeCreditInfo");
            }
        }
        public static string ModelBuilder_AutoLayoutOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoLayoutOperation");
            }
        }
        public static string ModelBuilder_CopyOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CopyOperation");
            }
        }
        public static string ModelBuilder_CreateLinkOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CreateLinkOperation");
            }
        }
        public static string ModelBuilder_CreateNewLabelOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CreateNewLabelOperation");
            }
        }
        public static string ModelBuilder_CreateNewToolOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CreateNewToolOperation");
            }
        }
        public static string ModelBuilder_CreateNewVariableOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CreateNewVariableOperation");
            }
        }
        public static string ModelBuilder_CutElementsOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CutElementsOperation");
            }
        }
        public static string ModelBuilder_Done
        {
            get
            {
                return GetResourceString("ModelBuilder_Done");
            }
        }
        public static string ModelBuilder_DragAndDropOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_DragAndDropOperation");
            }
        }
        public static string ModelBuilder_FitToWindowOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_FitToWindowOperation");
            }
        }
        public static string ModelBuilder_MoveOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_MoveOperation");
            }
        }
        public static string ModelBuilder_PasteOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_PasteOperation");
            }
        }
        public static string ModelBuilder_Processing
        {
            get
            {
                return GetResourceString("ModelBuilder_Processing");
            }
        }
        public static string ModelBuilder_RenameOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RenameOperation");
            }
        }
        public static string ModelBuilder_ResizeOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ResizeOperation");
            }
        }
        public static string ModelBuilder_ToggleParameterOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ToggleParameterOperation");
            }
        }
        public static string ModelBuilder_ToolDialogChangeOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ToolDialogChangeOperation");
            }
        }
        public static string toolDialog_ConsumeCreditInfoGeocoding
        {
            get
            {
                return GetResourceString("toolDialog_ConsumeCreditInfoGeocoding");
            }
        }

        public static string toolDialog_EstimateCreditsUnavailable
        {
            get
            {
                return GetResourceString("toolDialog_EstimateCreditsUnavailable");
            }
        }

        public static string toolDialog_ConsumeCreditInfoTransit
        {
            get
            {
                return GetResourceString("toolDialog_ConsumeCreditInfoTransit");
            }
        }

        public static string ModelBuilder_EditPreProModel
        {
            get
            {
                return GetResourceString("ModelBuilder_EditPreProModel");
            }
        }

        public static string executeInterruptMessage
        {
            get
            {
                return GetResourceString("executeInterruptMessage");
            }
        }

        public static string executeInterruptTitle
        {
            get
            {
                return GetResourceString("executeInterruptTitle");
            }
        }
        public static string ModelBuilder_CreateGroupOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CreateGroupOperation");
            }
        }
        public static string ModelBuilder_DefaultUndoRedoCategory
        {
            get
            {
                return GetResourceString("ModelBuilder_DefaultUndoRedoCategory");
            }
        }

        public static string toolboxSaveAsProgressTitle
        {
            get
            {
                return GetResourceString("toolboxSaveAsProgressTitle");
            }
        }
        public static string ModelBuilder_DissolveGroupOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_DissolveGroupOperation");
            }
        }
        public static string progress_status_completed_successfully
        {
            get
            {
                return GetResourceString("progress_status_completed_successfully");
            }
        }
        public static string progress_status_completed_warnings
        {
            get
            {
                return GetResourceString("progress_status_completed_warnings");
            }
        }
        public static string ModelBuilder_GroupExpanded
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupExpanded");
            }
        }
        public static string ModelBuilder_ExpandCollapseOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ExpandCollapseOperation");
            }
        }

        public static string ModelBuilder_GroupCollapsed
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupCollapsed");
            }
        }
        public static string ModelBuilder_AddToGroupOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_AddToGroupOperation");
            }
        }

        public static string ModelBuilder_RemoveFromGroupOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RemoveFromGroupOperation");
            }
        }
        public static string ModelBuilder_RemoveGroupsOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RemoveGroupsOperation");
            }
        }

        public static string RematchDialogAverageSpeed
        {
            get
            {
                return GetResourceString("RematchDialogAverageSpeed");
            }
        }
        public static string RematchDialogMatchedNum
        {
            get
            {
                return GetResourceString("RematchDialogMatchedNum");
            }
        }
        public static string RematchDialogMessage
        {
            get
            {
                return GetResourceString("RematchDialogMessage");
            }
        }
        public static string RematchDialogRecordsHour
        {
            get
            {
                return GetResourceString("RematchDialogRecordsHour");
            }
        }
        public static string RematchDialogTiedNum
        {
            get
            {
                return GetResourceString("RematchDialogTiedNum");
            }
        }
        public static string RematchDialogTitle
        {
            get
            {
                return GetResourceString("RematchDialogTitle");
            }
        }
        public static string RematchDialogUnmatchedNum
        {
            get
            {
                return GetResourceString("RematchDialogUnmatchedNum");
            }
        }

        public static string ETLToolGeneralEmbedLabel
        {
            get
            {
                return GetResourceString("ETLToolGeneralEmbedLabel");
            }
        }

        public static string NewETLTool
        {
            get
            {
                return GetResourceString("NewETLTool");
            }
        }

        public static string ModelBuilder_CollapseAllOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_CollapseAllOperation");
            }
        }
        public static string ModelBuilder_ExpandAllOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ExpandAllOperation");
            }
        }
        public static string ModelBuilder_GroupAutoLayoutOpeartion
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupAutoLayoutOpeartion");
            }
        }
        public static string ModelBuilder_EnvironmentToolTip
        {
            get
            {
                return GetResourceString("ModelBuilder_EnvironmentToolTip");
            }
        }
        public static string ModelBuilder_FeedbackToolTip
        {
            get
            {
                return GetResourceString("ModelBuilder_FeedbackToolTip");
            }
        }
        public static string ModelBuilder_ParameterToolTip
        {
            get
            {
                return GetResourceString("ModelBuilder_ParameterToolTip");
            }
        }
        public static string ModelBuilder_PreconditionToolTip
        {
            get
            {
                return GetResourceString("ModelBuilder_PreconditionToolTip");
            }
        }
        public static string ModelBuilder_SearchBarMessage
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchBarMessage");
            }
        }
        public static string ModelBuilder_AutoLayoutButton
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoLayoutButton");
            }
        }
        public static string ModelBuilder_PanModelButton
        {
            get
            {
                return GetResourceString("ModelBuilder_PanModelButton");
            }
        }

        public static string ModelBuilder_NewGroupLabel
        {
            get
            {
                return GetResourceString("ModelBuilder_NewGroupLabel");
            }
        }

        public static string PytEncryptionBackup
        {
            get
            {
                return GetResourceString("PytEncryptionBackup");
            }
        }
        public static string PythonEncryptionWarning
        {
            get
            {
                return GetResourceString("PythonEncryptionWarning");
            }
        }
        public static string ConfirmCreateNewFolderPromptTitle
        {
            get
            {
                return GetResourceString("ConfirmCreateNewFolderPromptTitle");
            }
        }
        public static string PythonEncryptionBackupEmpty
        {
            get
            {
                return GetResourceString("PythonEncryptionBackupEmpty");
            }
        }
        public static string ModelBuilder_NextExtent
        {
            get
            {
                return GetResourceString("ModelBuilder_NextExtent");
            }
        }
        public static string ModelBuilder_PreviousExtent
        {
            get
            {
                return GetResourceString("ModelBuilder_PreviousExtent");
            }
        }
        public static string PythonEncryptionBackupInvalid
        {
            get
            {
                return GetResourceString("PythonEncryptionBackupInvalid");
            }
        }
        public static string PythonEncryptionBackupTitle
        {
            get
            {
                return GetResourceString("PythonEncryptionBackupTitle");
            }
        }
        public static string PythonEncryptionBackupToolbox
        {
            get
            {
                return GetResourceString("PythonEncryptionBackupToolbox");
            }
        }
        public static string PythonEncryptionBackupToolboxTitle
        {
            get
            {
                return GetResourceString("PythonEncryptionBackupToolboxTitle");
            }
        }
        public static string PythonEncryptionFileExists
        {
            get
            {
                return GetResourceString("PythonEncryptionFileExists");
            }
        }
        public static string PythonEncryptionFileExistsTitle
        {
            get
            {
                return GetResourceString("PythonEncryptionFileExistsTitle");
            }
        }
        public static string PythonEncryptionValidPathRequired
        {
            get
            {
                return GetResourceString("PythonEncryptionValidPathRequired");
            }
        }
        public static string PythonEncryptionValidPathRequiredTitle
        {
            get
            {
                return GetResourceString("PythonEncryptionValidPathRequiredTitle");
            }
        }
        public static string DataInteropAddWorkspaceBrowse
        {
            get
            {
                return GetResourceString("DataInteropAddWorkspaceBrowse");
            }
        }
        public static string DataInteropNewWorkspaceBrowse
        {
            get
            {
                return GetResourceString("DataInteropNewWorkspaceBrowse");
            }
        }
        public static string DataInteropWorkspace
        {
            get
            {
                return GetResourceString("DataInteropWorkspace");
            }
        }

        public static string ModelBuilder_NewModelLabel
        {
            get
            {
                return GetResourceString("ModelBuilder_NewModelLabel");
            }
        }
        public static string DINewFMWTitle
        {
            get
            {
                return GetResourceString("DINewFMWTitle");
            }
        }
        public static string DISelectFMWTitle
        {
            get
            {
                return GetResourceString("DISelectFMWTitle");
            }
        }
        public static string GalleryNewGroupLabel
        {
            get
            {
                return GetResourceString("GalleryNewGroupLabel");
            }
        }

        public static string ModelBuilder_GroupToolTipName
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupToolTipName");
            }
        }

        public static string ModelBuilder_GroupToolTipProcessCount
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupToolTipProcessCount");
            }
        }

        public static string ModelBuilder_GroupToolTipSubGroups
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupToolTipSubGroups");
            }
        }

        public static string DataInteropWorkspaceCopy
        {
            get
            {
                return GetResourceString("DataInteropWorkspaceCopy");
            }
        }
        public static string ModelBuilder_OptionsPageFontSetting
        {
            get
            {
                return GetResourceString("ModelBuilder_OptionsPageFontSetting");
            }
        }
        public static string ModelBuilder_OptionsPageIgnoreWaringOnSave
        {
            get
            {
                return GetResourceString("ModelBuilder_OptionsPageIgnoreWaringOnSave");
            }
        }
        public static string ModelBuilder_OptionsPageTitle
        {
            get
            {
                return GetResourceString("ModelBuilder_OptionsPageTitle");
            }
        }
        public static string ModelBuilder_ProgressorCloseCheckbox
        {
            get
            {
                return GetResourceString("ModelBuilder_ProgressorCloseCheckbox");
            }
        }
        public static string GalleryCustomize_ResetToDefault
        {
            get
            {
                return GetResourceString("GalleryCustomize_ResetToDefault");
            }
        }
        public static string ModelBuilder_GroupFailedToSave
        {
            get
            {
                return GetResourceString("ModelBuilder_GroupFailedToSave");
            }
        }

        public static string ToolParametersVew_DataTypeTT
        {
            get
            {
                return GetResourceString("ToolParametersVew_DataTypeTT");
            }
        }
        public static string CreatingCache
        {
            get
            {
                return GetResourceString("CreatingCache");
            }
        }
        public static string CreatingCacheFailedMessage
        {
            get
            {
                return GetResourceString("CreatingCacheFailedMessage");
            }
        }
        public static string PyWindows_Failed
        {
            get
            {
                return GetResourceString("PyWindows_Failed");
            }
        }
        public static string PyWindow_Initializing
        {
            get
            {
                return GetResourceString("PyWindow_Initializing");
            }
        }
        public static string GPPane_Portal
        {
            get
            {
                return GetResourceString("GPPane_Portal");
            }
        }
        public static string ModelBuilderDisplayName
        {
            get
            {
                return GetResourceString("ModelBuilderDisplayName");
            }
        }
        public static string ButtonBurgerFilter
        {
            get
            {
                return GetResourceString("ButtonBurgerFilter");
            }
        }
        public static string R_HomeDirectories
        {
            get
            {
                return GetResourceString("R_HomeDirectories");
            }
        }
        public static string R_Options
        {
            get
            {
                return GetResourceString("R_Options");
            }
        }
        public static string R_OptionsTT
        {
            get
            {
                return GetResourceString("R_OptionsTT");
            }
        }
        public static string R_PackageInstalled
        {
            get
            {
                return GetResourceString("R_PackageInstalled");
            }
        }
        public static string R_PackageNotInstalled
        {
            get
            {
                return GetResourceString("R_PackageNotInstalled");
            }
        }
        public static string R_PackageRequire
        {
            get
            {
                return GetResourceString("R_PackageRequire");
            }
        }
        public static string R_RequireEngine
        {
            get
            {
                return GetResourceString("R_RequireEngine");
            }
        }
        public static string R_RestartRequire
        {
            get
            {
                return GetResourceString("R_RestartRequire");
            }
        }
        public static string R_ButtonInstallTT
        {
            get
            {
                return GetResourceString("R_ButtonInstallTT");
            }
        }
        public static string R_ButtonUpdateTT
        {
            get
            {
                return GetResourceString("R_ButtonUpdateTT");
            }
        }
        public static string R_LatestVersion
        {
            get
            {
                return GetResourceString("R_LatestVersion");
            }
        }
        public static string R_NewVersionMsg
        {
            get
            {
                return GetResourceString("R_NewVersionMsg");
            }
        }
        public static string R_OutputMsg
        {
            get
            {
                return GetResourceString("R_OutputMsg");
            }
        }
        public static string R_PackageCheck
        {
            get
            {
                return GetResourceString("R_PackageCheck");
            }
        }
        public static string R_PackageInstall
        {
            get
            {
                return GetResourceString("R_PackageInstall");
            }
        }
        public static string R_PackageInUse
        {
            get
            {
                return GetResourceString("R_PackageInUse");
            }
        }
        public static string R_RequestLimit
        {
            get
            {
                return GetResourceString("R_RequestLimit");
            }
        }
        public static string R_Package_Download
        {
            get
            {
                return GetResourceString("R_Package_Download");
            }
        }
        public static string R_Package_Install
        {
            get
            {
                return GetResourceString("R_Package_Install");
            }
        }
        public static string R_Package_InstallOffline
        {
            get
            {
                return GetResourceString("R_Package_InstallOffline");
            }
        }
        public static string R_Package_Update
        {
            get
            {
                return GetResourceString("R_Package_Update");
            }
        }
        public static string R_Package_UpdateOffine
        {
            get
            {
                return GetResourceString("R_Package_UpdateOffine");
            }
        }

        public static string ExportButtonCaption
        {
            get
            {
                return GetResourceString("ExportButtonCaption");
            }
        }

        public static string MdRepErrors
        {
            get
            {
                return GetResourceString("MdRepErrors");
            }
        }

        public static string MdRepExportCommandCaption
        {
            get
            {
                return GetResourceString("MdRepExportCommandCaption");
            }
        }

        public static string MdRepFiltersCaption
        {
            get
            {
                return GetResourceString("MdRepFiltersCaption");
            }
        }

        public static string MdRepSortCaption
        {
            get
            {
                return GetResourceString("MdRepSortCaption");
            }
        }

        public static string MdRepInputs
        {
            get
            {
                return GetResourceString("MdRepInputs");
            }
        }
        public static string MdRepOutputs
        {
            get
            {
                return GetResourceString("MdRepOutputs");
            }
        }
        public static string MdRepParameter
        {
            get
            {
                return GetResourceString("MdRepParameter");
            }
        }
        public static string MdRepTime
        {
            get
            {
                return GetResourceString("MdRepTime");
            }
        }
        public static string MdRepTools
        {
            get
            {
                return GetResourceString("MdRepTools");
            }
        }
        public static string MdRepReset
        {
            get
            {
                return GetResourceString("MdRepReset");
            }
        }

        public static string CancelingMessage
        {
            get
            {
                return GetResourceString("CancelingMessage");
            }
        }

        public static string DownloadingMessage
        {
            get
            {
                return GetResourceString("DownloadingMessage");
            }
        }

        public static string ErrorsAndWarnings
        {
            get
            {
                return GetResourceString("ErrorsAndWarnings");
            }
        }

        public static string SaveAsFailedErrorsAndWarnings
        {
            get
            {
                return GetResourceString("SaveAsFailedErrorsAndWarnings");
            }
        }

        public static string Add2DisplayFilter
        {
            get
            {
                return GetResourceString("Add2DisplayFilter");
            }
        }

        public static string AllFilters
        {
            get
            {
                return GetResourceString("AllFilters");
            }
        }

        public static string InlineSubstitutionFilter
        {
            get
            {
                return GetResourceString("InlineSubstitutionFilter");
            }
        }

        public static string InputFilter
        {
            get
            {
                return GetResourceString("InputFilter");
            }
        }

        public static string ModelToolsFilter
        {
            get
            {
                return GetResourceString("ModelToolsFilter");
            }
        }

        public static string NodesPreconditionFilter
        {
            get
            {
                return GetResourceString("NodesPreconditionFilter");
            }
        }

        public static string OutputFilter
        {
            get
            {
                return GetResourceString("OutputFilter");
            }
        }

        public static string ParameterFilter
        {
            get
            {
                return GetResourceString("ParameterFilter");
            }
        }

        public static string ScriptToolsFilter
        {
            get
            {
                return GetResourceString("ScriptToolsFilter");
            }
        }

        public static string SystemToolsFilter
        {
            get
            {
                return GetResourceString("SystemToolsFilter");
            }
        }

        public static string ModelBuilder_SearchCombo
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchCombo");
            }
        }

        public static string ModelBuilder_SearchForwardButton
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchForwardButton");
            }
        }

        public static string ModelBuilder_SearchPreviousButton
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchPreviousButton");
            }
        }

        public static string ModelBuilder_SearchRoundButton
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchRoundButton");
            }
        }

        public static string ModelBuilder_SearchTextTip
        {
            get
            {
                return GetResourceString("ModelBuilder_SearchTextTip");
            }
        }
        public static string GPDocCurrent
        {
            get
            {
                return GetResourceString("GPDocCurrent");
            }
        }
        public static string toolboxSaveAs105
        {
            get
            {
                return GetResourceString("toolboxSaveAs105");
            }
        }
        public static string toolboxSaveAs106
        {
            get
            {
                return GetResourceString("toolboxSaveAs106");
            }
        }
        public static string toolboxSaveAs107
        {
            get
            {
                return GetResourceString("toolboxSaveAs107");
            }
        }
        public static string toolboxSaveAs108
        {
            get
            {
                return GetResourceString("toolboxSaveAs108");
            }
        }
        public static string toolboxSaveAs22
        {
            get
            {
                return GetResourceString("toolboxSaveAs22");
            }
        }
        public static string toolboxSaveAs23
        {
            get
            {
                return GetResourceString("toolboxSaveAs23");
            }
        }
        public static string toolboxSaveAs24
        {
            get
            {
                return GetResourceString("toolboxSaveAs24");
            }
        }
        public static string toolboxSaveAs25
        {
            get
            {
                return GetResourceString("toolboxSaveAs25");
            }
        }
        public static string toolboxSaveAs26
        {
            get
            {
                return GetResourceString("toolboxSaveAs26");
            }
        }
        public static string toolboxSaveAs27
        {
            get
            {
                return GetResourceString("toolboxSaveAs27");
            }
        }
        public static string toolboxSaveAs28
        {
            get
            {
                return GetResourceString("toolboxSaveAs28");
            }
        }
        public static string toolboxSaveAs29
        {
            get
            {
                return GetResourceString("toolboxSaveAs29");
            }
        }
        public static string LogLineageLabel
        {
            get
            {
                return GetResourceString("LogLineageLabel");
            }
        }
        public static string OptionsPaneLogging
        {
            get
            {
                return GetResourceString("OptionsPaneLogging");
            }
        }
        public static string ModelBuilderReportCaptionPostFix
        {
            get
            {
                return GetResourceString("ModelBuilderReportCaptionPostFix");
            }
        }
        public static string MBRHeadingDataType
        {
            get
            {
                return GetResourceString("MBRHeadingDataType");
            }
        }
        public static string MBRHeadingDirection
        {
            get
            {
                return GetResourceString("MBRHeadingDirection");
            }
        }
        public static string MBRHeadingElement
        {
            get
            {
                return GetResourceString("MBRHeadingElement");
            }
        }
        public static string MBRHeadingParamType
        {
            get
            {
                return GetResourceString("MBRHeadingParamType");
            }
        }
        public static string MBRHeadingValue
        {
            get
            {
                return GetResourceString("MBRHeadingValue");
            }
        }
        public static string MBRNodeError
        {
            get
            {
                return GetResourceString("MBRNodeError");
            }
        }
        public static string MBRNodeInformation
        {
            get
            {
                return GetResourceString("MBRNodeInformation");
            }
        }
        public static string MBRNodeMessages
        {
            get
            {
                return GetResourceString("MBRNodeMessages");
            }
        }
        public static string MBRNodeModel
        {
            get
            {
                return GetResourceString("MBRNodeModel");
            }
        }
        public static string MBRNodeParameters
        {
            get
            {
                return GetResourceString("MBRNodeParameters");
            }
        }
        public static string MBRNodeProcesses
        {
            get
            {
                return GetResourceString("MBRNodeProcesses");
            }
        }
        public static string MBRNodeVariables
        {
            get
            {
                return GetResourceString("MBRNodeVariables");
            }
        }
        public static string MBRNodeSummary
        {
            get
            {
                return GetResourceString("MBRNodeSummary");
            }
        }
        public static string MBRNodeWarning
        {
            get
            {
                return GetResourceString("MBRNodeWarning");
            }
        }
        public static string ModelReportAutoRefresh
        {
            get
            {
                return GetResourceString("ModelReportAutoRefresh");
            }
        }
        public static string ToolPropertyNoSourceInLayerFile
        {
            get
            {
                return GetResourceString("ToolPropertyNoSourceInLayerFile");
            }
        }
        public static string MBReport_Derived
        {
            get
            {
                return GetResourceString("MBReport_Derived");
            }
        }
        public static string MBReport_Input
        {
            get
            {
                return GetResourceString("MBReport_Input");
            }
        }
        public static string MBReport_Optional
        {
            get
            {
                return GetResourceString("MBReport_Optional");
            }
        }
        public static string MBReport_Output
        {
            get
            {
                return GetResourceString("MBReport_Output");
            }
        }
        public static string MBReport_Required
        {
            get
            {
                return GetResourceString("MBReport_Required");
            }
        }
        public static string Georeferencing_Move
        {
            get
            {
                return GetResourceString("Georeferencing_Move");
            }
        }
        public static string Georeferencing_Rotate
        {
            get
            {
                return GetResourceString("Georeferencing_Rotate");
            }
        }
        public static string Georeferencing_Scale
        {
            get
            {
                return GetResourceString("Georeferencing_Scale");
            }
        }
        public static string Georeferencing_AngleInput
        {
            get
            {
                return GetResourceString("Georeferencing_AngleInput");
            }
        }
        public static string Georeferencing_MoveXDimension
        {
            get
            {
                return GetResourceString("Georeferencing_MoveXDimension");
            }
        }
        public static string Georeferencing_MoveYDimension
        {
            get
            {
                return GetResourceString("Georeferencing_MoveYDimension");
            }
        }
        public static string Georeferencing_MoveZDimension
        {
            get
            {
                return GetResourceString("Georeferencing_MoveZDimension");
            }
        }
        public static string Georeferencing_ScaleFactor
        {
            get
            {
                return GetResourceString("Georeferencing_ScaleFactor");
            }
        }
        public static string ConfirmOverwrite
        {
            get
            {
                return GetResourceString("ConfirmOverwrite");
            }
        }
        public static string ConfirmOverwriteFile
        {
            get
            {
                return GetResourceString("ConfirmOverwriteFile");
            }
        }
        public static string ModelBuilderReplaceFile
        {
            get
            {
                return GetResourceString("ModelBuilderReplaceFile");
            }
        }
        public static string toolDialog_EditsMessage
        {
            get
            {
                return GetResourceString("toolDialog_EditsMessage");
            }
        }
        public static string toolDialog_ForceEditsTT
        {
            get
            {
                return GetResourceString("toolDialog_ForceEditsTT");
            }
        }

        /// <summary>
        /// The three name-collision entries are separate keys read independently. A caller that
        /// joins them into one message controls their order and spacing.
        /// </summary>
        public static string ModelBuilder_name_collision1
        {
            get
            {
                return GetResourceString("ModelBuilder_name_collision1");
            }
        }
        public static string ModelBuilder_name_collision2
        {
            get
            {
                return GetResourceString("ModelBuilder_name_collision2");
            }
        }
        public static string ModelBuilder_name_collision3
        {
            get
            {
                return GetResourceString("ModelBuilder_name_collision3");
            }
        }
        public static string ConfirmOverwriteFileScript
        {
            get
            {
                return GetResourceString("ConfirmOverwriteFileScript");
            }
        }

        public static string toolDialog_StartEditing
        {
            get
            {
                return GetResourceString("toolDialog_StartEditing");
            }
        }
        public static string Georeferencing_InfoWindowTitle
        {
            get
            {
                return GetResourceString("Georeferencing_InfoWindowTitle");
            }
        }

        public static string DomainFilterLabelSceneServiceLayer
        {
            get
            {
                return GetResourceString("DomainFilterLabelSceneServiceLayer");
            }
        }
        public static string SceneServiceLayerDomain3DObject
        {
            get
            {
                return GetResourceString("SceneServiceLayerDomain3DObject");
            }
        }
        public static string SceneServiceLayerDomainIntegratedMesh
        {
            get
            {
                return GetResourceString("SceneServiceLayerDomainIntegratedMesh");
            }
        }
        public static string SceneServiceLayerDomainPoint
        {
            get
            {
                return GetResourceString("SceneServiceLayerDomainPoint");
            }
        }
        public static string FilterNote
        {
            get
            {
                return GetResourceString("FilterNote");
            }
        }
        public static string MBOptionsLayout
        {
            get
            {
                return GetResourceString("MBOptionsLayout");
            }
        }
        public static string NewScriptTitle
        {
            get
            {
                return GetResourceString("NewScriptTitle");
            }
        }
        public static string MBOptionsRouting
        {
            get
            {
                return GetResourceString("MBOptionsRouting");
            }
        }
        public static string MBOptionsCompactFactor
        {
            get
            {
                return GetResourceString("MBOptionsCompactFactor");
            }
        }
        public static string MBOptionsCustomLayers
        {
            get
            {
                return GetResourceString("MBOptionsCustomLayers");
            }
        }
        public static string MBOptionsDirection
        {
            get
            {
                return GetResourceString("MBOptionsDirection");
            }
        }
        public static string MBOptionsEnforceLinkFlow
        {
            get
            {
                return GetResourceString("MBOptionsEnforceLinkFlow");
            }
        }
        public static string MBOptionsFlowDirection
        {
            get
            {
                return GetResourceString("MBOptionsFlowDirection");
            }
        }
        public static string MBOptionsGridSize
        {
            get
            {
                return GetResourceString("MBOptionsGridSize");
            }
        }
        public static string MBOptionsIgnoreNodeSize
        {
            get
            {
                return GetResourceString("MBOptionsIgnoreNodeSize");
            }
        }
        public static string MBOptionsLayerDistance
        {
            get
            {
                return GetResourceString("MBOptionsLayerDistance");
            }
        }
        public static string MBOptionsLearnMoreAboutOptions
        {
            get
            {
                return GetResourceString("MBOptionsLearnMoreAboutOptions");
            }
        }
        public static string MBOptionsLinkPadding
        {
            get
            {
                return GetResourceString("MBOptionsLinkPadding");
            }
        }
        public static string MBOptionsMargins
        {
            get
            {
                return GetResourceString("MBOptionsMargins");
            }
        }
        public static string MBOptionsNodeDistance
        {
            get
            {
                return GetResourceString("MBOptionsNodeDistance");
            }
        }
        public static string MBOptionsNodeVicinityCost
        {
            get
            {
                return GetResourceString("MBOptionsNodeVicinityCost");
            }
        }
        public static string MBOptionsOrientation
        {
            get
            {
                return GetResourceString("MBOptionsOrientation");
            }
        }
        public static string MBOptionsLengthCost
        {
            get
            {
                return GetResourceString("MBOptionsLengthCost");
            }
        }
        public static string MBOptionsSplitLayers
        {
            get
            {
                return GetResourceString("MBOptionsSplitLayers");
            }
        }
        public static string MBOptionsStableSort
        {
            get
            {
                return GetResourceString("MBOptionsStableSort");
            }
        }
        public static string MBOptionsStraightenLongLinks
        {
            get
            {
                return GetResourceString("MBOptionsStraightenLongLinks");
            }
        }
        public static string MBOptionsSwapPairIterations
        {
            get
            {
                return GetResourceString("MBOptionsSwapPairIterations");
            }
        }
        public static string MBOptionsTimeLimit
        {
            get
            {
                return GetResourceString("MBOptionsTimeLimit");
            }
        }
        public static string MBOptionsTurnCost
        {
            get
            {
                return GetResourceString("MBOptionsTurnCost");
            }
        }
        public static string MBOptionsEnableCustomLayers
        {
            get
            {
                return GetResourceString("MBOptionsEnableCustomLayers");
            }
        }
        public static string MBOptionsGrowToFit
        {
            get
            {
                return GetResourceString("MBOptionsGrowToFit");
            }
        }
        public static string MBOptionsKeepGroupLayout
        {
            get
            {
                return GetResourceString("MBOptionsKeepGroupLayout");
            }
        }
        public static string MBOptionsKeepRootPosition
        {
            get
            {
                return GetResourceString("MBOptionsKeepRootPosition");
            }
        }
        public static string MBOptionsCrossingCost
        {
            get
            {
                return GetResourceString("MBOptionsCrossingCost");
            }
        }
        public static string MBOptionsNodeVicinitySize
        {
            get
            {
                return GetResourceString("MBOptionsNodeVicinitySize");
            }
        }
        public static string MBOptionsAllowSplitLinks
        {
            get
            {
                return GetResourceString("MBOptionsAllowSplitLinks");
            }
        }
        public static string MBOptionsDynamicLinks
        {
            get
            {
                return GetResourceString("MBOptionsDynamicLinks");
            }
        }
        public static string MBOptionsLinkType
        {
            get
            {
                return GetResourceString("MBOptionsLinkType");
            }
        }
        public static string MBOptionsRTLFlowDirection
        {
            get
            {
                return GetResourceString("MBOptionsRTLFlowDirection");
            }
        }
        public static string MBOptionsFlipOrientation
        {
            get
            {
                return GetResourceString("MBOptionsFlipOrientation");
            }
        }
        /// <summary>
        /// A long name needs no special handling; the key literal is passed to ResourceManager
        /// unchanged, and the lookup matches it exactly, including underscores and case.
        /// </summary>
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_Horizontal
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_Horizontal");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_Vertical
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_Vertical");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_HorizontalSortAscending
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_HorizontalSortAscending");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_HorizontalSortDescending
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_HorizontalSortDescending");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_MinimalArea
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_MinimalArea");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_VerticalSortAscending
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_VerticalSortAscending");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_VerticalSortDescending
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLayoutMultipleGraphsPlacement_VerticalSortDescending");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Bezier
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Bezier");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Cascading
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Cascading");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Polyline
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Polyline");
            }
        }
        public static string Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Spline
        {
            get
            {
                return GetResourceString("Enum2LStringConverter_MindFusionDiagrammingWpfLinkShape_Spline");
            }
        }
        public static string MBOptionsMultipleGraphsPlacement
        {
            get
            {
                return GetResourceString("MBOptionsMultipleGraphsPlacement");
            }
        }
        public static string MBOptionsMultipleGraphsPlacementGroups
        {
            get
            {
                return GetResourceString("MBOptionsMultipleGraphsPlacementGroups");
            }
        }
        public static string MBOptions_LinkType
        {
            get
            {
                return GetResourceString("MBOptions_LinkType");
            }
        }
        public static string MBOptionsLinkShape
        {
            get
            {
                return GetResourceString("MBOptionsLinkShape");
            }
        }
        public static string MBOptionsSettingsButtonCaption
        {
            get
            {
                return GetResourceString("MBOptionsSettingsButtonCaption");
            }
        }
        public static string MBOptionsUseGridRouter
        {
            get
            {
                return GetResourceString("MBOptionsUseGridRouter");
            }
        }
        public static string MBOptionsSpacing
        {
            get
            {
                return GetResourceString("MBOptionsSpacing");
            }
        }
        public static string MBOptions_Connectors
        {
            get
            {
                return GetResourceString("MBOptions_Connectors");
            }
        }
        public static string MBOptions_SubGraphsAndLinkShape
        {
            get
            {
                return GetResourceString("MBOptions_SubGraphsAndLinkShape");
            }
        }
        public static string MBOptionsReset
        {
            get
            {
                return GetResourceString("MBOptionsReset");
            }
        }
        public static string MBOptionsLanguageLabel
        {
            get
            {
                return GetResourceString("MBOptionsLanguageLabel");
            }
        }
        public static string MBOptionsOrientationLabel
        {
            get
            {
                return GetResourceString("MBOptionsOrientationLabel");
            }
        }
        public static string MBOptionsShowGrid
        {
            get
            {
                return GetResourceString("MBOptionsShowGrid");
            }
        }
        public static string MBOptionsToolTip_ShowGrid
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_ShowGrid");
            }
        }
        public static string MBOptionsToolTip_Orientation
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_Orientation");
            }
        }
        public static string MBOLayoutLTR
        {
            get
            {
                return GetResourceString("MBOLayoutLTR");
            }
        }
        public static string MBOLayoutRTL
        {
            get
            {
                return GetResourceString("MBOLayoutRTL");
            }
        }
        public static string MBOLayoutTD
        {
            get
            {
                return GetResourceString("MBOLayoutTD");
            }
        }
        public static string MBOLayoutBU
        {
            get
            {
                return GetResourceString("MBOLayoutBU");
            }
        }
        public static string Georeferencing_InfoWindowMapSrStr
        {
            get
            {
                return GetResourceString("Georeferencing_InfoWindowMapSrStr");
            }
        }
        public static string Georeferencing_InfoWindowTextStr
        {
            get
            {
                return GetResourceString("Georeferencing_InfoWindowTextStr");
            }
        }
        public static string MBOptionsToolTip_OrientationCaption
        {
            get
            {
                return GetResourceString("MBOptionsToolTip_OrientationCaption");
            }
        }
        public static string Georeferencing_OverrideExistingFileMessage
        {
            get
            {
                return GetResourceString("Georeferencing_OverrideExistingFileMessage");
            }
        }
        public static string Georeferencing_FailedToSave
        {
            get
            {
                return GetResourceString("Georeferencing_FailedToSave");
            }
        }
        public static string Georeferencing_FailedToSaveFile
        {
            get
            {
                return GetResourceString("Georeferencing_FailedToSaveFile");
            }
        }
        public static string Gp_BatchHeader
        {
            get
            {
                return GetResourceString("Gp_BatchHeader");
            }
        }
        public static string Gp_BatchUINext
        {
            get
            {
                return GetResourceString("Gp_BatchUINext");
            }
        }
        public static string Gp_BatchUIQuestion
        {
            get
            {
                return GetResourceString("Gp_BatchUIQuestion");
            }
        }
        public static string Gp_BatchUIButtonToolTip
        {
            get
            {
                return GetResourceString("Gp_BatchUIButtonToolTip");
            }
        }
        public static string Gp_LearnMoreAboutBatchprocessing
        {
            get
            {
                return GetResourceString("Gp_LearnMoreAboutBatchprocessing");
            }
        }
        public static string Gp_BatchFailed
        {
            get
            {
                return GetResourceString("Gp_BatchFailed");
            }
        }
        public static string Georeferencing_CancelClosingSessionMessage
        {
            get
            {
                return GetResourceString("Georeferencing_CancelClosingSessionMessage");
            }
        }
        public static string Georeferencing_ElevateToGroundFailed
        {
            get
            {
                return GetResourceString("Georeferencing_ElevateToGroundFailed");
            }
        }
        public static string Georeferencing_MoveToDisplayFailed
        {
            get
            {
                return GetResourceString("Georeferencing_MoveToDisplayFailed");
            }
        }
        public static string miniHistory_Title
        {
            get
            {
                return GetResourceString("miniHistory_Title");
            }
        }
        public static string Gp_BatchIncorrectPath
        {
            get
            {
                return GetResourceString("Gp_BatchIncorrectPath");
            }
        }
        public static string Gp_OpenHistoryClick
        {
            get
            {
                return GetResourceString("Gp_OpenHistoryClick");
            }
        }
        public static string Georeferencing_SaveAs
        {
            get
            {
                return GetResourceString("Georeferencing_SaveAs");
            }
        }
        public static string Gp_BatchLocation
        {
            get
            {
                return GetResourceString("Gp_BatchLocation");
            }
        }
        public static string Gp_BatchSaveRadio
        {
            get
            {
                return GetResourceString("Gp_BatchSaveRadio");
            }
        }
        public static string Gp_BatchTempRadio
        {
            get
            {
                return GetResourceString("Gp_BatchTempRadio");
            }
        }
        public static string MB_AddToolsSearcher
        {
            get
            {
                return GetResourceString("MB_AddToolsSearcher");
            }
        }
        public static string RepairToolboxTitle
        {
            get
            {
                return GetResourceString("RepairToolboxTitle");
            }
        }
        public static string GpOptions_RemoveOverwrittenLayers
        {
            get
            {
                return GetResourceString("GpOptions_RemoveOverwrittenLayers");
            }
        }
        public static string ModelBuilder_AdvTemplateTxt
        {
            get
            {
                return GetResourceString("ModelBuilder_AdvTemplateTxt");
            }
        }
        public static string Template_Lyrx
        {
            get
            {
                return GetResourceString("Template_Lyrx");
            }
        }

        public static string toolDialog_AdvancedTab
        {
            get
            {
                return GetResourceString("toolDialog_AdvancedTab");
            }
        }
        public static string Gdb_GeoPackageDefaultName
        {
            get
            {
                return GetResourceString("Gdb_GeoPackageDefaultName");
            }
        }
        public static string toolDialog_AddFields
        {
            get
            {
                return GetResourceString("toolDialog_AddFields");
            }
        }
        public static string toolDialog_PropertiesTab
        {
            get
            {
                return GetResourceString("toolDialog_PropertiesTab");
            }
        }
        public static string toolDialog_AddButton
        {
            get
            {
                return GetResourceString("toolDialog_AddButton");
            }
        }
        public static string toolDialog_AddEmptyRows
        {
            get
            {
                return GetResourceString("toolDialog_AddEmptyRows");
            }
        }
        public static string toolDialog_AddMany
        {
            get
            {
                return GetResourceString("toolDialog_AddMany");
            }
        }
        public static string toolDialog_CheckAll
        {
            get
            {
                return GetResourceString("toolDialog_CheckAll");
            }
        }
        public static string toolDialog_SourcePath
        {
            get
            {
                return GetResourceString("toolDialog_SourcePath");
            }
        }
        public static string toolDialog_Discard
        {
            get
            {
                return GetResourceString("toolDialog_Discard");
            }
        }
        public static string toolDialog_Redo
        {
            get
            {
                return GetResourceString("toolDialog_Redo");
            }
        }
        public static string toolDialog_Save
        {
            get
            {
                return GetResourceString("toolDialog_Save");
            }
        }
        public static string toolDialog_Undo
        {
            get
            {
                return GetResourceString("toolDialog_Undo");
            }
        }
        public static string Search_BigDataTool
        {
            get
            {
                return GetResourceString("Search_BigDataTool");
            }
        }
        public static string Search_CoinTool
        {
            get
            {
                return GetResourceString("Search_CoinTool");
            }
        }
        public static string Search_LockTool
        {
            get
            {
                return GetResourceString("Search_LockTool");
            }
        }
        public static string Search_ParallelProcTool
        {
            get
            {
                return GetResourceString("Search_ParallelProcTool");
            }
        }
        public static string Search_PortalTool
        {
            get
            {
                return GetResourceString("Search_PortalTool");
            }
        }

        public static string BigDataToolTip
        {
            get
            {
                return GetResourceString("BigDataToolTip");
            }
        }
        public static string MB_WelcomeMsg
        {
            get
            {
                return GetResourceString("MB_WelcomeMsg");
            }
        }

        public static string MB_LearnMoreAboutMB
        {
            get
            {
                return GetResourceString("MB_LearnMoreAboutMB");
            }
        }

        public static string CoinsToolTip
        {
            get
            {
                return GetResourceString("CoinsToolTip");
            }
        }

        public static string LockTooltip
        {
            get
            {
                return GetResourceString("LockTooltip");
            }
        }

        public static string ParallelProcessingTooltip
        {
            get
            {
                return GetResourceString("ParallelProcessingTooltip");
            }
        }

        public static string PortalToolTip
        {
            get
            {
                return GetResourceString("PortalToolTip");
            }
        }

        public static string Toggle_List
        {
            get
            {
                return GetResourceString("Toggle_List");
            }
        }

        public static string Toggle_Tiles
        {
            get
            {
                return GetResourceString("Toggle_Tiles");
            }
        }

        public static string FunctionToolTip
        {
            get
            {
                return GetResourceString("FunctionToolTip");
            }
        }

        public static string ModelTypeToolTip
        {
            get
            {
                return GetResourceString("ModelTypeToolTip");
            }
        }

        public static string PythonScript
        {
            get
            {
                return GetResourceString("PythonScript");
            }
        }

        public static string ScriptToolTip
        {
            get
            {
                return GetResourceString("ScriptToolTip");
            }
        }
        public static string CustomToolTip
        {
            get
            {
                return GetResourceString("CustomToolTip");
            }
        }
        public static string SearchPanel_Items
        {
            get
            {
                return GetResourceString("SearchPanel_Items");
            }
        }
        public static string ServerToolType
        {
            get
            {
                return GetResourceString("ServerToolType");
            }
        }

        public static string GpOptions_AddOutputsToMap
        {
            get
            {
                return GetResourceString("GpOptions_AddOutputsToMap");
            }
        }

        public static string Gp_BatchBigInfo
        {
            get
            {
                return GetResourceString("Gp_BatchBigInfo");
            }
        }

        public static string GPProgressOpenHistory
        {
            get
            {
                return GetResourceString("GPProgressOpenHistory");
            }
        }

        public static string GPProgressViewDetails
        {
            get
            {
                return GetResourceString("GPProgressViewDetails");
            }
        }

        public static string progress_failed
        {
            get
            {
                return GetResourceString("progress_failed");
            }
        }

        public static string progress_open_history_tooltip
        {
            get
            {
                return GetResourceString("progress_open_history_tooltip");
            }
        }

        public static string progress_pane_close
        {
            get
            {
                return GetResourceString("progress_pane_close");
            }
        }

        public static string progress_view_details_tooltip
        {
            get
            {
                return GetResourceString("progress_view_details_tooltip");
            }
        }

        public static string toolDialog_NoEditsMessage
        {
            get
            {
                return GetResourceString("toolDialog_NoEditsMessage");
            }
        }

        public static string OpenAnotherToolBurger
        {
            get
            {
                return GetResourceString("OpenAnotherToolBurger");
            }
        }

        public static string ReadOnlyTool
        {
            get
            {
                return GetResourceString("ReadOnlyTool");
            }
        }
        public static string GPUTooltip
        {
            get
            {
                return GetResourceString("GPUTooltip");
            }
        }

        public static string SparkTooltip
        {
            get
            {
                return GetResourceString("SparkTooltip");
            }
        }

        public static string MBLoading
        {
            get
            {
                return GetResourceString("MBLoading");
            }
        }

        public static string CreatedVersion
        {
            get
            {
                return GetResourceString("CreatedVersion");
            }
        }

        public static string ModelName
        {
            get
            {
                return GetResourceString("ModelName");
            }
        }

        public static string LastModifiedVersion
        {
            get
            {
                return GetResourceString("LastModifiedVersion");
            }
        }

        public static string Variables
        {
            get
            {
                return GetResourceString("Variables");
            }
        }

        public static string Processes
        {
            get
            {
                return GetResourceString("Processes");
            }
        }
        public static string DataInteroperabilityExtensionNotInstalled
        {
            get
            {
                return GetResourceString("DataInteroperabilityExtensionNotInstalled");
            }
        }
        public static string CreateSAModelsFailed
        {
            get
            {
                return GetResourceString("CreateSAModelsFailed");
            }
        }
        public static string OpenSAModelLayersFailed
        {
            get
            {
                return GetResourceString("OpenSAModelLayersFailed");
            }
        }
        public static string OpenSAModelPanelsFailed
        {
            get
            {
                return GetResourceString("OpenSAModelPanelsFailed");
            }
        }
        public static string SAModelExists
        {
            get
            {
                return GetResourceString("SAModelExists");
            }
        }
        public static string SaveSAModelFailed
        {
            get
            {
                return GetResourceString("SaveSAModelFailed");
            }
        }
        public static string SaveSAModel
        {
            get
            {
                return GetResourceString("SaveSAModel");
            }
        }

        public static string MBReport_Column_DataType
        {
            get
            {
                return GetResourceString("MBReport_Column_DataType");
            }
        }
        public static string MBReport_Column_Direction
        {
            get
            {
                return GetResourceString("MBReport_Column_Direction");
            }
        }
        public static string MBReport_Column_Element
        {
            get
            {
                return GetResourceString("MBReport_Column_Element");
            }
        }
        public static string MBReport_Column_ParamType
        {
            get
            {
                return GetResourceString("MBReport_Column_ParamType");
            }
        }
        public static string MBReport_Column_Value
        {
            get
            {
                return GetResourceString("MBReport_Column_Value");
            }
        }
        public static string MBReport_Filter_All
        {
            get
            {
                return GetResourceString("MBReport_Filter_All");
            }
        }
        public static string MBReport_Filter_AutoSync
        {
            get
            {
                return GetResourceString("MBReport_Filter_AutoSync");
            }
        }
        public static string MBReport_Filter_Errors
        {
            get
            {
                return GetResourceString("MBReport_Filter_Errors");
            }
        }
        public static string MBReport_Filter_Export
        {
            get
            {
                return GetResourceString("MBReport_Filter_Export");
            }
        }
        public static string MBReport_Filter_Inputs
        {
            get
            {
                return GetResourceString("MBReport_Filter_Inputs");
            }
        }
        public static string MBReport_Filter_Outputs
        {
            get
            {
                return GetResourceString("MBReport_Filter_Outputs");
            }
        }
        public static string MBReport_Filter_Parameters
        {
            get
            {
                return GetResourceString("MBReport_Filter_Parameters");
            }
        }
        public static string MBReport_Filter_Refresh
        {
            get
            {
                return GetResourceString("MBReport_Filter_Refresh");
            }
        }
        public static string MBReport_Filter_Time
        {
            get
            {
                return GetResourceString("MBReport_Filter_Time");
            }
        }
        public static string MBReport_Filter_Tools
        {
            get
            {
                return GetResourceString("MBReport_Filter_Tools");
            }
        }
        public static string MBReport_Filter_Views
        {
            get
            {
                return GetResourceString("MBReport_Filter_Views");
            }
        }
        public static string environmentBurgerBtn_ExpandAllGroups
        {
            get
            {
                return GetResourceString("environmentBurgerBtn_ExpandAllGroups");
            }
        }

        public static string no_details_display
        {
            get
            {
                return GetResourceString("no_details_display");
            }
        }

        public static string ProNotebookFileMissing
        {
            get
            {
                return GetResourceString("ProNotebookFileMissing");
            }
        }

        public static string no_envs_display
        {
            get
            {
                return GetResourceString("no_envs_display");
            }
        }

        public static string no_msgs_display
        {
            get
            {
                return GetResourceString("no_msgs_display");
            }
        }

        public static string no_params_display
        {
            get
            {
                return GetResourceString("no_params_display");
            }
        }

        public static string toolHistory_Parameters
        {
            get
            {
                return GetResourceString("toolHistory_Parameters");
            }
        }

        public static string toolHistory_Details
        {
            get
            {
                return GetResourceString("toolHistory_Details");
            }
        }

        public static string GPMessages_Errors_Warnings
        {
            get
            {
                return GetResourceString("GPMessages_Errors_Warnings");
            }
        }

        public static string GPMessages_More_Info
        {
            get
            {
                return GetResourceString("GPMessages_More_Info");
            }
        }

        public static string ModifyFailed
        {
            get
            {
                return GetResourceString("ModifyFailed");
            }
        }

        //scheduler

        public static string SchedulerAddEntryGeneral
        {
            get
            {
                return GetResourceString("SchedulerAddEntryGeneral");
            }
        }

        /// <summary>
        /// This getter reads its key in the same way as the entries above. The grouping comment
        /// just above only marks where the scheduler strings begin in the source and has no effect
        /// on lookup.
        /// </summary>
        public static string SchedulerMSEntryFailed
        {
            get
            {
                return GetResourceString("SchedulerMSEntryFailed");
            }
        }

        public static string Scheduler_TaskExists
        {
            get
            {
                return GetResourceString("Scheduler_TaskExists");
            }
        }

        public static string ScheduleRun
        {
            get
            {
                return GetResourceString("ScheduleRun");
            }
        }

        public static string AllMonths
        {
            get
            {
                return GetResourceString("AllMonths");
            }
        }

        /// <summary>
        /// Month and weekday names come from this resource table in the UI culture, not from the
        /// framework's DateTimeFormatInfo. Text built from them may therefore differ from dates the
        /// framework formats for the same culture.
        /// </summary>
        public static string April
        {
            get
            {
                return GetResourceString("April");
            }
        }

        public static string August
        {
            get
            {
                return GetResourceString("August");
            }
        }

        public static string Daily
        {
            get
            {
                return GetResourceString("Daily");
            }
        }

        public static string Days
        {
            get
            {
                return GetResourceString("Days");
            }
        }

        public static string DaysCap
        {
            get
            {
                return GetResourceString("DaysCap");
            }
        }

        public static string December
        {
            get
            {
                return GetResourceString("December");
            }
        }

        public static string Ends
        {
            get
            {
                return GetResourceString("Ends");
            }
        }

        public static string February
        {
            get
            {
                return GetResourceString("February");
            }
        }

        public static string Friday
        {
            get
            {
                return GetResourceString("Friday");
            }
        }

        public static string Hours
        {
            get
            {
                return GetResourceString("Hours");
            }
        }

        public static string January
        {
            get
            {
                return GetResourceString("January");
            }
        }

        public static string July
        {
            get
            {
                return GetResourceString("July");
            }
        }

        public static string June
        {
            get
            {
                return GetResourceString("June");
            }
        }

        public static string Last
        {
            get
            {
                return GetResourceString("Last");
            }
        }

        public static string March
        {
            get
            {
                return GetResourceString("March");
            }
        }

        public static string May
        {
            get
            {
                return GetResourceString("May");
            }
        }

        public static string Minutes
        {
            get
            {
                return GetResourceString("Minutes");
            }
        }

        public static string Monday
        {
            get
            {
                return GetResourceString("Monday");
            }
        }

        public static string Monthly
        {
            get
            {
                return GetResourceString("Monthly");
            }
        }

        public static string Months
        {
            get
            {
                return GetResourceString("Months");
            }
        }

        public static string Never
        {
            get
            {
                return GetResourceString("Never");
            }
        }

        public static string November
        {
            get
            {
                return GetResourceString("November");
            }
        }

        public static string October
        {
            get
            {
                return GetResourceString("October");
            }
        }

        public static string Onetime
        {
            get
            {
                return GetResourceString("Onetime");
            }
        }

        public static string RecurEvery
        {
            get
            {
                return GetResourceString("RecurEvery");
            }
        }

        public static string RepeatEvery
        {
            get
            {
                return GetResourceString("RepeatEvery");
            }
        }

        public static string Saturday
        {
            get
            {
                return GetResourceString("Saturday");
            }
        }

        public static string Schedule
        {
            get
            {
                return GetResourceString("Schedule");
            }
        }

        public static string September
        {
            get
            {
                return GetResourceString("September");
            }
        }

        public static string Sunday
        {
            get
            {
                return GetResourceString("Sunday");
            }
        }

        public static string Thursday
        {
            get
            {
                return GetResourceString("Thursday");
            }
        }

        public static string Tuesday
        {
            get
            {
                return GetResourceString("Tuesday");
            }
        }

        public static string Until
        {
            get
            {
                return GetResourceString("Until");
            }
        }

        public static string Update
        {
            get
            {
                return GetResourceString("Update");
            }
        }

        public static string Wednesday
        {
            get
            {
                return GetResourceString("Wednesday");
            }
        }

        public static string Weekly
        {
            get
            {
                return GetResourceString("Weekly");
            }
        }

        public static string WeekOn
        {
            get
            {
                return GetResourceString("WeekOn");
            }
        }

        public static string ScheduleRunDisabled
        {
            get
            {
                return GetResourceString("ScheduleRunDisabled");
            }
        }

        public static string ScheduleRunDisabledText
        {
            get
            {
                return GetResourceString("ScheduleRunDisabledText");
            }
        }

        public static string ScheduleRunInitText
        {
            get
            {
                return GetResourceString("ScheduleRunInitText");
            }
        }

        public static string ScheduleRunTip
        {
            get
            {
                return GetResourceString("ScheduleRunTip");
            }
        }

        public static string RunNow
        {
            get
            {
                return GetResourceString("RunNow");
            }
        }

        public static string ScheduledState
        {
            get
            {
                return GetResourceString("ScheduledState");
            }
        }

        public static string EditSchedule
        {
            get
            {
                return GetResourceString("EditSchedule");
            }
        }

        public static string TaskName
        {
            get
            {
                return GetResourceString("TaskName");
            }
        }

        public static string BeginOn
        {
            get
            {
                return GetResourceString("BeginOn");
            }
        }

        public static string Settings
        {
            get
            {
                return GetResourceString("Settings");
            }
        }

        public static string ScheduleLearnMore
        {
            get
            {
                return GetResourceString("ScheduleLearnMore");
            }
        }
        
        public static string NetworkTravelModeUnitsDomainFilterLabel
        {
            get
            {
                return GetResourceString("NetworkTravelModeUnitsDomainFilterLabel");
            }
        }

        public static string NetworkTravelModeUnitsDomainTime
        {
            get
            {
                return GetResourceString("NetworkTravelModeUnitsDomainTime");
            }
        }

        public static string NetworkTravelModeUnitsDomainDistance
        {
            get
            {
                return GetResourceString("NetworkTravelModeUnitsDomainDistance");
            }
        }

        public static string NetworkTravelModeUnitsDomainOther
        {
            get
            {
                return GetResourceString("NetworkTravelModeUnitsDomainOther");
            }
        }
        public static string CloseDevTools
        {
            get
            {
                return GetResourceString("CloseDevTools");
            }
        }

        public static string ShowDevTools
        {
            get
            {
                return GetResourceString("ShowDevTools");
            }
        }

        public static string Day
        {
            get
            {
                return GetResourceString("Day");
            }
        }

        public static string Hour
        {
            get
            {
                return GetResourceString("Hour");
            }
        }

        public static string Minute
        {
            get
            {
                return GetResourceString("Minute");
            }
        }

        public static string Second
        {
            get
            {
                return GetResourceString("Second");
            }
        }

        public static string ScheduledNothing
        {
            get
            {
                return GetResourceString("ScheduledNothing");
            }
        }

        public static string SchedulerLoading
        {
            get
            {
                return GetResourceString("SchedulerLoading");
            }
        }

        public static string HistoryItems
        {
            get
            {
                return GetResourceString("HistoryItems");
            }
        }

        public static string ScheduledItems
        {
            get
            {
                return GetResourceString("ScheduledItems");
            }
        }

        public static string NotebookLoadFailed
        {
            get
            {
                return GetResourceString("NotebookLoadFailed");
            }
        }

        public static string NotebookServerFailed
        {
            get
            {
                return GetResourceString("NotebookServerFailed");
            }
        }

        public static string NotebookServerProcessFailed
        {
            get
            {
                return GetResourceString("NotebookServerProcessFailed");
            }
        }

        public static string NotebookServerShutdown
        {
            get
            {
                return GetResourceString("NotebookServerShutdown");
            }
        }

        public static string NotebookCannotLoadUNCPath
        {
            get
            {
                return GetResourceString("NotebookCannotLoadUNCPath");
            }
        }

        public static string gpDateAndTimeLabel
        {
            get
            {
                return GetResourceString("gpDateAndTimeLabel");
            }
        }

        public static string gpDateLabel
        {
            get
            {
                return GetResourceString("gpDateLabel");
            }
        }

        public static string gpTimeLabel
        {
            get
            {
                return GetResourceString("gpTimeLabel");
            }
        }

        public static string Recurrence
        {
            get
            {
                return GetResourceString("Recurrence");
            }
        }

        public static string BeginsOnPast
        {
            get
            {
                return GetResourceString("BeginsOnPast");
            }
        }

        public static string RepeatEveryError
        {
            get
            {
                return GetResourceString("RepeatEveryError");
            }
        }

        public static string Hourly
        {
            get
            {
                return GetResourceString("Hourly");
            }
        }

        public static string DeleteSchedule
        {
            get
            {
                return GetResourceString("DeleteSchedule");
            }
        }

        public static string Gdb_LocatorDefaultName
        {
            get
            {
                return GetResourceString("Gdb_LocatorDefaultName");
            }
        }

        public static string ScheduleRunDisabledParamInvalid
        {
            get
            {
                return GetResourceString("ScheduleRunDisabledParamInvalid");
            }
        }

        public static string Status
        {
            get
            {
                return GetResourceString("Status");
            }
        }

        public static string IncorrectBeginsOn
        {
            get
            {
                return GetResourceString("IncorrectBeginsOn");
            }
        }

        public static string IncorrectEndsOn
        {
            get
            {
                return GetResourceString("IncorrectEndsOn");
            }
        }

        public static string Active
        {
            get
            {
                return GetResourceString("Active");
            }
        }

        public static string Disabled
        {
            get
            {
                return GetResourceString("Disabled");
            }
        }

        public static string OpenScheduledHistory
        {
            get
            {
                return GetResourceString("OpenScheduledHistory");
            }
        }

        public static string EndsOnPast
        {
            get
            {
                return GetResourceString("EndsOnPast");
            }
        }

        public static string RunNow_SubMenu_Disabled
        {
            get
            {
                return GetResourceString("RunNow_SubMenu_Disabled");
            }
        }

        public static string PauseSchedule
        {
            get
            {
                return GetResourceString("PauseSchedule");
            }
        }

        public static string ResumeSchedule
        {
            get
            {
                return GetResourceString("ResumeSchedule");
            }
        }

        public static string ModelSaveFailedCaption
        {
            get
            {
                return GetResourceString("ModelSaveFailedCaption");
            }
        }

        public static string ModelSaveFailedMessage2
        {
            get
            {
                return GetResourceString("ModelSaveFailedMessage2");
            }
        }

        public static string ModelSaveFailedMessage
        {
            get
            {
                return GetResourceString("ModelSaveFailedMessage");
            }
        }

        public static string ProNotebookLoading
        {
            get
            {
                return GetResourceString("ProNotebookLoading");
            }
        }

        public static string ProNotebookSetupKernel
        {
            get
            {
                return GetResourceString("ProNotebookSetupKernel");
            }
        }

        public static string ProNotebookSetupServer
        {
            get
            {
                return GetResourceString("ProNotebookSetupServer");
            }
        }

        public static string ViewHelp
        {
            get
            {
                return GetResourceString("ViewHelp");
            }
        }

        public static string FilterName_All_Supported_Types
        {
            get
            {
                return GetResourceString("FilterName_All_Supported_Types");
            }
        }

        public static string ProjectNotSaved
        {
            get
            {
                return GetResourceString("ProjectNotSaved");
            }
        }

        public static string PythonWindow
        {
            get
            {
                return GetResourceString("PythonWindow");
            }
        }

        public static string ShowPythonWindow
        {
            get
            {
                return GetResourceString("ShowPythonWindow");
            }
        }

        public static string NewNotebook
        {
            get
            {
                return GetResourceString("NewNotebook");
            }
        }

        public static string CreateNewNotebook
        {
            get
            {
                return GetResourceString("CreateNewNotebook");
            }
        }

        public static string ModelBuilder_ChangeColorOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeColorOperation");
            }
        }
        public static string ModelBuilder_ChangeFontOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeFontOperation");
            }
        }
        public static string ModelBuilder_ChangeFontSizeOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeFontSizeOperation");
            }
        }
        public static string ModelBuilder_ChangeFontStyleOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeFontStyleOperation");
            }
        }
        public static string ModelBuilder_ChangeFontAlignmentOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeFontAlignmentOperation");
            }
        }
        /// <summary>
        /// If this text serves as a format pattern, the application-name pass runs on the pattern
        /// before the caller fills it. Only literal occurrences in the resource are rewritten,
        /// never those in the arguments.
        /// </summary>
        public static string ModelBuilder_UIOperationFmt1
        {
            get
            {
                return GetResourceString("ModelBuilder_UIOperationFmt1");
            }
        }
        public static string ModelBuilder_UIOperationFmt2
        {
            get
            {
                return GetResourceString("ModelBuilder_UIOperationFmt2");
            }
        }

        public static string ModelBuilder_ChangeFontSizeIncreaseOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ChangeFontSizeIncreaseOperation");
            }
        }

        public static string SelectByAttributes
        {
            get
            {
                return GetResourceString("SelectByAttributes");
            }
        }

        public static string SelectByLocation
        {
            get
            {
                return GetResourceString("SelectByLocation");
            }
        }

        public static string ExportFeatures
        {
            get
            {
                return GetResourceString("ExportFeatures");
            }
        }

        public static string ExportTable
        {
            get
            {
                return GetResourceString("ExportTable");
            }
        }

        public static string ImportSymbology
        {
            get
            {
                return GetResourceString("ImportSymbology");
            }
        }

        public static string DisplayXYData
        {
            get
            {
                return GetResourceString("DisplayXYData");
            }
        }

        public static string ETLToolUseRelativePath
        {
            get
            {
                return GetResourceString("ETLToolUseRelativePath");
            }
        }

        public static string Apply
        {
            get
            {
                return GetResourceString("Apply");
            }
        }

        public static string DeleteIntermediateData
        {
            get
            {
                return GetResourceString("DeleteIntermediateData");
            }
        }

        public static string ToolNotLicensed
        {
            get
            {
                return GetResourceString("ToolNotLicensed");
            }
        }

        public static string history_delete_message
        {
            get
            {
                return GetResourceString("history_delete_message");
            }
        }

        public static string ValidateJoin
        {
            get
            {
                return GetResourceString("ValidateJoin");
            }
        }

        public static string SysAdminDisabled
        {
            get
            {
                return GetResourceString("SysAdminDisabled");
            }
        }

        public static string toolDialogButtonResetParameters
        {
            get
            {
                return GetResourceString("toolDialogButtonResetParameters");
            }
        }

        public static string toolDialogButtonResetParametersTT
        {
            get
            {
                return GetResourceString("toolDialogButtonResetParametersTT");
            }
        }

        public static string NewScriptLocation
        {
            get
            {
                return GetResourceString("NewScriptLocation");
            }
        }

        public static string ShortenedDataPathLabel
        {
            get
            {
                return GetResourceString("ShortenedDataPathLabel");
            }
        }

        public static string MBReportRenameTooltip
        {
            get
            {
                return GetResourceString("MBReportRenameTooltip");
            }
        }

        public static string AddHistoryItemLabel
        {
            get
            {
                return GetResourceString("AddHistoryItemLabel");
            }
        }

        public static string toolHistory_LayersGroup
        {
            get
            {
                return GetResourceString("toolHistory_LayersGroup");
            }
        }

        public static string EnableUndoAutomatic
        {
            get
            {
                return GetResourceString("EnableUndoAutomatic");
            }
        }

        public static string MBRBannerText
        {
            get
            {
                return GetResourceString("MBRBannerText");
            }
        }

        public static string DataInteroperabilityExtensionNotLicensed
        {
            get
            {
                return GetResourceString("DataInteroperabilityExtensionNotLicensed");
            }
        }

        public static string ToolAppendsFeatureClass
        {
            get
            {
                return GetResourceString("ToolAppendsFeatureClass");
            }
        }

        public static string ToolModifiesInputDataset
        {
            get
            {
                return GetResourceString("ToolModifiesInputDataset"); ;
            }
        }

        public static string ToolModifiesInputDatasetCustom
        {
            get
            {
                return GetResourceString("ToolModifiesInputDatasetCustom");
            }
        }

        public static string GpSch_days
        {
            get
            {
                return GetResourceString("GpSch_days");
            }
        }

        public static string GpSch_weeks
        {
            get
            {
                return GetResourceString("GpSch_weeks");
            }
        }
        public static string ModelBuilder_AddToDisplayOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_AddToDisplayOperation");
            }
        }

        public static string ModelBuilder_DeleteIntermediateOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_DeleteIntermediateOperation");
            }
        }

        public static string ModelBuilder_EditLinkOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_EditLinkOperation");
            }
        }

        public static string ModelBuilder_RouteAllLinksOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RouteAllLinksOperation");
            }
        }

        public static string ModelBuilder_RouteGroupLinksOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RouteGroupLinksOperation");
            }
        }

        public static string ModelBuilder_RouteLinkOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RouteLinkOperation");
            }
        }

        public static string ModelBuilder_RunModelOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RunModelOperation");
            }
        }

        public static string ModelBuilder_RunToToolDisplayOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_RunToToolDisplayOperation");
            }
        }

        public static string ModelBuilder_ValidateOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_ValidateOperation");
            }
        }

        public static string ModelBuilder_LinkModifyOperation
        {
            get
            {
                return GetResourceString("ModelBuilder_LinkModifyOperation");
            }
        }

        public static string progress_canceled
        {
            get
            {
                return GetResourceString("progress_canceled");
            }
        }

        /// <summary>
        /// C# identifiers are case-sensitive, so names like True and False are legal properties
        /// distinct from the true and false keywords. The value returned is localized display text,
        /// not a bool.
        /// </summary>
        public static string False
        {
            get
            {
                return GetResourceString("False");
            }
        }

        public static string Maximum
        {
            get
            {
                return GetResourceString("Maximum");
            }
        }

        public static string Minimum
        {
            get
            {
                return GetResourceString("Minimum");
            }
        }

        public static string True
        {
            get
            {
                return GetResourceString("True");
            }
        }

        public static string MB_AddFromHistory
        {
            get
            {
                return GetResourceString("MB_AddFromHistory");
            }
        }

        public static string MB_AddFromHistoryCount
        {
            get
            {
                return GetResourceString("MB_AddFromHistoryCount");
            }
        }

        public static string ParameterWithFilters
        {
            get
            {
                return GetResourceString("ParameterWithFilters");
            }
        }

        public static string Symbology
        {
            get
            {
                return GetResourceString("Symbology");
            }
        }

        public static string GP_Informative_Filter
        {
            get
            {
                return GetResourceString("GP_Informative_Filter");
            }
        }

        public static string GP_Warning_Filter
        {
            get
            {
                return GetResourceString("GP_Warning_Filter");
            }
        }

        public static string GP_Error_Filter
        {
            get
            {
                return GetResourceString("GP_Error_Filter");
            }
        }

        public static string CopyPythonCommand
        {
            get
            {
                return GetResourceString("CopyPythonCommand");
            }
        }

        public static string Gp_CopyPythonCommand
        {
            get
            {
                return GetResourceString("Gp_CopyPythonCommand");
            }
        }

        public static string ExportFailed
        {
            get
            {
                return GetResourceString("ExportFailed");
            }
        }

        public static string Notebook_Export
        {
            get
            {
                return GetResourceString("Notebook_Export");
            }
        }

        public static string banner_ElevateToolText
        {
            get
            {
                return GetResourceString("banner_ElevateToolText");
            }
        }

        public static string banner_deprecatedToolText
        {
            get
            {
                return GetResourceString("banner_deprecatedToolText");
            }
        }

        public static string ScriptExecute_EmbedTT
        {
            get
            {
                return GetResourceString("ScriptExecute_EmbedTT");
            }
        }

        public static string ScriptExecute_ExportTT
        {
            get
            {
                return GetResourceString("ScriptExecute_ExportTT");
            }
        }

        public static string ScriptExecute_Missing
        {
            get
            {
                return GetResourceString("ScriptExecute_Missing");
            }
        }

        public static string ScriptExecute_NotExist
        {
            get
            {
                return GetResourceString("ScriptExecute_NotExist");
            }
        }

        public static string ScriptExecute_reload_question
        { 
            get
            {
                return GetResourceString("ScriptExecute_reload_question");
            }
        }

        public static string ScriptToolExecute_EmbeddedEncripted
        {
            get
            {
                return GetResourceString("ScriptToolExecute_EmbeddedEncripted");
            }
        }
       
        public static string ScriptValidate_Missing
        {
            get
            {
                return GetResourceString("ScriptValidate_Missing");
            }
        }

        public static string ToolGeneralEmbedded
        {
            get
            {
                return GetResourceString("ToolGeneralEmbedded");
            }
        }

        public static string ToolGeneralPassword_setTT
        {
            get
            {
                return GetResourceString("ToolGeneralPassword_setTT");
            }
        }

        public static string ToolGeneralPassword_unsetTT
        {
            get
            {
                return GetResourceString("ToolGeneralPassword_unsetTT");
            }
        }
    
        public static string ScriptExecute_Browse
        {
            get
            {
                return GetResourceString("ScriptExecute_Browse");
            }
        }
        public static string ModelBuilder_AutoSaveOff
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSaveOff");
            }
        }

        public static string ModelBuilder_AutoSaveOn
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSaveOn");
            }
        }

        public static string ModelBuilder_AutoSave
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSave");
            }
        }

        public static string ModelBuilder_AutoSaveTimeInterval
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSaveTimeInterval");
            }
        }

        public static string ModelBuilder_TimeIntervalMinutes
        {
            get
            {
                return GetResourceString("ModelBuilder_TimeIntervalMinutes");
            }
        }

        public static string ModelBuilder_AutoSaveSettings
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSaveSettings");
            }
        }

        public static string ModelBuilder_AutoSaveIntervalError
        {
            get
            {
                return GetResourceString("ModelBuilder_AutoSaveIntervalError");
            }
        }

        public static string EstimateCreditBanner_HyperLink
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_HyperLink");
            }
        }
        public static string EstimateCreditBanner_HyperLinkTT
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_HyperLinkTT");
            }
        }
        public static string EstimateCreditBanner_Result
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_Result");
            }
        }
        public static string EstimateCreditBanner_Indeterminate
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_Indeterminate");
            }
        }
        public static string EstimateCreditBanner_Wait
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_Wait");
            }
        }
        public static string ModelBuilder_Session
        {
            get
            {
                return GetResourceString("ModelBuilder_Session");
            }
        }

        public static string ModelBuilder_Minutes
        {
            get
            {
                return GetResourceString("ModelBuilder_Minutes");
            }
        }

        public static string ModelBuilder_SaveAfterEvery
        {
            get
            {
                return GetResourceString("ModelBuilder_SaveAfterEvery");
            }
        }

        public static string ModelBuilder_SaveAsEditsAreMade
        {
            get
            {
                return GetResourceString("ModelBuilder_SaveAsEditsAreMade");
            }
        }

        public static string AddDisplayWithinModelBuilderGroupLayer
        {
            get
            {
                return GetResourceString("AddDisplayWithinModelBuilderGroupLayer");
            }
        }

        public static string ModelBuilder_SaveEditsWhenSavingProject
        {
            get
            {
                return GetResourceString("ModelBuilder_SaveEditsWhenSavingProject");
            }
        }

        public static string ModelBuilder_ShowDialogToConfirmSaveEdits
        {
            get
            {
                return GetResourceString("ModelBuilder_ShowDialogToConfirmSaveEdits");
            }
        }

        public static string ModelBuilder_TurnOffAutoSaveForAllModels
        {
            get
            {
                return GetResourceString("ModelBuilder_TurnOffAutoSaveForAllModels");
            }
        }
        public static string MB_singleIterator
        {
            get
            {
                return GetResourceString("MB_singleIterator");
            }
        }

        public static string MB_ItemsAdded
        {
            get
            {
                return GetResourceString("MB_ItemsAdded");
            }
        }

        public static string EstimateCreditBanner_HyperLink_Prefix
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_HyperLink_Prefix");
            }
        }
        public static string gp_UserFavorites
        {
            get
            {
                return GetResourceString("gp_UserFavorites");
            }
        }
        public static string gp_MyFavorites
        {
            get
            {
                return GetResourceString("gp_MyFavorites");
            }
        }
        public static string gp_ProjectFavorites
        {
            get
            {
                return GetResourceString("gp_ProjectFavorites");
            }
        }
        public static string gp_Recent
        {
            get
            {
                return GetResourceString("gp_Recent");
            }
        }
        public static string ToolboxTypeLabelService
        {
            get
            {
                return GetResourceString("ToolboxTypeLabelService");
            }
        }
        public static string ToolTypeLabelServiceTask
        {
            get
            {
                return GetResourceString("ToolTypeLabelServiceTask");
            }
        }

        public static string CopyDetailsToClipboard
        {
            get
            {
                return GetResourceString("CopyDetailsToClipboard");
            }
        }

        public static string LearnMoreAboutETLTools
        {
            get
            {
                return GetResourceString("LearnMoreAboutETLTools");
            }
        }
        public static string ModelBuilder_ModifyValues
        {
            get
            {
                return GetResourceString("ModelBuilder_ModifyValues");
            }
        }
        public static string MBReport_Find_Replace
        {
            get
            {
                return GetResourceString("MBReport_Find_Replace");
            }
        }
        public static string MdRepFindReplaceCommandCaption
        {
            get
            {
                return GetResourceString("MdRepFindReplaceCommandCaption");
            }
        }

        public static string ModelBuilder_FindAndReplaceButton
        {
            get
            {
                return GetResourceString("ModelBuilder_FindAndReplaceButton");
            }
        }
        public static string DIWorkflowInvalidCharacters
        {
            get
            {
                return GetResourceString("DIWorkflowInvalidCharacters");
            }
        }
        public static string DIWorkflowNoLeadingSpaces
        {
            get
            {
                return GetResourceString("DIWorkflowNoLeadingSpaces");
            }
        }
        public static string DIWorkflowPathDoesNotExist
        {
            get
            {
                return GetResourceString("DIWorkflowPathDoesNotExist");
            }
        }
        public static string DIWorkflowPathTooLong
        {
            get
            {
                return GetResourceString("DIWorkflowPathTooLong");
            }
        }
        public static string ModelReport_Find_Replace_FindHeader
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_FindHeader");
            }
        }
        public static string ModelReport_Find_Replace_FindNext
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_FindNext");
            }
        }
        public static string ModelReport_Find_Replace_FindPrevious
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_FindPrevious");
            }
        }
        public static string ModelReport_Find_Replace_Replace
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_Replace");
            }
        }
        public static string ModelReport_Find_Replace_ReplaceAll
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_ReplaceAll");
            }
        }
        public static string ModelReport_Find_Replace_ReplaceHeader
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_ReplaceHeader");
            }
        }
        public static string ModelReport_Find_Replace_Results
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_Results");
            }
        }
        public static string ModelReport_Find_Replace_SearchIn
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_SearchIn");
            }
        }
        public static string ModelReport_Find_Replace_SearchIn_Name
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_SearchIn_Name");
            }
        }
        public static string ModelReport_Find_Replace_SearchIn_Value
        {
            get
            {
                return GetResourceString("ModelReport_Find_Replace_SearchIn_Value");
            }
        }

        public static string ReadOnlyToolbox
        {
            get
            {
                return GetResourceString("ReadOnlyToolbox");
            }
        }
        public static string AutoLayout_mb_toolbar
        {
            get
            {
                return GetResourceString("AutoLayout_mb_toolbar");
            }
        }
        public static string CreateVariable_mb_toolbar
        {
            get
            {
                return GetResourceString("CreateVariable_mb_toolbar");
            }
        }
        public static string DeleteIntermediate_mb_toolbar
        {
            get
            {
                return GetResourceString("DeleteIntermediate_mb_toolbar");
            }
        }
        public static string EnvSettings_mb_toolbar
        {
            get
            {
                return GetResourceString("EnvSettings_mb_toolbar");
            }
        }
        public static string FitToWindow_mb_toolbar
        {
            get
            {
                return GetResourceString("FitToWindow_mb_toolbar");
            }
        }
        public static string Iterators_mb_toolbar
        {
            get
            {
                return GetResourceString("Iterators_mb_toolbar");
            }
        }
        public static string Logical_mb_toolbar
        {
            get
            {
                return GetResourceString("Logical_mb_toolbar");
            }
        }
        public static string NewModel_mb_toolbar
        {
            get
            {
                return GetResourceString("NewModel_mb_toolbar");
            }
        }
        public static string Properties_mb_toolbar
        {
            get
            {
                return GetResourceString("Properties_mb_toolbar");
            }
        }
        public static string RunModel_mb_toolbar
        {
            get
            {
                return GetResourceString("RunModel_mb_toolbar");
            }
        }
        public static string SaveModel_mb_toolbar
        {
            get
            {
                return GetResourceString("SaveModel_mb_toolbar");
            }
        }
        public static string Utilities_mb_toolbar
        {
            get
            {
                return GetResourceString("Utilities_mb_toolbar");
            }
        }
        public static string Validate_mb_toolbar
        {
            get
            {
                return GetResourceString("Validate_mb_toolbar");
            }
        }
        public static string CalculateValue_mb_toolbar
        {
            get
            {
                return GetResourceString("CalculateValue_mb_toolbar");
            }
        }
        public static string CollectValues_mb_toolbar
        {
            get
            {
                return GetResourceString("CollectValues_mb_toolbar");
            }
        }
        public static string For_mb_toolbar
        {
            get
            {
                return GetResourceString("For_mb_toolbar");
            }
        }
        public static string GetFieldValue_mb_toolbar
        {
            get
            {
                return GetResourceString("GetFieldValue_mb_toolbar");
            }
        }
        public static string IfCoordinateSystemIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfCoordinateSystemIs_mb_toolbar");
            }
        }
        public static string IfDataExists_mb_toolbar
        {
            get
            {
                return GetResourceString("IfDataExists_mb_toolbar");
            }
        }
        public static string IfDataTypeIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfDataTypeIs_mb_toolbar");
            }
        }
        public static string IfExpressionIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfExpressionIs_mb_toolbar");
            }
        }
        public static string IfFeatureTypeIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfFeatureTypeIs_mb_toolbar");
            }
        }
        public static string IfFieldExists_mb_toolbar
        {
            get
            {
                return GetResourceString("IfFieldExists_mb_toolbar");
            }
        }
        public static string IfFieldValueIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfFieldValueIs_mb_toolbar");
            }
        }
        public static string IfRowCountIs_toolbar
        {
            get
            {
                return GetResourceString("IfRowCountIs_toolbar");
            }
        }
        public static string IfSelectionExists_mb_toolbar
        {
            get
            {
                return GetResourceString("IfSelectionExists_mb_toolbar");
            }
        }
        public static string IfSpatialRelationshipIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfSpatialRelationshipIs_mb_toolbar");
            }
        }
        public static string IfValueIs_mb_toolbar
        {
            get
            {
                return GetResourceString("IfValueIs_mb_toolbar");
            }
        }
        public static string IterateDatasets_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateDatasets_mb_toolbar");
            }
        }
        public static string IterateFeatureClasses_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateFeatureClasses_mb_toolbar");
            }
        }
        public static string IterateFeatureSelection_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateFeatureSelection_mb_toolbar");
            }
        }
        public static string IterateFields_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateFields_mb_toolbar");
            }
        }
        public static string IterateFieldValues_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateFieldValues_mb_toolbar");
            }
        }
        public static string IterateFiles_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateFiles_mb_toolbar");
            }
        }
        public static string IterateLayers_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateLayers_mb_toolbar");
            }
        }
        public static string IterateMultivalue_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateMultivalue_mb_toolbar");
            }
        }
        public static string IterateRasters_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateRasters_mb_toolbar");
            }
        }
        public static string IterateRowSelection_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateRowSelection_mb_toolbar");
            }
        }
        public static string IterateTables_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateTables_mb_toolbar");
            }
        }
        public static string IterateWorkspaces_mb_toolbar
        {
            get
            {
                return GetResourceString("IterateWorkspaces_mb_toolbar");
            }
        }
        public static string MergeBranch_mb_toolbar
        {
            get
            {
                return GetResourceString("MergeBranch_mb_toolbar");
            }
        }
        public static string ParsePath_mb_toolbar
        {
            get
            {
                return GetResourceString("ParsePath_mb_toolbar");
            }
        }
        public static string SelectData_mb_toolbar
        {
            get
            {
                return GetResourceString("SelectData_mb_toolbar");
            }
        }
        public static string Stop_mb_toolbar
        {
            get
            {
                return GetResourceString("Stop_mb_toolbar");
            }
        }
        public static string While_mb_toolbar
        {
            get
            {
                return GetResourceString("While_mb_toolbar");
            }
        }
        public static string AutoLayout_mb_toolbar_header
        {
            get
            {
                return GetResourceString("AutoLayout_mb_toolbar_header");
            }
        }
        public static string DeleteIntermediate_mb_toolbar_header
        {
            get
            {
                return GetResourceString("DeleteIntermediate_mb_toolbar_header");
            }
        }
        public static string FitToWindow_mb_toolbar_header
        {
            get
            {
                return GetResourceString("FitToWindow_mb_toolbar_header");
            }
        }
        public static string Group_mb_toolbar
        {
            get
            {
                return GetResourceString("Group_mb_toolbar");
            }
        }
        public static string Group_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Group_mb_toolbar_header");
            }
        }
        public static string Pan_mb_toolbar
        {
            get
            {
                return GetResourceString("Pan_mb_toolbar");
            }
        }
        public static string Pan_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Pan_mb_toolbar_header");
            }
        }
        public static string Properties_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Properties_mb_toolbar_header");
            }
        }
        public static string RunModel_mb_toolbar_header
        {
            get
            {
                return GetResourceString("RunModel_mb_toolbar_header");
            }
        }
        public static string SaveAs_mb_toolbar
        {
            get
            {
                return GetResourceString("SaveAs_mb_toolbar");
            }
        }
        public static string SaveAs_mb_toolbar_header
        {
            get
            {
                return GetResourceString("SaveAs_mb_toolbar_header");
            }
        }
        public static string Save_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Save_mb_toolbar_header");
            }
        }
        public static string Select_mb_toolbar
        {
            get
            {
                return GetResourceString("Select_mb_toolbar");
            }
        }
        public static string Select_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Select_mb_toolbar_header");
            }
        }
        public static string UnGroup_mb_toolbar
        {
            get
            {
                return GetResourceString("UnGroup_mb_toolbar");
            }
        }
        public static string UnGroup_mb_toolbar_header
        {
            get
            {
                return GetResourceString("UnGroup_mb_toolbar_header");
            }
        }
        public static string Validate_mb_toolbar_header
        {
            get
            {
                return GetResourceString("Validate_mb_toolbar_header");
            }
        }
        public static string ZoomIn_mb_toolbar
        {
            get
            {
                return GetResourceString("ZoomIn_mb_toolbar");
            }
        }
        public static string ZoomIn_mb_toolbar_header
        {
            get
            {
                return GetResourceString("ZoomIn_mb_toolbar_header");
            }
        }
        public static string ZoomOut_mb_toolbar
        {
            get
            {
                return GetResourceString("ZoomOut_mb_toolbar");
            }
        }
        public static string ZoomOut_mb_toolbar_header
        {
            get
            {
                return GetResourceString("ZoomOut_mb_toolbar_header");
            }
        }
        public static string NextExtent_mb_toolbar
        {
            get
            {
                return GetResourceString("NextExtent_mb_toolbar");
            }
        }
        public static string NextExtent_mb_toolbar_header
        {
            get
            {
                return GetResourceString("NextExtent_mb_toolbar_header");
            }
        }
        public static string PreviousExtent_mb_toolbar
        {
            get
            {
                return GetResourceString("PreviousExtent_mb_toolbar");
            }
        }
        public static string PreviousExtent_mb_toolbar_header
        {
            get
            {
                return GetResourceString("PreviousExtent_mb_toolbar_header");
            }
        }
        public static string FindAndReplace_mb_toolbar
        {
            get
            {
                return GetResourceString("FindAndReplace_mb_toolbar");
            }
        }
        public static string FindAndReplace_mb_toolbar_header
        {
            get
            {
                return GetResourceString("FindAndReplace_mb_toolbar_header");
            }
        }
        public static string OpenTool_mb_toolbar
        {
            get
            {
                return GetResourceString("OpenTool_mb_toolbar");
            }
        }
        public static string OpenTool_mb_toolbar_header
        {
            get
            {
                return GetResourceString("OpenTool_mb_toolbar_header");
            }
        }
        public static string ShowHideToolbar
        {
            get
            {
                return GetResourceString("ShowHideToolbar");
            }
        }
        public static string Toolbar
        {
            get
            {
                return GetResourceString("Toolbar");
            }
        }
        public static string ComboBoxValueText
        {
            get
            {
                return GetResourceString("ComboBoxValueText");
            }
        }
        public static string EnvironmentHambergerMenu
        {
            get
            {
                return GetResourceString("EnvironmentHambergerMenu");
            }
        }
        public static string InfoButtonText
        {
            get
            {
                return GetResourceString("InfoButtonText");
            }
        }
        public static string InfoButtonNarrator
        {
            get
            {
                return GetResourceString("InfoButtonNarrator");
            }
        }
        public static string EstimateCreditBanner_Available
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_Available");
            }
        }
        public static string EstimateCreditBanner_NotCredit
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_NotCredit");
            }
        }
        public static string MB_toolbar_Group
        {
            get
            {
                return GetResourceString("MB_toolbar_Group");
            }
        }
        public static string MB_toolbar_Hide
        {
            get
            {
                return GetResourceString("MB_toolbar_Hide");
            }
        }
        public static string MB_toolbar_Insert
        {
            get
            {
                return GetResourceString("MB_toolbar_Insert");
            }
        }
        public static string MB_toolbar_Intermediate
        {
            get
            {
                return GetResourceString("MB_toolbar_Intermediate");
            }
        }
        public static string MB_toolbar_Mode
        {
            get
            {
                return GetResourceString("MB_toolbar_Mode");
            }
        }
        public static string MB_toolbar_Model
        {
            get
            {
                return GetResourceString("MB_toolbar_Model");
            }
        }
        public static string MB_toolbar_Run
        {
            get
            {
                return GetResourceString("MB_toolbar_Run");
            }
        }
        public static string MB_toolbar_Show
        {
            get
            {
                return GetResourceString("MB_toolbar_Show");
            }
        }
        public static string MB_toolbar_Tools
        {
            get
            {
                return GetResourceString("MB_toolbar_Tools");
            }
        }
        public static string MB_toolbar_Variable
        {
            get
            {
                return GetResourceString("MB_toolbar_Variable");
            }
        }
        public static string MB_toolbar_View
        {
            get
            {
                return GetResourceString("MB_toolbar_View");
            }
        }
        public static string EstimateCreditBanner_NoRun
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_NoRun");
            }
        }
        public static string ToolboxProperties_RO
        {
            get
            {
                return GetResourceString("ToolboxProperties_RO");
            }
        }
        public static string DomainFilterLabelComposite
        {
            get
            {
                return GetResourceString("DomainFilterLabelComposite");
            }
        }
        /// <summary>
        /// The spacing and brace layout here differ from the other getters, but the call is
        /// identical, so this string resolves the same way as the rest.
        /// </summary>
        public static string Discard_Edits 
        { 
            get 
            { 
                return GetResourceString("Discard_Edits"); 
            } 
        }

        public static string Pending_Edits 
        { 
            get 
            { 
                return GetResourceString("Pending_Edits"); 
            } 
        }

        public static string Redo 
        { 
            get 
            { 
                return GetResourceString("Redo"); 
            } 
        }

        public static string Save_Edits 
        { 
            get 
            { 
                return GetResourceString("Save_Edits"); 
            } 
        }

        public static string Undo 
        { 
            get 
            { 
                return GetResourceString("Undo"); 
            } 
        }
        public static string InfoText
        {
            get
            {
                return GetResourceString("InfoText");
            }
        }
        public static string HelpButtonText
        {
            get
            {
                return GetResourceString("HelpButtonText");
            }
        }
        public static string deprecated_elevate_banner
        {
            get
            {
                return GetResourceString("deprecated_elevate_banner");
            }
        }
        public static string deprecated_Text
        {
            get
            {
                return GetResourceString("deprecated_Text");
            }
        }
        public static string ApplyButton_ToolTip
        {
            get
            {
                return GetResourceString("ApplyButton_ToolTip");
            }
        }
        public static string OkButton_ToolTip
        {
            get
            {
                return GetResourceString("OkButton_ToolTip");
            }
        }
        public static string DomainFilterFeetInt
        {
            get
            {
                return GetResourceString("DomainFilterFeetInt");
            }
        }
        public static string DomainFilterLabelInchesInt
        {
            get
            {
                return GetResourceString("DomainFilterLabelInchesInt");
            }
        }
        public static string DomainFilterLabelNauticalMilesInt
        {
            get
            {
                return GetResourceString("DomainFilterLabelNauticalMilesInt");
            }
        }
        public static string DomainFilterMilesInt
        {
            get
            {
                return GetResourceString("DomainFilterMilesInt");
            }
        }
        public static string DomainFilterYardsInt
        {
            get
            {
                return GetResourceString("DomainFilterYardsInt");
            }
        }
        public static string DomainFilterLabelAcresUS
        {
            get
            {
                return GetResourceString("DomainFilterLabelAcresUS");
            }
        }
        public static string DomainFilterLabelSquareFeetUS
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareFeetUS");
            }
        }
        public static string DomainFilterLabelSquareInchesUS
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareInchesUS");
            }
        }
        public static string DomainFilterLabelSquareMilesUS
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareMilesUS");
            }
        }
        public static string DomainFilterLabelSquareYardsUS
        {
            get
            {
                return GetResourceString("DomainFilterLabelSquareYardsUS");
            }
        }
        public static string AutoSave_mb_toolbar
        { 
            get 
            { 
                return GetResourceString("AutoSave_mb_toolbar"); 
            }
        }
        public static string mb_Toolbar_Save
        {
            get
            {
                return GetResourceString("mb_Toolbar_Save");
            }
        }
        public static string mb_Toolbar_SaveAs
        {
            get
            {
                return GetResourceString("mb_Toolbar_SaveAs");
            }
        }
        public static string MBFR_Clear_History
        {
            get
            {
                return GetResourceString("MBFR_Clear_History");
            }
        }
        public static string MBFR_Match_Any
        {
            get
            {
                return GetResourceString("MBFR_Match_Any");
            }
        }
        public static string MBFR_Match_Begin
        {
            get
            {
                return GetResourceString("MBFR_Match_Begin");
            }
        }
        public static string MBFR_Match_Case
        {
            get
            {
                return GetResourceString("MBFR_Match_Case");
            }
        }
        public static string MBFR_Match_End
        {
            get
            {
                return GetResourceString("MBFR_Match_End");
            }
        }
        public static string MBFR_Match_RegularExp
        {
            get
            {
                return GetResourceString("MBFR_Match_RegularExp");
            }
        }
        public static string MBFR_Match_Whole
        {
            get
            {
                return GetResourceString("MBFR_Match_Whole");
            }
        }
        public static string MBFR_FindHint
        {
            get
            {
                return GetResourceString("MBFR_FindHint");
            }
        }
        public static string MBFR_RecentReplacements
        {
            get
            {
                return GetResourceString("MBFR_RecentReplacements");
            }
        }
        public static string MBFR_RecentSearches
        {
            get
            {
                return GetResourceString("MBFR_RecentSearches");
            }
        }
        public static string MBFR_ReplaceHint
        {
            get
            {
                return GetResourceString("MBFR_ReplaceHint");
            }
        }
        public static string MBFR_Match_AnyTooltip
        {
            get
            {
                return GetResourceString("MBFR_Match_AnyTooltip");
            }
        }
        public static string MBFR_Match_BeginTooltip
        {
            get
            {
                return GetResourceString("MBFR_Match_BeginTooltip");
            }
        }
        public static string MBFR_Match_CaseTooltip
        {
            get
            {
                return GetResourceString("MBFR_Match_CaseTooltip");
            }
        }
        public static string MBFR_Match_EndTooltip
        {
            get
            {
                return GetResourceString("MBFR_Match_EndTooltip");
            }
        }
        public static string MBFR_Match_WholeTooltip
        {
            get
            {
                return GetResourceString("MBFR_Match_WholeTooltip");
            }
        }
        public static string MBFR_Clear_HistoryTooltip
        {
            get
            {
                return GetResourceString("MBFR_Clear_HistoryTooltip");
            }
        }
        public static string MBFR_Clear_ReplaceHistoryTooltip
        {
            get
            {
                return GetResourceString("MBFR_Clear_ReplaceHistoryTooltip");
            }
        }
        public static string MBFR_Clear_ButtonTooltipHeader
        {
            get
            {
                return GetResourceString("MBFR_Clear_ButtonTooltipHeader");
            }
        }
        public static string MBFR_Clear_ButtonTooltip
        {
            get
            {
                return GetResourceString("MBFR_Clear_ButtonTooltip");
            }
        }
        public static string MBFR_NoResults
        {
            get
            {
                return GetResourceString("MBFR_NoResults");
            }
        }
        public static string MBFR_Results
        {
            get
            {
                return GetResourceString("MBFR_Results");
            }
        }
        public static string DomainFilterLabelBigInteger
        {
            get
            {
                return GetResourceString("DomainFilterLabelBigInteger");
            }
        }
        public static string DomainFilterLabelTimeOnly
        {
            get
            {
                return GetResourceString("DomainFilterLabelTimeOnly");
            }
        }
        public static string DomainFilterLabelDateOnly
        {
            get
            {
                return GetResourceString("DomainFilterLabelDateOnly");
            }
        }
        public static string DomainFilterLabelTimestampOffset
        {
            get
            {
                return GetResourceString("DomainFilterLabelTimestampOffset");
            }
        }
        public static string DataInteropSavedWithOlderVersion
        {
            get
            {
                return GetResourceString("DataInteropSavedWithOlderVersion");
            }
        }
        public static string DataInteropWorkspaceEncrypted
        {
            get
            {
                return GetResourceString("DataInteropWorkspaceEncrypted");
            }
        }
        public static string DataInteropExportWorkspace
        {
            get
            {
                return GetResourceString("DataInteropExportWorkspace");
            }
        }
        public static string DataInteropWorkspaceSaveBuild
        {
            get
            {
                return GetResourceString("DataInteropWorkspaceSaveBuild");
            }
        }
        public static string DataInteropWorkspaceSaveDate
        {
            get
            {
                return GetResourceString("DataInteropWorkspaceSaveDate");
            }
        }
        public static string DataInteropToolTipEmbedWorkspace
        {
            get
            {
                return GetResourceString("DataInteropToolTipEmbedWorkspace");
            }
        }
        public static string DataInteropToolTipExportWorkspace
        {
            get
            {
                return GetResourceString("DataInteropToolTipExportWorkspace");
            }
        }
        public static string DataInteropGeneralTooltip
        {
            get
            {
                return GetResourceString("DataInteropGeneralTooltip");
            }
        }
        public static string EstimateCreditBanner_org_state_restricted
        {
            get
            {
                return GetResourceString("EstimateCreditBanner_org_state_restricted");
            }
        }
        public static string xdoc_Caution
        {
            get
            {
                return GetResourceString("xdoc_Caution");
            }
        }
        public static string xdoc_License
        {
            get
            {
                return GetResourceString("xdoc_License");
            }
        }
        public static string xdoc_Note
        {
            get
            {
                return GetResourceString("xdoc_Note");
            }
        }
        public static string GPOptions_MessageLevelCommandSyntax
        {
            get
            {
                return GetResourceString("GPOptions_MessageLevelCommandSyntax");
            }
        }
        public static string GPOptions_MessageLevelDiagnostics
        {
            get
            {
                return GetResourceString("GPOptions_MessageLevelDiagnostics");
            }
        }
        public static string GPOptions_MessageLevelProjectionTransformation
        {
            get
            {
                return GetResourceString("GPOptions_MessageLevelProjectionTransformation");
            }
        }
        public static string GPOptions_MessageLevels
        {
            get
            {
                return GetResourceString("GPOptions_MessageLevels");
            }
        }
        public static string MBOPTTitle
        {
            get
            {
                return GetResourceString("MBOPTTitle");
            }
        }
        public static string NotebookLoadFailedDueToURL
        {
            get
            {
                return GetResourceString("NotebookLoadFailedDueToURL");
            }
        }
        public static string SystemSeparator
        {
            get
            {
                return GetResourceString("SystemSeparator");
            }
        }
        public static string common_delete_confirmation_many
        {
            get
            {
                return GetResourceString("common_delete_confirmation_many");
            }
        }
        public static string common_delete_confirmation_with_param
        {
            get
            {
                return GetResourceString("common_delete_confirmation_with_param");
            }
        }
        public static string ToolGeneralOptionsIcon
        {
            get
            {
                return GetResourceString("ToolGeneralOptionsIcon");
            }
        }
        public static string Project_SuggestionsGroup
        {
            get
            {
                return GetResourceString("Project_SuggestionsGroup");
            }
        }
        public static string Project_SuggestionsRefresh
        {
            get
            {
                return GetResourceString("Project_SuggestionsRefresh");
            }
        }
        public static string GPDocPane_semantic_search_off_TT
        {
            get
            {
                return GetResourceString("GPDocPane_semantic_search_off_TT");
            }
        }
        public static string GPDocPane_semantic_search_on_TT
        {
            get
            {
                return GetResourceString("GPDocPane_semantic_search_on_TT");
            }
        }
        public static string GPOptions_suggestions
        {
            get
            {
                return GetResourceString("GPOptions_suggestions");
            }
        }
        public static string EditsBannerMessage
        {
            get
            {
                return GetResourceString("EditsBannerMessage");
            }
        }
        public static string EditsBannerMessageLinkText
        {
            get
            {
                return GetResourceString("EditsBannerMessageLinkText");
            }
        }
        public static string F1MoreHelp
        {
            get
            {
                return GetResourceString("F1MoreHelp");
            }
        }
        public static string CommandUnavailable
        {
            get
            {
                return GetResourceString("CommandUnavailable");
            }
        }
        public static string EnableUndoEnableInfo
        {
            get
            {
                return GetResourceString("EnableUndoEnableInfo");
            }
        }
        public static string GpOptions_AddToTopOfMapContents
        {
            get
            {
                return GetResourceString("GpOptions_AddToTopOfMapContents");
            }
        }
        public static string EnableUndoOn_and_Disabled_Info
        {
            get
            {
                return GetResourceString("EnableUndoOn_and_Disabled_Info");
            }
        }
        public static string AddAll
        {
            get
            {
                return GetResourceString("AddAll");
            }
        }
        public static string RemoveAll
        {
            get
            {
                return GetResourceString("RemoveAll");
            }
        }
        public static string Properties_ShowGroups
        {
            get
            {
                return GetResourceString("Properties_ShowGroups");
            }
        }
        public static string Properties_ExpandAllGroups
        {
            get
            {
                return GetResourceString("Properties_ExpandAllGroups");
            }
        }
        public static string Properties_SupportedEnvs
        {
            get
            {
                return GetResourceString("Properties_SupportedEnvs");
            }
        }
        public static string Properties_UnSupportedEnvs
        {
            get
            {
                return GetResourceString("Properties_UnSupportedEnvs");
            }
        }
        public static string Gp_Suggestions
        {
            get
            {
                return GetResourceString("Gp_Suggestions");
            }
        }
        public static string Suggestions_Info
        {
            get
            {
                return GetResourceString("Suggestions_Info");
            }
        }
        public static string Suggestions_On_Banner
        {
            get
            {
                return GetResourceString("Suggestions_On_Banner");
            }
        }
        public static string Suggestions_Try_Again
        {
            get
            {
                return GetResourceString("Suggestions_Try_Again");
            }
        }
        public static string Suggestions_Refresh
        {
            get
            {
                return GetResourceString("Suggestions_Refresh");
            }
        }
        public static string Gp_SemanticSearch
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch");
            }
        }
        public static string Gp_SemanticSearch_NoModel
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch_NoModel");
            }
        }
        public static string Gp_SemanticSearch_NoModel_Info1
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch_NoModel_Info1");
            }
        }
        public static string Gp_SemanticSearch_NoModel_Info2
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch_NoModel_Info2");
            }
        }
        public static string Gp_SemanticSearch_HasModel_but_Disabled
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch_HasModel_but_Disabled");
            }
        }
        public static string Gp_SemanticSearch_Enabled
        {
            get
            {
                return GetResourceString("Gp_SemanticSearch_Enabled");
            }
        }
        public static string Gp_Suggestions_enabled
        {
            get
            {
                return GetResourceString("Gp_Suggestions_enabled");
            }
        }
        public static string Gp_Suggestions_linkDisabled
        {
            get
            {
                return GetResourceString("Gp_Suggestions_linkDisabled");
            }
        }
        public static string Gp_Suggestions_OptionUnavailable
        {
            get
            {
                return GetResourceString("Gp_Suggestions_OptionUnavailable");
            }
        }
        public static string Gp_Suggestions_enabled_bulb
        {
            get
            {
                return GetResourceString("Gp_Suggestions_enabled_bulb");
            }
        }
        public static string DataInteroperabilityTitle
        {
            get
            {
                return GetResourceString("DataInteroperabilityTitle");
            }
        }
        public static string Gp_ToastInfo
        {
            get
            {
                return GetResourceString("Gp_ToastInfo");
            }
        }
        public static string Gp_Toast_Text
        {
            get
            {
                return GetResourceString("Gp_Toast_Text");
            }
        }
        public static string scriptEditor_Bold_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_Bold_Tooltip");
            }
        }
        public static string scriptEditor_BulletPoints_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_BulletPoints_Tooltip");
            }
        }
        public static string scriptEditor_ClearFormatting_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_ClearFormatting_Tooltip");
            }
        }
        public static string scriptEditor_Italic_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_Italic_Tooltip");
            }
        }
        public static string scriptEditor_LinkTooltip_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_LinkTooltip_Tooltip");
            }
        }
        public static string scriptEditor_Underline_Tooltip
        {
            get
            {
                return GetResourceString("scriptEditor_Underline_Tooltip");
            }
        }
        public static string pyt_access_question
        {
            get
            {
                return GetResourceString("pyt_access_question");
            }
        }
        public static string ScheduleLearnMoreWebtools
        {
            get
            {
                return GetResourceString("ScheduleLearnMoreWebtools");
            }
        }
        public static string ScheduleWebTool_title
        {
            get
            {
                return GetResourceString("ScheduleWebTool_title");
            }
        }
        public static string ScheduleWebtool_max_occurences_label
        {
            get
            {
                return GetResourceString("ScheduleWebtool_max_occurences_label");
            }
        }
        public static string ManagedScheduledWebtool
        {
            get
            {
                return GetResourceString("ManagedScheduledWebtool");
            }
        }
        public static string ScheduleWebtool_failure
        {
            get
            {
                return GetResourceString("ScheduleWebtool_failure");
            }
        }
        public static string ScheduleWebtool_progress
        {
            get
            {
                return GetResourceString("ScheduleWebtool_progress");
            }
        }
        public static string ScheduleWebtool_success
        {
            get
            {
                return GetResourceString("ScheduleWebtool_success");
            }
        }
        public static string ScheduleWebtool_error
        {
            get
            {
                return GetResourceString("ScheduleWebtool_error");
            }
        }
        public static string ScheduleWebtool_occurrence_error
        {
            get
            {
                return GetResourceString("ScheduleWebtool_occurrence_error");
            }
        }
        public static string ToolGeneralAttr_block_add_to_map
        {
            get
            {
                return GetResourceString("ToolGeneralAttr_block_add_to_map");
            }
        }
        public static string ToolGeneralAttr_credits
        {
            get
            {
                return GetResourceString("ToolGeneralAttr_credits");
            }
        }
        public static string ToolGeneralAttr_edit_session
        {
            get
            {
                return GetResourceString("ToolGeneralAttr_edit_session");
            }
        }
        public static string ToolGeneralAttr_input_data_change
        {
            get
            {
                return GetResourceString("ToolGeneralAttr_input_data_change");
            }
        }
        public static string ScheduleWebTool_button
        {
            get
            {
                return GetResourceString("ScheduleWebTool_button");
            }
        }
        /// <summary>
        /// The rewrite pass is applied here as well. Any "ArcGIS Pro" literal with word boundaries
        /// inside this value is replaced when the application name differs, in addresses as much as
        /// in plain text.
        /// </summary>
        public static string gp_propertypages_url
        {
            get
            {
                return GetResourceString("gp_propertypages_url");
            }
        }
        public static string gp_propertypages_parameterdescription
        {
            get
            {
                return GetResourceString("gp_propertypages_parameterdescription");
            }
        }
        public static string gp_hyperlink
        {
            get
            {
                return GetResourceString("gp_hyperlink");
            }
        }
        public static string ScheduleOnPortal
        {
            get
            {
                return GetResourceString("ScheduleOnPortal");
            }
        }
        public static string SchedulePortalRun
        {
            get
            {
                return GetResourceString("SchedulePortalRun");
            }
        }
        public static string Gp_OverwriteOptions
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptions");
            }
        }
        public static string Gp_OverwriteOptionsDesc
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsDesc");
            }
        }
        public static string Gp_OverwriteOptionsDefault
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsDefault");
            }
        }
        public static string Gp_OverwriteOptionsDefaultDesc
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsDefaultDesc");
            }
        }
        public static string Gp_OverwriteOptionsAppend
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsAppend");
            }
        }
        public static string Gp_OverwriteOptionsAppendDesc
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsAppendDesc");
            }
        }
        public static string Gp_OverwriteOptionsReplace
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsReplace");
            }
        }
        public static string Gp_OverwriteOptionsReplaceDesc
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsReplaceDesc");
            }
        }
        public static string Gp_OverwriteOptionsScreenTipDesc
        {
            get
            {
                return GetResourceString("Gp_OverwriteOptionsScreenTipDesc");
            }
        }
        public static string EndsOnBeforeBeginsOn
        {
            get
            {
                return GetResourceString("EndsOnBeforeBeginsOn");
            }
        }
        public static string DataInteropWorkspace_File_Missing
        {
            get
            {
                return GetResourceString("DataInteropWorkspace_File_Missing");
            }
        }
        public static string DataInteropEmbedWorkspace
        {
            get
            {
                return GetResourceString("DataInteropEmbedWorkspace");
            }
        }
        public static string DataInteropExportWorkspaceLabel
        {
            get
            {
                return GetResourceString("DataInteropExportWorkspaceLabel");
            }
        }
        public static string MBSuggest_NextTools
        {
            get
            {
                return GetResourceString("MBSuggest_NextTools");
            }
        }
        public static string MBSuggest_Enable
        {
            get
            {
                return GetResourceString("MBSuggest_Enable");
            }
        }
        public static string MBSuggest_NextToolsTip
        {
            get
            {
                return GetResourceString("MBSuggest_NextToolsTip");
            }
        }
        public static string MBProgress_Started
        {
            get
            {
                return GetResourceString("MBProgress_Started");
            }
        }
        public static string MBProgress_Completed
        {
            get
            {
                return GetResourceString("MBProgress_Completed");
            }
        }
        public static string MBProgress_Elapsed
        {
            get
            {
                return GetResourceString("MBProgress_Elapsed");
            }
        }
        public static string MBProgress_Information
        {
            get
            {
                return GetResourceString("MBProgress_Information");
            }
        }
        public static string MBProgress_Warning
        {
            get
            {
                return GetResourceString("MBProgress_Warning");
            }
        }
        public static string MBProgress_Error
        {
            get
            {
                return GetResourceString("MBProgress_Error");
            }
        }
        public static string gp_ExportSelection
        {
            get
            {
                return GetResourceString("gp_ExportSelection");
            }
        }
        public static string gp_ExportSelectionDesc
        {
            get
            {
                return GetResourceString("gp_ExportSelectionDesc");
            }
        }
        public static string gp_ExportSelectionDisabledText
        {
            get
            {
                return GetResourceString("gp_ExportSelectionDisabledText");
            }
        }
        public static string gp_OutputDataset
        {
            get
            {
                return GetResourceString("gp_OutputDataset");
            }
        }
        public static string MBProgress_Search
        {
            get
            {
                return GetResourceString("MBProgress_Search");
            }
        }
        public static string Gp_AddToMap
        {
            get
            {
                return GetResourceString("Gp_AddToMap");
            }
        }
        public static string Gp_AddToMap_Description
        {
            get
            {
                return GetResourceString("Gp_AddToMap_Description");
            }
        }
        public static string Gp_AddToMap_BackendDesc
        {
            get
            {
                return GetResourceString("Gp_AddToMap_BackendDesc");
            }
        }
        public static string toolDialog_GPT
        {
            get
            {
                return GetResourceString("toolDialog_GPT");
            }
        }
        public static string toolDialog_GPT_desc
        {
            get
            {
                return GetResourceString("toolDialog_GPT_desc");
            }
        }
        public static string toolDialog_MT
        {
            get
            {
                return GetResourceString("toolDialog_MT");
            }
        }
        public static string toolDialog_MT_desc
        {
            get
            {
                return GetResourceString("toolDialog_MT_desc");
            }
        }
        public static string toolDialog_T_info
        {
            get
            {
                return GetResourceString("toolDialog_T_info");
            }
        }
        public static string toolDialog_RunModes
        {
            get
            {
                return GetResourceString("toolDialog_RunModes");
            }
        }
        public static string MB_connect_header
        {
            get
            {
                return GetResourceString("MB_connect_header");
            }
        }
        public static string Validate
        {
            get
            {
                return GetResourceString("Validate");
            }
        }
        public static string BrowseInitialLocation
        {
            get
            {
                return GetResourceString("BrowseInitialLocation");
            }
        }
        public static string BrowseInitialLocation_option1
        {
            get
            {
                return GetResourceString("BrowseInitialLocation_option1");
            }
        }
        /// <summary>
        /// Like the other getters, this returns null when the key is missing from the resources,
        /// and the catch block keeps that from surfacing as an exception. A caller that needs
        /// non-null text must check for null itself.
        /// </summary>
        public static string BrowseInitialLocation_option2
        {
            get
            {
                return GetResourceString("BrowseInitialLocation_option2");
            }
        }
    }
}
