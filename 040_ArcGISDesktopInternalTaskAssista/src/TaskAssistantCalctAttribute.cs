/*
 * Holds one task step that calculates a field over selected features, read from and written to XML
 * attributes, checked before use and run with the Calculate Field geoprocessing tool. Execute
 * resolves the layer key to a map member path through the current symbol table, takes the live map
 * selection or a named selection set, narrows it to that layer, fills named attribute set tokens
 * into the expression and builds a command element from which GpOptions supplies the tool path and
 * parameters. Validate and HasError share the same checks, and the expression check learns its
 * result through a PropertyChanged handler that sets ExpressionValidationError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Windows.Input;
using System.ComponentModel;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.TaskAssistant;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    // Inside the namespace, Editing would name ArcGIS.Desktop.Internal.Editing; the step's attribute is the editing one.
    using Editing = ArcGIS.Desktop.Editing;
    using FieldType = ArcGIS.Core.Data.FieldType;
    using GpEmbeddedViewModel = ArcGIS.Desktop.Internal.TaskAssistant.Designer.GpEmbeddedViewModel;
    /// <summary>
    /// Failure from Execute is reported through Failed and ErrorMessage rather than exceptions, so
    /// callers must read those after awaiting it.
    /// </summary>
    internal class TaskAssistantCalctAttribute : TaskAssistantXMLObject
    {
        private string _selName;
        private string _mapMemberKey;
        private string _fieldName;
        private string _expression;
        private string _codeBlock;
        private LabelExpressionEngine? _labelExpressionEngine;
        /// <summary>
        /// Filled by Execute from the symbol table only when the layer key is found there;
        /// otherwise it keeps whatever it held before.
        /// </summary>
        private string _CIMPathMapMember;

        /// <summary>
        /// Both are reset at the start of every Execute, so they describe only the latest run.
        /// </summary>
        private bool _failed;
        private string _errorMessage;
        /// <summary>
        /// HasInvalidExpression writes this field directly to clear it without raising a
        /// notification, while the handler sets it through the property.
        /// </summary>
        private bool _expressionError;
        public string SelectionName { get { return _selName; } internal set { _selName = value; } }
        public string MapMemberKey { get { return _mapMemberKey; } internal set { _mapMemberKey = value; } }
        public string FieldName { get { return _fieldName; } internal set { _fieldName = value; } }
        public string Expression { get { return _expression; } internal set { _expression = value; } }
        public string CodeBlock { get { return _codeBlock; } internal set { _codeBlock = value; } }
        public LabelExpressionEngine? LabelExpressionEngine { get { return _labelExpressionEngine; } internal set { _labelExpressionEngine = value; } }
        public bool Failed { get { return _failed; } }
        public string ErrorMessage { get { return _errorMessage; } }
        public bool ExpressionValidationError
        {
            get { return _expressionError; }
            // SetProperty raises the change notification named "ExpressionValidationError" for
            // bound views.
            set { SetProperty(ref _expressionError, value, "ExpressionValidationError"); }
        }

        /// <summary>
        /// Strings start empty rather than null, so a default instance can be written by AsXElement
        /// without passing a null attribute value.
        /// </summary>
        internal TaskAssistantCalctAttribute()
        {
            _selName = "";
            _mapMemberKey = "";
            _fieldName = "";

            _expression = "";
            _codeBlock = "";
        }

        public TaskAssistantCalctAttribute(XElement p) : this()
        {
            // A null element leaves every value at its empty default.
            if(p == null)
            {
                return;
            }

            _selName = ReadString(p, "inputSet");
            _mapMemberKey = ReadString(p, "layer");
            _fieldName = ReadString(p, "fieldName");

            _expression = ReadString(p, "expression");
            _codeBlock = ReadString(p, "codeBlock");
            _labelExpressionEngine = ReadLabelExpressionEngine(p, "labelExpressionEngine");
            // The engine falls back to Python only when there is something to evaluate; for
            // example, expression "1" with no labelExpressionEngine attribute gets Python, while a
            // step with neither expression nor code block keeps a null engine.
            if (!String.IsNullOrEmpty(_expression) || !String.IsNullOrEmpty(_codeBlock))
            {
                if (!_labelExpressionEngine.HasValue)
                {
                    _labelExpressionEngine = ArcGIS.Core.CIM.LabelExpressionEngine.Python;
                }
            }
        }

        public override object Clone()
        {
            return null;
        }

        /// <summary>
        /// Writes the same attribute names the XElement constructor reads, so an element produced
        /// here can be read back into an equal step.
        /// </summary>
        public XElement AsXElement(string tagName)
        {
            XElement parentElement = new XElement(tagName);
            parentElement.Add(new XAttribute("inputSet", SelectionName));
            parentElement.Add(new XAttribute("layer", MapMemberKey));
            parentElement.Add(new XAttribute("fieldName", FieldName));

            parentElement.Add(new XAttribute("expression", Expression));
            parentElement.Add(new XAttribute("codeBlock", CodeBlock));
            parentElement.Add(new XAttribute("labelExpressionEngine", GetXElementText(LabelExpressionEngine)));
            return parentElement;
        }

        /// <summary>
        /// Returns without setting Failed when there is no map or no symbol table, when the
        /// selection is empty, when the layer has no selected rows, or when the expression is
        /// empty; only a missing named selection set, a missing field or an unfinished tool run
        /// mark failure.
        /// </summary>
        public async Task Execute()
        {
            _failed = false;
            _errorMessage = "";

            Map map = TaskAssistantModule.TheMap;
            if (map == null)
            {
                return;
            }

            Dictionary<string, TaskAssistantParameter> symbols = TaskAssistantSymbolTable.CurrentSymbols;
            if(symbols == null)
            {
                return;
            }

            if(symbols.ContainsKey(MapMemberKey))
            {
                _CIMPathMapMember = symbols[MapMemberKey].Path;
            }

            // get the selection set
            SelectionSetInternal selection;

            // "current" means the selection already on the map; any other name must resolve to a
            // defined selection set.
            if (SelectionName == "current") // current selection
            {
                selection = await SelectionSetInternal.QuerySelection(map, null, ""); 
            }
            else
            {
                selection = SelectionSets.GetSelectionSet(SelectionName);
                if (selection == null) // but anything specified must be defined!
                {
                    _failed = true;
                    _errorMessage = System.String.Format(LocalResources.TaskAssistantTaskViewRes.SetAttErrorSelection, SelectionName);
                    return;
                }
            }

            // Keeps only the part of the selection that belongs to the step's layer path.
            selection = TaskUtil.RefineSelectionSetByMapMember(selection, _CIMPathMapMember);

            MapMember mm = TaskUtil.FindMapMemberByPath(_CIMPathMapMember);
            // An empty selection counts as nothing to do, not as an error.
            if (selection.IsEmpty)
            {
                return;
            }
            else if (selection.TotalCount(mm) == 0)
            {
                return; // no selected features in the 'map' to use as input
            }

            // make the selection set so validation passes (no-op if call was from QuerySelection i.e. Current Selection)
            await selection.Set(false, false, null);

            // Locate the attribute and process
            Editing.Attributes.Attribute calculatedField = await TaskUtil.FindAttribute(map, mm, FieldName);

            if (calculatedField == null)
            {
                _failed = true;
                _errorMessage = String.Format(LocalResources.TaskAssistantTaskViewRes.SetAttErrorField, FieldName);
                return;
            }
            // An empty expression skips the calculation entirely, leaving Failed false.
            if (Expression.Length > 0)
            {
                string exp;
                string sep = "+";
                // Regex.Escape is needed because a bare "+" is a regex quantifier; the pieces are
                // rejoined with the same separator, so text outside tokens comes back unchanged.
                string[] expressions = Regex.Split(Expression, Regex.Escape(sep));
                exp = "";
                foreach (string e in expressions)
                {
                    MatchCollection results = null;
                    // The greedy pattern takes a piece from its first "!#" to its last "#!", and
                    // only the first match is used; the name between the markers selects the named
                    // attribute set.
                    Regex rx = new Regex("!#.+#!");
                    results = rx.Matches(e);
                    if (results.Count > 0)
                    {
                        Match m = results[0];
                        object attSet = NamedAttributeSets.GetAttributeSet(m.Value.Replace("!#", "").Replace("#!", ""));
                        string value = "";
                        // Example: for a String field, piece "!#Owner#! " with set Owner printing
                        // as Smith becomes "'Smith' ", so "!#Owner#! + ' x'" turns into "'Smith' +
                        // ' x'".
                        if (attSet != null)
                        {
                            value = attSet.ToString();
                        }
                        else
                        {
                            // When no set has that name, the whole piece is kept, and for String,
                            // Date or GUID fields the whole piece is also wrapped in quotes.
                            value = e;
                        }
                        if (calculatedField.FieldType == FieldType.String || calculatedField.FieldType == FieldType.Date || calculatedField.FieldType == FieldType.GUID)
                        {
                            value = "'" + value + "'";
                        }
                        string newValue = "";
                        if (attSet != null)
                        {
                            newValue = e.Replace(m.Value.ToString(), value);
                        }
                        else
                        {
                            newValue = value;
                        }
                        if (exp.Length == 0)
                        {
                            exp = newValue;
                        }
                        else
                        {
                            exp = exp + sep + newValue;
                        }
                    }
                    else
                    {
                        if (exp.Length == 0)
                        {
                            exp = e;
                        }
                        else
                        {
                            exp = exp + sep + e;
                        }
                    }

                }
                // The progressor's cancellation token is passed to the tool run, so cancelling
                // from the progress dialog stops the calculation.
                CancelableProgressorSource src = new CancelableProgressorSource("Calculate Attribute", "Cancel", true);
                CancelableProgressor progressor = src.Progressor;
                progressor.Max = 100;
                CancellationToken token = progressor.CancellationToken;

                // Parameters are added in the order layer path, field name, expression, engine,
                // then the optional code block; GpOptions turns this command element into
                // ToolPath, Params and Environment.
                XElement _gpElements = new XElement("command",
                   new XAttribute("name", "Calculate Field"),
                   new XAttribute("gpCommand", "management.CalculateField"),
                   new XAttribute("embedded", "false"));

                _gpElements.Add(new XElement("param", _CIMPathMapMember));
                _gpElements.Add(new XElement("param", FieldName));
                _gpElements.Add(new XElement("param", exp));
                _gpElements.Add(new XElement("param", GetXElementText(LabelExpressionEngine)));
                if (!String.IsNullOrEmpty(CodeBlock))
                {
                    _gpElements.Add(new XElement("param", CodeBlock));
                }
              
                // The progressor source is attached to the options so the tool run and its
                // progress share it.
                GpEmbeddedViewModel.GpOptions opt = new GpEmbeddedViewModel.GpOptions(_gpElements);

                opt.CancelableProgressorSource = src;

                // Move our callback to the new GpOptions
                GPToolExecuteEventHandler _callback =
                    new GPToolExecuteEventHandler(opt.GPFunctionCallback);

                // do the exec
                await Geoprocessing.ExecuteToolAsync(opt.ToolPath, opt.Params.ToArray(), opt.Environment.ToArray(), token, _callback, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems);

                if (!opt.CanFinish)
                {
                    _failed = true;
                    _errorMessage = opt.ErrorMessage;
                }

            }
        }

        /// <summary>
        /// True only when selection, layer key and field name are all empty.
        /// </summary>
        internal bool IsEmpty()
        {
            if (!(String.IsNullOrEmpty(SelectionName) && String.IsNullOrEmpty(MapMemberKey) && String.IsNullOrEmpty(FieldName)))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// True when any one of the three is empty, so an empty step is also incomplete.
        /// </summary>
        internal bool IsIncomplete()
        {
            if (!String.IsNullOrEmpty(SelectionName) && !String.IsNullOrEmpty(MapMemberKey) && !String.IsNullOrEmpty(FieldName))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// A selection name is valid when it is a predefined selection key or appears in the given
        /// list of named sets.
        /// </summary>
        internal bool IsInvalid(List<string> namedSelectionSets)
        {
            if (SelectionSets.PreDefinedSelections.Keys.Contains(SelectionName) || namedSelectionSets.Contains(SelectionName))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true for invalid; an empty expression or a layer that cannot be resolved through
        /// the symbol table and the step's map also counts as invalid.
        /// </summary>
        private bool HasInvalidExpression(TaskAssistantStep step)
        {
            if(string.IsNullOrEmpty(Expression))
            {
                return true;
            }

            MapMember attributesLayer = null;
            Dictionary<string, TaskAssistantParameter> symbols = TaskAssistantSymbolTable.CurrentSymbols;
            if (symbols?.ContainsKey(MapMemberKey) == true)
            {
                var attrName = symbols[MapMemberKey].Path;
                attributesLayer = TaskUtil.GetMapMemberFromActiveMapInStep(step, attrName);
            }

            if (attributesLayer == null)
            {
                return true;
            }

            TextExpressionViewModel textEVM = new TextExpressionViewModel(attributesLayer, ""); 
            textEVM.FieldToCalc = FieldName;
            textEVM.Expression = Expression;
            textEVM.LabelExpressionEngine = LabelExpressionEngine ?? ArcGIS.Core.CIM.LabelExpressionEngine.Python;
            textEVM.CodeBlock = CodeBlock;
            textEVM.UseCodedValue = true;
            textEVM.ExpressionChanged = false;
            // Named attribute sets are offered as "#name#" custom fields so expressions using
            // those tokens can pass verification.
            List<string> nas = new List<string>();
            foreach (string a in NamedAttributeSets.Names)
            {
                nas.Add("#" + a + "#");
            }
            textEVM.InsertCustomFields(LocalResources.StepCalcAttributeViewRes.TaskVariables, nas.ToArray());

            using (TextExpressionBuilderViewModel vm = new TextExpressionBuilderViewModel())
            {
                ICommand cmdVerify = null;
                
                // If setting up the builder throws Win32Exception, the verify command stays null,
                // nothing runs and the expression is treated as valid.
                try
                {
                    vm.TextExpressionVM = textEVM;
                    vm.PropertyChanged += vm_PropertyChanged;
                    cmdVerify = vm.VerifyExpressionCmd;
                }
                catch (Win32Exception)
                {

                }

                // Cleared before verifying because the handler only ever sets the flag to true;
                // without this, one earlier error would stick for every later check.
                _expressionError = false;
                if (cmdVerify != null)
                {
                    cmdVerify.Execute(null);
                }

            }
            textEVM = null;

            // The result of verification is in ExpressionValidationError, set during the verify
            // command.
            return _expressionError;
        }

        /// <summary>
        /// Reacts only when the builder reports HasErrors as true, and never clears the flag.
        /// </summary>
        private void vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HasErrors")
            {
                var vm = sender as TextExpressionBuilderViewModel;
                if (vm is not null && vm.HasErrors)
                {
                    ExpressionValidationError = true;
                }
            }
        }

        /// <summary>
        /// The structural checks short-circuit, so the expression builder, the costliest check,
        /// runs only for a step that is complete and names a known selection.
        /// </summary>
        internal bool HasError(TaskAssistantStep step)
        {
            bool status = IsEmpty() || IsIncomplete() || IsInvalid(SelectionSets.NamedSelectionSets);
            if (status)
            {
                return status;
            }
            status = HasInvalidExpression(step);
            return status;
        }
        /// <summary>
        /// Missing values, an unknown selection and an unresolved layer each add one error and
        /// stop; a missing field and an invalid expression are both checked and can each add an
        /// item.
        /// </summary>
        internal async Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantStep step, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent)
        {
            string parentName = "";
            string parentType = "";
            // The parent is labelled as a task or a palette for the messages; any other parent
            // leaves the label and name empty.
            TaskAssistantTask task = parent as TaskAssistantTask;
            if(task != null)
            {
                parentType = LocalResources.ValidateResultsViewRes.TaskLabel;
                parentName = task.Name;
            }else
            {
                TaskAssistantPalette palette = parent as TaskAssistantPalette;
                if(palette != null)
                {
                    parentType = LocalResources.ValidateResultsViewRes.PaletteLabel;
                    parentName = palette.Name;
                }
            }

            if (IsEmpty() || IsIncomplete()) 
            {
                validationItems.Add(new ValidationItemViewModel(String.Format(LocalResources.ValidateResultsViewRes.StepCalcAttributesIncomplete, step.Name, parentType.ToLower(), parentName), ValidationItemType.Error, LocalResources.ValidateResultsViewRes.StepCalcAttributesIncomplete_Fix, step, parent, gParent, true));
                return;
            }
            if (IsInvalid(validationSets))
            {
                validationItems.Add(new ValidationItemViewModel(String.Format(LocalResources.ValidateResultsViewRes.StepCalcAttributesWithInvalidSelection, step.Name, parentType.ToLower(), parentName, SelectionName), ValidationItemType.Error, LocalResources.ValidateResultsViewRes.StepCalcAttributesWithInvalidSelection_Fix, step, parent, gParent, true));
                return;
            }


            MapMember correctedLayer = null;
            Dictionary<string, TaskAssistantParameter> symbols = TaskAssistantSymbolTable.CurrentSymbols;
            if (symbols?.ContainsKey(MapMemberKey) == true)
            {
                var attrName = symbols[MapMemberKey]?.Path;
                correctedLayer = TaskUtil.GetMapMemberFromActiveMapInStep(step, attrName);
            }

            if (correctedLayer == null)
            {
                validationItems.Add(new ValidationItemViewModel(String.Format(LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidLayer, step.Name, parentType.ToLower(), parentName, MapMemberKey), ValidationItemType.Error, LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidLayer_Fix, step, parent, gParent, true));
                return;
            }
            
            // The field name must match exactly, case included, one of the layer's field names.
            if(TaskUtil.Safe(await TaskUtil.GetFields(correctedLayer)).FirstOrDefault(f => f.Name == FieldName) == null)
            {
                validationItems.Add(new ValidationItemViewModel(String.Format(LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidField, step.Name, parentType.ToLower(), parentName, FieldName), ValidationItemType.Error, LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidField_Fix, step, parent, gParent, true));
            }

            // Check expression after layer check due to exception thrown in TextExpressionBuilderViewModel
            if (HasInvalidExpression(step))
            {
                validationItems.Add(new ValidationItemViewModel(String.Format(LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidExpression, step.Name, parentType.ToLower(), parentName), ValidationItemType.Error, LocalResources.ValidateResultsViewRes.StepCalcAttributeWithInvalidExpression_Fix, step, parent, gParent, true));
            }
        }

        /// <summary>
        /// Only a key equal to oldKey is replaced; other steps' keys are left as they are.
        /// </summary>
        internal void ChangeResource(string oldKey, string newKey)
        {
            if(TaskAssistantSymbolTable.CurrentSymbols == null)
            {
                return; // avoid scrambling this objects data if in 'Resources' view
            }
            if(_mapMemberKey == oldKey)
            {
                _mapMemberKey = newKey;
            }
        }
    }
}
