/*
 * Lets an AI assistant drive ModelBuilder: it opens or creates a model in a toolbox, adds layers,
 * data and geoprocessing tools to it, wires the new tool's inputs and outputs, and validates and
 * saves the model. OpenEditCreateModel must run first, because it stores the pane view model in
 * the static _mbViewModel, and the save, validate and add actions return an error while that field
 * is null. Engine work such as creating, pasting and connecting runs inside QueuedTask.Run, while
 * pane and diagram updates go through the WPF dispatcher; in test mode most dispatcher steps are
 * skipped. The static aiToolCache maps value strings and element names to model elements across
 * calls. The static blockInfiniteLoop counter caps how many model actions can run until the
 * extension is constructed again.
 */
#define PERFLOG
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder;
using ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.Grouping;
using ArcGIS.Desktop.Internal.Mapping;
using ESRI.ArcGIS.ItemIndex;
using MindFusion.Diagramming.Wpf;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Application = System.Windows.Application;
using FrameworkApplication = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxImage = System.Windows.MessageBoxImage;
using RefreshReason = ArcGIS.Desktop.GeoProcessing.ModelBuilderReportViewModel.RefreshReason;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    //Used for automating data processing by creating and running models.
    //ModelBuilder models can be used to automate data processing tasks for
    //geoprocessing workflows. Capabilities include: creating a model, opening a model,
    //adding geoprocessing tools in a model, saving a model, validating a model, adding
    //layers to a model, and adding data to a model.
    [Description("Used for automating data processing by creating and running models. ModelBuilder models can be used to automate data processing tasks for geoprocessing workflows. Capabilities include: creating a model, opening a model, adding geoprocessing tools in a model, saving a model, validating a model, adding layers to a model, and adding data to a model.")]
    internal class ModelBuilderAssistantExtension : AIAssistantExtension, IAIExecuteGPFunction
    {
        #region Overrides
        /// <summary>
        /// Returns the instruction text that getMBFile builds once, when the type is initialized,
        /// so every read gets the same cached string.
        /// </summary>
        public override string ModelInstructions
        {
            get
            {
                return modelBuilderAssistantSystemInformation;
            }
        }
        
        /// <summary>
        /// All of this state is static, so constructing an instance resets it for every caller: the
        /// element cache and node-tag list are emptied and the action budget returns to 128.
        /// </summary>
        internal ModelBuilderAssistantExtension()
        {
            aiToolCache.Clear();
            dItemsOld.Clear();
            blockInfiniteLoop = 128;
        }
        #endregion

        #region AI Functions

        #region Create

        /// <summary>
        /// Stores the opened or created model's pane in _mbViewModel, which the other model actions
        /// need. The name is checked against the regex first. The toolbox path is then resolved and
        /// checked, and the model is created on the engine thread if it is not already there.
        /// Finally the matching pane is found or created on the UI thread, activated and refreshed.
        /// In test mode a short random name replaces an empty one and no pane is opened.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Open, edit, or create a model in a toolbox.")]
        public static async Task<AIFunctionResult> OpenEditCreateModel(
            [Description("Name of the toolbox that contains the model to be opened, edited, or created. Leave empty to use default toolbox.")]
            string toolboxName = "",
            [Description("Name of the model to be opened, edited, or created. Leave empty to use default model. Create a model with default name. Must use ASCII characters only with no spaces. e.g. ^[A-Za-z_][A-Za-z0-9_]*$")]
            string modelName = "",
            [Description("A short alias to display the tool in the UI. Leave empty to use default display name.")]
            string displayName = "",
            [Description("A toolbox could have a toolset. The toolset acts like a folder to categorize many models.")]
            string categoryName = "")
        {
#pragma warning disable CA1416 // Validate platform compatibility
            // Every model action spends one unit from the shared budget of 128. Once it reaches
            // zero, each later call fails at once until the constructor resets the budget.
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            if (string.IsNullOrEmpty(modelName))
            {
                if (FrameworkApplication.TestMode)
                {
                    // The name becomes an underscore plus the first four characters of a GUID, for
                    // example "_3f2a", which the regex below accepts because it allows a leading
                    // underscore.
                    modelName = "_" + Guid.NewGuid().ToString().Substring(0, 4);
                }
                else
                {
                    // Default model (this should rarely happen must make some edits to the xml first.)
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Creates a model through the normal command, then takes whatever pane is
                        // now active as the model to edit. The function returns at once, so none
                        // of the toolbox checks below run on this path.
                        Commands.NewModel();
                        _mbViewModel = Commands.GetActiveMbPane();

                    });
                    return new AIFunctionResult($"A model name was not specified. A model with a default name was created.");
                }
            }

            // Validate model name: starts with letter, only ASCII letters, digits, underscores
            var regex = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");
            // The pattern needs the first character to be an ASCII letter or underscore and the
            // rest to be letters, digits or underscores. "Roads_2" passes; "2Roads" and "My Model"
            // fail.
            if (!regex.IsMatch(modelName))
            {
                return new AIFunctionError($"Invalid model name '{modelName}'. Must start with a letter and contain only ASCII characters, digits, or underscores, with no spaces.");
            }

            string modePath = string.Empty;         
            var toolboxFullPath = GetToolboxFullPath(toolboxName);
            // Any resolved path containing ".gdb" is rejected before the existence check, so
            // geodatabase toolboxes never reach the model processor.
            if(!string.IsNullOrEmpty(toolboxFullPath) && toolboxFullPath.Contains(".gdb"))
            {
                return new AIFunctionError("Geodatabase Toolboxes are not supported yet.");
            }
            // An empty toolbox name was already replaced by the project's default toolbox path, so
            // this check covers both the default path and a path the caller supplied.
            if (!System.IO.File.Exists(toolboxFullPath))
            {
                return new AIFunctionError($"Toolbox path '{toolboxFullPath}' does not exist");
            }

            bool newModelSuccess = await QueuedTask.Run(() =>
            {
                var processor = GeoprocessingModule.getIGPService().NewModelToolProcessor();
                // Existence is checked by the display name when one is given, otherwise by the
                // model name. The result of this check is what the task returns.
                bool modelExists = string.IsNullOrEmpty(displayName) ? Convert.ToBoolean(processor.FileAlreadyExists(toolboxFullPath, modelName)) : Convert.ToBoolean(processor.FileAlreadyExists(toolboxFullPath, displayName));
                if (!modelExists)
                {
                    if (string.IsNullOrEmpty(displayName))
                    {
                        // With no alias given, the model's display name is the same as its name.
                        displayName = modelName;
                    }
                    var result = processor.New(toolboxFullPath, categoryName, modelName, displayName);
                    if (!string.IsNullOrEmpty(result))
                    {
                        try
                        {
                            // The processor returns XML whose root carries the final name and path
                            // of the new model. These override the local values. If parsing fails,
                            // both keep their earlier values, and modePath stays empty.
                            var modelFile = XDocument.Parse(result);
                            modelName = modelFile.Root.Attribute("name")?.Value;
                            modePath = modelFile.Root.Attribute("path")?.Value;
                        }
                        catch (Exception) { }
                    }
                }
                // The processor is shut down inside the queued task, after both the existence
                // check and any creation have used it.
                processor.Shutdown();
                return modelExists;
            });

            // An empty path means either that the model already existed or that the creation XML
            // gave no path. If it existed, the path is rebuilt from toolbox, category and name;
            // otherwise the call reports failure.
            if(string.IsNullOrEmpty(modePath))
            {
                if (newModelSuccess)
                {
                    modePath = GetModelPath(modelName, toolboxFullPath, categoryName);
                }
                else
                {
                    return new AIFunctionError($"Model '{modelName}' failed to create.");
                }
            }

            if (FrameworkApplication.TestMode)
            {
                return new AIFunctionResult($"Model '{modelName}' exists and was opened.");
            }
            else
            {
                // The pane work must run on the UI thread. Awaiting the dispatcher's returned task
                // makes this method finish only after the pane has loaded and refreshed.
                return await Application.Current.Dispatcher.Invoke(async () =>
                {
                    var panes = ArcGIS.Desktop.Framework.FrameworkApplication.Panes.Find("esri_geoprocessing_modelBuilderPane");
                    // An already-open ModelBuilder pane is reused when its path equals the model
                    // path, ignoring case. This avoids opening a second pane for the same model.
                    _mbViewModel = panes.FirstOrDefault(it => string.Equals((it as ModelBuilderPaneViewModel)?.GetPath(), modePath, StringComparison.OrdinalIgnoreCase)) as ModelBuilderPaneViewModel;
                    if (_mbViewModel == null)
                    {
                        _mbViewModel = ModelBuilderPaneViewModel.CreatePane(modePath, categoryName, false);
                    }
                    // Waits for the pane to finish loading, with a limit of 5000, before it is
                    // activated and refreshed.
                    await _mbViewModel.WaitForPaneLoadedAsync(5000);
                    _mbViewModel.Activate();
                    ArcGIS.Desktop.Framework.FrameworkApplication.ActivateTab("esri_geoprocessing_MBHomeTab");
                    await _mbViewModel.RefreshModelAsync();
                    return new AIFunctionResult($"Model '{modelName}' exists and was opened.");
                });
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }
        #endregion


        #region Edit
        /// <summary>
        /// Only use this when you want to save the edit on an existing model.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Save a ModelBuilder model. MUST always run OpenEditCreateModel prior to running this. After all \"GP_\" tools are added you may use this.")]
        public static async Task<AIFunctionResult> SaveModel()
        {
#pragma warning disable CA1416 // Validate platform compatibility
            // Uses the same shared action budget and the same _mbViewModel precondition as the
            // other model actions.
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            if (_mbViewModel == null)
            {
                return new AIFunctionError("Model to save is unknown.");
            }

            // In test mode the view model saves directly on the engine thread. Otherwise the Save
            // command runs on the UI thread. Either way, the success text is returned without
            // inspecting any outcome.
            if (FrameworkApplication.TestMode)
            {
                return await QueuedTask.Run(() =>
                {
                    _mbViewModel?.SaveModel(false);
                    return new AIFunctionResult("Model is saved.");
                });
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Commands.SaveModel();
                });
                return new AIFunctionResult("Model is saved.");
            }
#pragma warning restore CA1416 // Validate platform compatibility
        }


        /// <summary>
        /// Only use this when you want to validate on an existing model.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Validate a ModelBuilder model. MUST always run OpenEditCreateModel prior to running this. After all \"GP_\" tools are added you may use this.")]
        public static async Task<AIFunctionResult> ValidateModel()
        {
            // Shares the action budget and requires the pane that OpenEditCreateModel stored.
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            if (_mbViewModel == null)
            {
                return new AIFunctionError("Model to validate is unknown.");
            }

            if (FrameworkApplication.TestMode)
            {
                return await QueuedTask.Run(async () =>
                {
                    // The null-conditional call falls back to a completed task, so the await still
                    // finishes if the pane reference is null inside the queued task.
                    await (_mbViewModel?.ValidateModelAsync(true, true) ?? Task.CompletedTask);
                   return new AIFunctionResult("Model is validated.");
                });
            }
            else
            {
                // Outside test mode, validation goes through the Validate command on the UI
                // thread. The success text is returned straight after the command is invoked.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Commands.ValidateModel();
                });
                return new AIFunctionResult("Model is validated.");
            }
        }
        #endregion

        #region Adding items
        /// <summary>
        /// Only use this when you want to add layers to an existing model.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Only use this when the layers are not related to a \"GP_<name-of-tool>\" tool. Add all map layers or tables to a model after it is opened that match the regEx and not already added by the \"GP_<name-of-tool>\" tool.")]
        public static async Task<AIFunctionResult> AddLayerOrTablesToModel(
            [Description("Will search the map for layers or tables using this regEx. for multiples use \"|\"")]
            string regExPatternMatch,
            [Description("List of expected layers names. format [\"\"]")]
            string[] layerNames)
        {
            // Also consumes one unit of the shared action budget before any other check.
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            if (_mbViewModel == null)
            {
                return new AIFunctionError("Model is unknown.");
            }

            // The pane is activated before its map view is read, and that map view is what the
            // layer search below runs against.
            _mbViewModel.Activate();

            if (_mbViewModel?.MapView == null)
            {
                return new AIFunctionError("Model has no active map, so adding a layer is not appropriate.");
            }

            List<string> layerUriList = new List<string>();
            List<string> layerNameList = new List<string>();

            // Returns (name, uri) pairs for the map layers and tables that match the pattern or
            // the expected names. The URIs are what get pasted; the names are only used in the
            // reply text.
            var relatedLayersAndTables = await AIUtilities.RelevantLayerAndTableSearch(_mbViewModel?.MapView, regExPatternMatch, layerNames, false);
            foreach (var (itemName, itemUri) in relatedLayersAndTables)
            {
                layerUriList.Add(itemUri);
                layerNameList.Add(itemName);
            }

            string errorMessage = "No layers were added to the ModelBuilder model";
            if (layerUriList.Count > 0)
            {
                // The insertion point is read on the UI thread because it belongs to the pane view
                // model. In test mode it stays at (0, 0).
                double x = 0;
                double y = 0;
                if (!FrameworkApplication.TestMode)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        x = _mbViewModel.ElementInsertPos.X;
                        y = _mbViewModel.ElementInsertPos.Y;
                    });
                }
                string xmlcontent = await QueuedTask.Run(() =>
                {
                    // All matching URIs are pasted in one call, separated by NUL characters; two
                    // layers give "uriA\0uriB". The processor answers with XML that describes the
                    // new elements.
                    string toolXMLContent = _mbViewModel._processor?.PasteData(2, string.Join("\0", layerUriList), x, y);
                    if (string.IsNullOrEmpty(toolXMLContent))
                    {
                        return toolXMLContent;
                    }
                    var doc = XDocument.Parse(toolXMLContent);
                    if (doc.Root != null)
                    {
                        // Each new element is registered in the shared cache under its own name,
                        // so later tool calls can find it by that name. TryAdd leaves an existing
                        // entry with the same key unchanged.
                        foreach (var item in doc.Descendants("newelement"))
                        {
                            var nameAtt = item.Attribute("name");
                            if (nameAtt != null && !string.IsNullOrEmpty(nameAtt.Value))
                            {
                                string elementName = nameAtt.Value;
                                var toolCacheItem = new AIToolCacheItem
                                {
                                    ElementTag = elementName
                                };
                                aiToolCache.TryAdd(elementName, toolCacheItem);
                            }
                        }

                    }
                    return toolXMLContent;
                });

                // The pane may have closed while the paste ran on the engine thread, so a disposed
                // pane or an empty paste result ends the call with an error.
                if (_mbViewModel._disposed || string.IsNullOrEmpty(xmlcontent))
                {
                    return new AIFunctionError(errorMessage);
                }

                if (!FrameworkApplication.TestMode)
                {
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        // Draws the pasted elements at the current insertion point, marks the
                        // model as unsaved through _dirty, and refreshes the pane.
                        await _mbViewModel.UpdateGraphAsync(xmlcontent, _mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y, true);
                        _mbViewModel._dirty = true;
                        await _mbViewModel.RefreshModelAsync();
                    });
                }

                return new AIFunctionResult($"Successfully added:'{string.Join("', '", layerNameList)}' layers");
            }

            // When no layer matched, the reply is a normal result that carries the "no layers"
            // text, unlike a failed paste, which returns an error.
            return new AIFunctionResult(errorMessage);
        }

        /// <summary>
        /// Only use this when you want to add data to an existing model.
        /// </summary>
        [AIAssistantFunction()]
        [Description("Only use this when these data are not related to a \"GP_<name-of-tool>\" tool or found in a layer. If indexing is available, you can add data to a model after it is opened.")]
        public static async Task<AIFunctionResult> AddDataToModel(
            [Description("Data to be added to the model.")]
            AIItemInfo itemInfo)
        {
            // Like the other model actions, this checks the shared budget and then the stored
            // pane.
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            if (_mbViewModel == null)
            {
                return new AIFunctionError("Model to validate is unknown.");
            }
            // Test with item index.
            ItemInfoValue iiv = itemInfo.ToItemInfoValue();
            ItemCacheFactory.Current.CreateCachedProjectItem(iiv, false);

            string errorMessage = "No layers were added to the ModelBuilder model";

            double x = 0;
            double y = 0;
            if (!FrameworkApplication.TestMode)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    x = _mbViewModel.ElementInsertPos.X;
                    y = _mbViewModel.ElementInsertPos.Y;
                });
            }
            string xmlcontent = await QueuedTask.Run(() =>
            {
                // Pastes the item's catalog path at the insertion point. Any new elements are
                // recorded in aiToolCache under their names, the same way AddLayerOrTablesToModel
                // records them.
                string toolXMLContent = _mbViewModel._processor?.PasteData(2, string.Join("\0", iiv.catalogPath), x, y);
                if (string.IsNullOrEmpty(toolXMLContent))
                {
                    return toolXMLContent;
                }
                var doc = XDocument.Parse(toolXMLContent);
                if (doc.Root != null)
                {
                    foreach (var item in doc.Descendants("newelement"))
                    {
                        var nameAtt = item.Attribute("name");
                        if (nameAtt != null && !string.IsNullOrEmpty(nameAtt.Value))
                        {
                            string elementName = nameAtt.Value;
                            var toolCacheItem = new AIToolCacheItem
                            {
                                ElementTag = elementName
                            };
                            aiToolCache.TryAdd(elementName, toolCacheItem);
                        }
                    }

                }
                return toolXMLContent;
            });

            // Unlike AddLayerOrTablesToModel, a failed paste here returns a normal result that
            // carries the error text, not an AIFunctionError.
            if (_mbViewModel._disposed || string.IsNullOrEmpty(xmlcontent))
            {
                return new AIFunctionResult(errorMessage);
            }

            if (!FrameworkApplication.TestMode)
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await _mbViewModel.UpdateGraphAsync(xmlcontent, _mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y, true);
                    _mbViewModel._dirty = true;
                    await _mbViewModel.RefreshModelAsync();
                });
            }

            // Catalog paths that start with "CIMPATH" (compared in upper case) are reported by the
            // item's name; any other path is reported as it is. For example,
            // "cimpath=map/roads.json" is reported as the item name.
            return new AIFunctionResult($"Successfully added:'{(iiv.catalogPath.ToUpper().StartsWith("CIMPATH") ? iiv.name : iiv.catalogPath)}' data");
        }
        #endregion

        /// <summary>
        /// Adds one geoprocessing tool to the stored model and fills its parameters from values,
        /// where "toolPath" names the tool. The diagram is snapshotted first, and the tool is
        /// pasted and drawn. Its filled input and output elements are then recorded in aiToolCache,
        /// and cached links are connected to it. Finally the model is validated, the change is
        /// pushed as an undoable operation, the new nodes are laid out and the pane is refreshed. A
        /// disposed pane at any checkpoint ends the call with an error.
        /// </summary>
        public async Task<AIFunctionResult> InvokeGeoprocessingTool(Dictionary<string, object> values)
        {
#pragma warning disable CA1416 // Validate platform compatibility
            if (blockInfiniteLoop <= 0)
            {
                return new AIFunctionError("You are in an infinite loop or have reached action capacity for a single ask.");
            }
            blockInfiniteLoop--;

            string specialHintForOutputChaining = string.Empty;
            if (_mbViewModel == null)
            {
                return await Task.FromResult(new AIFunctionError("Failed to add tools to model."));
            }
            // The diagram is read and saved to a string below, so the call stops early while the
            // pane has not rendered it yet.
            if (_mbViewModel.diagram == null)
            {
                return await Task.FromResult(new AIFunctionError("The model diagram is not completely rendered. Ask user to try one more time after it renders."));
            }

            // A null dictionary yields an empty tool path and an error here. This is why the later
            // reads of values need no null check.
            string toolPath = values?.TryGetValue("toolPath", out var value) == true ? value.ToString() : string.Empty;
            if (string.IsNullOrEmpty(toolPath))
            {
                return await Task.FromResult(new AIFunctionError("Failed to add tools to model because toolPath is empty."));
            }

            // This key is dropped before the size check and before values goes to parameter
            // filling and the reply's JSON, so it never counts as a tool parameter.
            if (values?.ContainsKey("<AddDelayedResultSession") == true)
            {
                values.Remove("<AddDelayedResultSession");
            }

            // Any tool path containing "iterate", ignoring case, triggers an engine-side count of
            // existing iterators. When one already exists, the call returns a normal result with
            // the one-iterator message. If the check throws, the exception is swallowed and the
            // tool is still added.
            if(toolPath.ToLower().Contains("iterate"))
            {
                try
                {
                    var iterateErrorMsgResult = await QueuedTask.Run(() =>
                    {
                        if (_mbViewModel._processor.GetHasIterator() >= 1)
                        {
                            return new AIFunctionResult($"ModelBuilder only allows one iterator per model. {toolPath}");
                        }
                        return null;
                    });

                    if (iterateErrorMsgResult != null)
                    {
                        return iterateErrorMsgResult;
                    }
                }
                catch { }
            }

            // Starts a performance metric named after this method on the pane's log.
            _mbViewModel._PerfLog.MetricStart(nameof(InvokeGeoprocessingTool));

            List<string> before = new List<string>();
            // This string copy of the diagram is compared after validation to decide whether an
            // undoable change must be recorded.
            var diagramGraphOld = _mbViewModel.diagram.SaveToString();
            string elementName = string.Empty;

            _mbViewModel.IsNewModel = false;
            try
            {
                string toolXMLContent = await QueuedTask.Run(() =>
                {
                    // The engine pastes the tool at (0, 0). The drawing step below then places the
                    // returned XML at the pane's insertion point instead.
                    return _mbViewModel._processor?.PasteData(3, toolPath, 0, 0);
                });

                if (_mbViewModel._disposed)
                {
                    return new AIFunctionError($"'{toolPath}' tool was not added to the ModelBuilder model");
                }
                
                if (!FrameworkApplication.TestMode)
                {
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        // These node tags are taken before the tool is pasted. They are later
                        // compared with the final tags to find the nodes this call added.
                        before = _mbViewModel.diagram.Nodes?.Select(i => i?.Tag?.ToString())?.ToList();
                        await _mbViewModel.UpdateGraphAsync(toolXMLContent, _mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y, true);
                    });
                }

                // A count of 1 means only "toolPath" is left, so the tool stays on the diagram
                // with defaults and no parameter filling or linking happens.
                if (values.Count == 1)
                {
                    return new AIFunctionResult($"'{toolPath}' was added to the ModelBuilder model with no parameters.");
                }

                if (string.IsNullOrEmpty(toolXMLContent))
                {
                    return new AIFunctionError($"'{toolPath}' was not tool was added to the ModelBuilder model.");
                }
                
                var doc = XDocument.Parse(toolXMLContent);
                // Takes the first new element's name as the tool's element id. If the element or
                // attribute is missing, the exception is caught below and an error is returned.
                elementName = doc.Root.Element("newelement").Attribute("name").Value;
            }
            catch
            {
                return new AIFunctionError($"'{toolPath}' was not tool was added to the ModelBuilder model.");
            }

            _mbViewModel.Activate();

            // Fill popup properties.
            // This will fill in most of the parameters but we will fill only strings/doubles/longs/booleans below.
            string xmlcontent = await _mbViewModel.PopulateToolWithAI(elementName, values);
            if (_mbViewModel._disposed || string.IsNullOrEmpty(xmlcontent))
            {
                return new AIFunctionError($"'{toolPath}' tool was not added to the ModelBuilder model");
            }
            var xml = XDocument.Parse(xmlcontent);

            // Add inputs/output xml elements
            var result = AddInputOrOutputElements(elementName, xml);
            // Each entry holds the tool's element id, the parameter name and the name of the model
            // element bound to that parameter.
            var inputElementsList = result.inputElements;
            var outputElementsList = result.outputElements;

            // Connect inputs
            foreach (var item in inputElementsList)
            {
                // A "<<"-prefixed key holds the value as first given for that parameter. The cache
                // entry is keyed by that value string, so a later lookup by the same text, for
                // example "Roads", finds this input element. TryAdd keeps an earlier entry with
                // the same key.
                if (values.TryGetValue("<<" + item.parameterName, out var originalvalue))
                {
                    if (!string.IsNullOrEmpty(originalvalue?.ToString()))
                    {
                        string aiDisplayValue = originalvalue.ToString();
                        var toolCacheItem_i = new AIToolCacheItem
                        {
                            ElementTag = item.elementName,
                            AIOriginalValue = originalvalue?.ToString(),
                        };
                        aiToolCache.TryAdd(aiDisplayValue, toolCacheItem_i);
                        continue;
                    }
                }
                // Sometimes Chat returns entire parameter name like ModelName set to ClassifyPointCloudUsingTrainingData
                if (values.TryGetValue(item.parameterName, out var currentValue))
                {
                    if (!string.IsNullOrEmpty(currentValue?.ToString()))
                    {
                        string aiDisplayValue = currentValue.ToString();
                        var toolCacheItem_i = new AIToolCacheItem
                        {
                            ElementTag = item.elementName,
                            AIOriginalValue = originalvalue?.ToString(),
                        };
                        aiToolCache.TryAdd(aiDisplayValue, toolCacheItem_i);
                        continue;
                    }
                }
                // We did not find a original value in the request and nothing is set to it, so ignore it.
                var toolCacheItem = new AIToolCacheItem
                {
                    ElementTag = item.elementName,
                    AIOriginalValue = item.elementName,
                };
                // With no usable value, the key is the tool id joined to the element name, for
                // example "Buffer" and "Buffer_Output" giving "BufferBuffer_Output", so the
                // element can still be found.
                aiToolCache.TryAdd(item.toolTag + item.elementName, toolCacheItem);
            }

            // Connect outputs
            foreach (var item in outputElementsList)
            {
                // Outputs follow the same three-way keying as inputs: the original value, then the
                // plain value, then tool id plus element name.
                if (values.TryGetValue("<<" + item.parameterName, out var originalvalue))
                {
                    if (!string.IsNullOrEmpty(originalvalue?.ToString()))
                    {
                        string aiDisplayValue = originalvalue.ToString();
                        var toolCacheItem_o = new AIToolCacheItem
                        {
                            ElementTag = item.elementName,
                            AIOriginalValue = originalvalue?.ToString(),
                        };
                        aiToolCache.TryAdd(aiDisplayValue, toolCacheItem_o);
                        continue;
                    }
                }
                if (values.TryGetValue(item.parameterName, out var currentValue))
                {
                    if (!string.IsNullOrEmpty(currentValue?.ToString()))
                    {
                        string aiDisplayValue = currentValue.ToString();
                        var toolCacheItem_o = new AIToolCacheItem
                        {
                            ElementTag = item.elementName,
                            AIOriginalValue = originalvalue?.ToString(),
                        };
                        aiToolCache.TryAdd(aiDisplayValue, toolCacheItem_o);
                        continue;
                    }
                }
                // We did not find a original value in the request and nothing is set to it, so ignore it.
                specialHintForOutputChaining += $"Use {item.toolTag} tool's output value to link to the next tool's input value if you want to chain tools together: '{item.toolTag}{item.elementName}'";

                var toolCacheItem = new AIToolCacheItem
                {
                    ElementTag = item.elementName,
                    AIOriginalValue = item.elementName,
                };
                aiToolCache.TryAdd(item.toolTag + item.elementName, toolCacheItem);
            }

            if (!FrameworkApplication.TestMode)
            {
                RefreshReason refreshReason = RefreshReason.SchemaEdit;
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    // Redraws the tool with its filled parameters at the insertion point.
                    var newRefreshReason = await _mbViewModel.UpdateGraphAsync(xmlcontent, _mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y,true);
                    refreshReason = newRefreshReason;
                });
            }

            if (_mbViewModel._disposed)
            {
                return new AIFunctionError($"'{toolPath}' tool was not added to the ModelBuilder model");
            }

            // Connecting input parameters in aiToolCache after values are filled.
            foreach (var item in aiToolCache)
            {
                // Try to match wanted value string wirh AI values by matching IDs to add additional links to the model.
                if (item.Value.ToolParameterName != null)
                {
                    string linkedXml = await QueuedTask.Run(() =>
                    {
                        // The engine connects the cached element to the new tool element and
                        // returns XML for the link. That XML is drawn with the final flag set to
                        // false, unlike the earlier paste updates.
                        return _mbViewModel._processor?.ConnectElements(item.Value.ElementTag, elementName, item.Value.ToolParameterName, 101);
                    });
                    if (_mbViewModel._disposed)
                    {
                        return new AIFunctionError($"'{toolPath}' tool was not added to the ModelBuilder model");
                    }    
                    if (!FrameworkApplication.TestMode)
                    {
                        await Application.Current.Dispatcher.Invoke(async () =>
                        {
                            await _mbViewModel.UpdateGraphAsync(linkedXml, _mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y, false);
                        });
                    }
                    item.Value.ToolParameterName = null;
                }
            }

            if (_mbViewModel._disposed)
            {
                return new AIFunctionError($"'{toolPath}' tool was not added to the ModelBuilder model");
            }

            if (!FrameworkApplication.TestMode)
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    // Validates first so the diagram string reflects the final model. A changed
                    // diagram is stored and pushed to the pane's operation manager as one
                    // schema-edit operation that can be undone. An unchanged diagram has its
                    // placeholder data id 0 discarded. Any failure here shows the modify-failed
                    // message box instead of throwing.
                    await _mbViewModel.ValidateModelAsync(false, false);
                    string diagramGraphNew = _mbViewModel.diagram.SaveToString();
                    try
                    {
                        ulong diagramDataOld = 0;
                        if (diagramGraphNew != diagramGraphOld)
                        {
                            ulong diagramDataNew = await _mbViewModel.StoreDiagramAsync();
                            var diagramChanges = new ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder.DialogChangesOperation(_mbViewModel, diagramGraphNew, diagramDataNew, diagramGraphOld, diagramDataOld, elementName, RefreshReason.SchemaEdit);
                            await _mbViewModel.OperationManager.DoAsync(diagramChanges);
                        }
                        else
                        {
                            await _mbViewModel.DiscardDiagramsAsync(new ulong[] { diagramDataOld });
                        }
                    }
                    catch (Exception)
                    {
                        DialogManager.ShowMessageBox(GpResources.ModifyFailed,
                            String.Empty, MessageBoxButton.OK, MessageBoxImage.Question);
                    }

                    // Clears the editing-model-tool state, then reads the tags of the nodes now on
                    // the diagram.
                    ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_geoprocessing_EditingModelTool");
                    var after = _mbViewModel.diagram.Nodes?.Select(i => i.Tag.ToString());
                    // When the diagram had no nodes before the paste, the whole model is laid out. Otherwise
                    // only the new nodes are laid out, so the user's existing arrangement is kept.
                    if (before?.Any() == false)
                    {
                        await _mbViewModel.AutoLayoutAsync(true);
                    }
                    else if (_mbViewModel.diagram.Nodes?.Count > 0)
                    {
                        var groupLocal = new MBGroupNode(new System.Windows.Rect(_mbViewModel.ElementInsertPos.X, _mbViewModel.ElementInsertPos.Y, 100, 100), _mbViewModel.diagram, _mbViewModel.CreateNewGroupName(string.Empty));
                        double offset = 0;
                        foreach (var node in _mbViewModel.diagram.Nodes.Where(it => dItemsOld != null && dItemsOld.Count > 0 && !dItemsOld.Contains(it.Tag)))
                        {
                            node.Bounds = new System.Windows.Rect(_mbViewModel.ElementInsertPos.X + offset, _mbViewModel.ElementInsertPos.Y + offset, node.Bounds.Width, node.Bounds.Height);
                            offset += 20;
                            groupLocal.Add(node);
                        }
                        if (groupLocal != null)
                        {
                            _mbViewModel.diagram.Nodes.Add(groupLocal);
                            await _mbViewModel.AutoLayoutGroupAsync(groupLocal, false);
                            _mbViewModel.diagram.Nodes.Remove(_mbViewModel.diagram.FindNodeById(groupLocal.Id));
                        }
                    }
                    if (after != null)
                    {
                        // Tags that appeared since the snapshot are appended to dItemsOld, so
                        // later calls can tell them apart from nodes created afterwards.
                        dItemsOld.AddRange(after.Except(before));
                    }
                    _mbViewModel._dirty = true;
                    await _mbViewModel.RefreshModelAsync();
                });
            }


            // The reply echoes every remaining value as JSON and appends any output-chaining
            // hints, which lets the caller reuse output keys in the next tool call.
            return new AIFunctionResult($"'{toolPath}' was added to the ModelBuilder model with these parameters: {(values.Count > 0 ? JsonSerializer.Serialize(values) : "")} {specialHintForOutputChaining}");
        }

        #region Geoprocessing Operations
        /// <summary>
        /// Forwards the search to the shared tool search with the flag set to true. This does not
        /// draw on the action budget.
        /// </summary>
        public Task<List<IGPItemInfo>> SearchGeoprocessingTool(string searchText, int topk)
        {
            return AssistantExtensionUtilities.SearchTool(searchText, true, topk);
        }
        #endregion

#pragma warning restore CA1416 // Validate platform compatibility
        #endregion

        #region Helpers
        /// <summary>
        /// Reads the children of &lt;inputelements&gt; and &lt;outputelements&gt; in the
        /// populated-tool XML and tags each one with the tool's element id. Children with empty
        /// text are skipped, and a child without a parameterName attribute throws. For example,
        /// &lt;inputelements&gt;&lt;e
        /// parameterName="in_features"&gt;Roads&lt;/e&gt;&lt;/inputelements&gt; gives the input
        /// entry (tool id, "in_features", "Roads"). A missing section yields an empty list.
        /// </summary>
        private static (List<(string toolTag, string parameterName, string elementName)> inputElements, List<(string toolTag, string parameterName, string elementName)> outputElements) AddInputOrOutputElements(string elementTag, XDocument xml)
        {
            var inputElements = new List<(string toolTag, string parameterName, string elementName)>();
            var outputElements = new List<(string toolTag, string parameterName, string elementName)>();
            if (xml.Root.Elements()?.Any() == true)
            {
                foreach (var element in xml.Root.Element("inputelements")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        inputElements.Add((elementTag, element.Attribute("parameterName").Value, element.Value));
                    }
                }
                foreach (var element in xml.Root.Element("outputelements")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    if (!string.IsNullOrEmpty(element.Value))
                    {
                        outputElements.Add((elementTag, element.Attribute("parameterName").Value, element.Value));
                    }
                }
            }
            return (inputElements, outputElements);
        }

        /// <summary>
        /// An empty name means the project's default toolbox path. Any other value is used as the
        /// path unchanged, so callers must pass a full toolbox path.
        /// </summary>
        private static string GetToolboxFullPath(string toolboxName)
        {
            if (string.IsNullOrEmpty(toolboxName))
            {
                return ArcGIS.Desktop.Core.Project.Current.DefaultToolboxPath;
            }
            return toolboxName;
        }

        /// <summary>
        /// Joins toolbox, optional category and model name with the platform separator. For
        /// example, "Box.atbx", "Tools" and "Clip1" give "Box.atbx\Tools\Clip1", and an empty
        /// category gives "Box.atbx\Clip1".
        /// </summary>
        private static string GetModelPath(string modelName, string toolboxName, string categoryName)
        {
            string modelPath = toolboxName;
            if (!string.IsNullOrEmpty(categoryName))
            {
                modelPath = System.IO.Path.Combine(modelPath, categoryName);
            }
            modelPath = System.IO.Path.Combine(modelPath, modelName);
            return modelPath;
        }

        /// <summary>
        /// Builds the fixed instruction text that tells the assistant the order of calls: open the
        /// model once, prefer tool additions, and use the layer and data additions at most once.
        /// </summary>
        private static string getMBFile()
        {
            return "\r\nDOMAIN ROLE \r\nTry your best to fill in the tool's parameters from the user's request.\r\n\r\nFLOW (Strict)\r\n1. You must run OpenEditCreateModel ONLY once to initialize.\r\n2. Always prefer to use \"GP_<name-of-tool>\" with as many values that can be identified within the user's request.\r\n3. Never prefer AddLayerOrTablesToModel over a \"GP_<name-of-tool>\" ONLY USE ONCE OR NEVER\r\n4. Never prefer AddDataToModel over a \"GP_<name-of-tool>\" or AddLayerOrTablesToModel ONLY USE ONCE OR NEVER\r\n5. Handling compound user requests:\r\n- The user can ask for multiple actions in a single request, and you should strictly follow the above order. 1. OpenEditCreateModel, 2. Fill in all available parameters for \"GP_<name-of-tool>\", 3 & 4. If the user did not define a logical connection to the data they wanted to add into the tool.\r\n- For adding tools, layers, or data to the model, understand that the current request might have a dependency on the previous request, use your best judgement for determining parameters in these cases.\r\n\r\nFollow this flow in the precise order and preferences.\r\n";
        }
        #endregion

        private static string modelBuilderAssistantSystemInformation = getMBFile();
        /// <summary>
        /// Shared across all calls and instances. Keys are value strings, element names or
        /// tool-id-plus-element keys, and each value holds the model element tag that later tool
        /// calls link to.
        /// </summary>
        internal static readonly Dictionary<string, AIToolCacheItem> aiToolCache = new Dictionary<string, AIToolCacheItem>();
        /// <summary>
        /// The pane that OpenEditCreateModel opened or created. Every other model action reads it
        /// and fails while it is null.
        /// </summary>
        private static ModelBuilderPaneViewModel _mbViewModel = null;
        /// <summary>
        /// Tags of diagram nodes that earlier tool additions created. They are excluded from the
        /// staggered group layout.
        /// </summary>
        private static List<string> dItemsOld = new List<string>();
        /// <summary>
        /// Remaining number of model actions. Each guarded function decrements it, and the
        /// constructor resets it to 128.
        /// </summary>
        private static int blockInfiniteLoop = 128;
    }
}
