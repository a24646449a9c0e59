/*
 * Two view-model classes for the task designer. SelectCommandViewModel backs a dialog that picks
 * either a framework command or a geoprocessing tool. Typing in SearchText starts an asynchronous
 * tool search, whose results replace search_result and raise its change notification. OK sets
 * DialogResult to true only when the current mode has a selection. StepAction wraps one XML action
 * of a task step: DisplayString builds its label from resource strings and symbol tables, and
 * HasError caches an asynchronously computed error flag that the action's own property changes can
 * update or invalidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    /// <summary>
    /// Dialog model whose outcome is read from DialogResult, which stays null until Cancel, or an
    /// OK with a valid selection, sets it.
    /// </summary>
    internal sealed class SelectCommandViewModel : ViewModelBase
    {        
        public SelectCommandViewModel()
        {
            _cancelCmd = new RelayCommand(() =>
            {
                DialogResult = false;
            }, true);

            // OK looks only at the selection that belongs to the current mode. If it is missing,
            // the command returns and leaves DialogResult as it was, so nothing is reported as
            // accepted.
            _okCmd = new RelayCommand(() =>
            {
                if (IsCommandMode)
                {
                    if (SelectedCommand == null)
                        return;
                }
                else
                {
                    if (search_result_cur_sel == null)
                        return;
                }
                DialogResult = true;
            }, true);

            // Default to showing command list unless we get a custom mode
            SelectMode = enumSelectType.Command;
        }

        #region Properties and datasources
        /// <summary>
        /// Command mode works with SelectedCommand from the command list. GPTool mode works with
        /// search_result_cur_sel from the tool search results.
        /// </summary>
        internal enum enumSelectType
        {
            Command,
            GPTool
        }

        private enumSelectType _selectMode;
        /// <summary>
        /// Only SelectMode raises a change here. IsCommandMode and Title are computed from it each
        /// time they are read.
        /// </summary>
        public enumSelectType SelectMode
        {
            get { return _selectMode; }
            set { SetProperty(ref _selectMode, value, () => SelectMode); }
        }

        public bool IsCommandMode
        {
            get
            {
                return SelectMode == enumSelectType.Command;
            }
        }

        private ICustomizeItem _selectedCommand;
        public ICustomizeItem SelectedCommand
        {
            get { return _selectedCommand; }
            set { SetProperty(ref _selectedCommand, value, () => SelectedCommand); }
        }

        private string _searchText;
        public string SearchText
        {
            get { return _searchText; }
            // Every change of the search text starts a new tool search; the results arrive later
            // and replace the list when the latest search finishes.
            set { SetProperty(ref _searchText, value, () => SearchText); get_list(_searchText); }
        }

        /// <summary>
        /// _tool_list stays null until a search finishes. _searchVersion counts the searches
        /// started so that results from older ones can be dropped.
        /// </summary>
        private List<object>? _tool_list = null;
        private int _searchVersion = 0;
        /// <summary>
        /// While the list is still null, a read starts a wildcard search and returns the current
        /// value, which may still be null. The view receives the list once get_list raises the
        /// change for search_result.
        /// </summary>
        public List<object> search_result
        {
            get
            {
                if (_tool_list == null)
                    get_list("*");
                return _tool_list!;
            }
        }

        /// <summary>
        /// async void is used so the property setter and getter can start a search without awaiting
        /// it. If a search throws, the exception is not seen by either caller. Overlapping searches
        /// can finish in any order, and only the most recently started one updates the list.
        /// </summary>
        private async void get_list(string s)
        {
            // Null or empty text is treated as the wildcard, so clearing the search box lists
            // every tool again, as the first load does.
            if (string.IsNullOrEmpty(s))
            {
                s = "*";
            }
            // Each call takes a new version before awaiting. Example: "ab" starts as version 1 and
            // "abc" as version 2; if version 1 finishes last, 1 != 2 and its results are thrown
            // away.
            int version = ++_searchVersion;
            IEnumerable<IGPItemInfo> ie = await SearchTools.SearchAsync(s);
            if (version != _searchVersion)
                return;
            // The whole list is replaced, not merged, and the items are cast to object to fit the
            // List<object> the view binds to.
            _tool_list = ie.Cast<object>().ToList();
            this.NotifyPropertyChanged("search_result");
        }

        private object? _cursel = null;
        /// <summary>
        /// The tool chosen in the search list; the OK command needs it to be non-null in GPTool
        /// mode.
        /// </summary>
        public object? search_result_cur_sel
        {
            get
            {
                return _cursel;
            }
            set
            {
                SetProperty(ref _cursel, value, () => search_result_cur_sel);
            }            
        }

        private RelayCommand _cancelCmd;
        public ICommand ClickCancel
        {
            get
            {
                return _cancelCmd;
            }
        }

        private RelayCommand _okCmd;
        public ICommand ClickOk
        {
            get
            {
                return _okCmd;
            }
        }

        private bool? _dr;
        public bool? DialogResult
        {
            get { return _dr; }
            set { SetProperty(ref _dr, value, () => DialogResult); }
        }

        /// <summary>
        /// Read on demand, so the dialog title follows the mode that is set when the binding reads
        /// it.
        /// </summary>
        public string Title
        {
            get
            {
                if (IsCommandMode)
                    return SelectCommandRes.CommandTitle;
                else
                    return SelectCommandRes.GPTitle;
            }
        }
        #endregion
    }

    /// <summary>
    /// Wraps one action object of a task step together with its action type and, optionally, the
    /// step it belongs to. It gives the designer a label and an error flag for that action.
    /// </summary>
    internal class StepAction : PropertyChangedBase
    {
        /// <summary>
        /// _hasErrorValid starts false, so the first read of HasError starts an error check.
        /// Passing string.Empty to the event manager subscribes to changes of every property of the
        /// action.
        /// </summary>
        internal StepAction(StepActionType type, TaskAssistantXMLObject? obj, TaskAssistantStep? parentStep = null)
        {
            _actionType = type;
            _action = obj;
            _parentStep = parentStep;
            _hasErrorValid = false;
            if (_action != null)
            {
                PropertyChangedEventManager.AddHandler(_action, _action_PropertyChanged, string.Empty);
            }
        }

        /// <summary>
        /// The finalizer unhooks from the action's PropertyChanged. The subscription is weak, so
        /// the action does not keep this wrapper alive.
        /// </summary>
        ~StepAction()
        {
            if (_action != null)
            {
                _action.PropertyChanged -= _action_PropertyChanged;
            }
        }

        private TaskAssistantXMLObject? _action = null;
        private StepActionType _actionType = StepActionType.Command;
        private bool _hasError = false;
        /// <summary>
        /// True while _hasError matches the action's current state. Clearing it makes the next
        /// HasError read start a new check.
        /// </summary>
        private bool _hasErrorValid = false;
        /// <summary>
        /// The get-attribute label and the calculate, copy and QA error checks dereference this
        /// field with the null-forgiving operator, so callers creating those actions pass the step.
        /// </summary>
        private TaskAssistantStep? _parentStep = null;

        public StepActionType ActionType
        {
            get
            {
                return _actionType;
            }
        }
                
        internal TaskAssistantXMLObject? Object
        {
            get
            {
                return _action;
            }
        }

        /// <summary>
        /// Picks a label by action type. Actions that are empty, incomplete or invalid against the
        /// named selection sets get an "invalid" label, and layer keys are shown by their display
        /// names when the symbol table knows them.
        /// </summary>
        public string DisplayString
        {
            get
            {
                switch (_actionType)
                {
                    case StepActionType.Command:
                        // A Command-type action whose object is not a TaskAssistantCommand,
                        // including a null object, is taken to be a get-attribute step.
                        TaskAssistantCommand? command_action = _action as TaskAssistantCommand;
                        if (command_action != null)
                        {
                            // A GP command's label comes from a GPItem built from the embedded
                            // view model's options, so ControlViewModel must be a
                            // GpEmbeddedViewModel with options set.
                            if (command_action.IsGPCommand == true)
                            {
                                // Show the name of the GP item
                                GpEmbeddedViewModel? gpem = command_action.ControlViewModel as GpEmbeddedViewModel;
                                GPItem? g = new(gpem!.GeoPOptions!);
                                return g.DisplayName;
                            }
                            else if (!string.IsNullOrEmpty(command_action.ID))
                            {
                                // The stored ID may be an embedded control's ID, which is mapped
                                // back to its table key before the plug-in lookup. Example: if key
                                // "A" has EmbeddedId "B", ID "B" looks up "A" and shows that
                                // plug-in's caption.
                                IPlugInWrapper? cb = FrameworkApplication.GetPlugInWrapper(TranslateFromEmbeddableCommand(command_action.ID), true);
                                if (cb != null)
                                    return cb.Caption;
                            }
                        }
                        else
                        {

                            // Check if the step is a get attribute step
                            TaskAssistantGetAttribute? get_attribute = _parentStep!.GetAttribute;
                            if (get_attribute != null)
                            {
                                if (get_attribute.Attributes.Count > 0)
                                {
                                    return StepActionsViewRes.ActionGetAttributes;
                                }
                            }
                        }
                        // Reached when no plug-in caption is found, the ID is empty, or a
                        // get-attribute step has no attributes.
                        return StepActionsViewRes.EmptyCommandLabel;
                    case StepActionType.PreSelection:
                    case StepActionType.ExecSelection:
                    case StepActionType.PostSelection:
                        TaskAssistantSelection? selection_action = _action as TaskAssistantSelection;
                        if (selection_action != null)
                        {
                            // ClearSelection is tested before the validity checks, so it always
                            // gets its own label.
                            if (selection_action.SelectionType == TaskAssistantSelection.enumSelectionType.ClearSelection)
                            {
                                return StepActionsViewRes.ClearSelectionLabel;
                            }
                            else if (selection_action.IsEmpty() || selection_action.IsIncomplete() || selection_action.IsInvalid(SelectionSets.NamedSelectionSets))
                            {
                                return StepActionsViewRes.InvalidSelectionLabel;
                            }
                            else if (selection_action.SelectionType == TaskAssistantSelection.enumSelectionType.AttributeSelection)
                            {

                                // Map members, an expression or another input set mean the
                                // selection is not a plain apply or create, so the generic custom
                                // label is used.
                                if (TaskUtil.Safe(selection_action.MapMembers).Count() > 0 || 
                                        !string.IsNullOrEmpty(selection_action.Expression) ||
                                        !string.IsNullOrEmpty(selection_action.OtherInputSet))
                                {
                                    return StepActionsViewRes.CustomSelectionLabel;
                                }
                                
                                // Predefined input-set keys become their display strings, and
                                // other names pass through unchanged.
                                var in_sel = TranslateSelectionInput(selection_action.InputSet!);
                                // With no output set the input is applied; with an output set a
                                // new set is created. Example: input display "Selected" and output
                                // "Set1" format the create label with both values.
                                if (!string.IsNullOrEmpty(in_sel) && selection_action.InputSet != "current" && string.IsNullOrEmpty(selection_action.OutputSet))
                                {
                                    return string.Format(StepActionsViewRes.ApplySelectionLabel, in_sel);
                                }
                                else if (!string.IsNullOrEmpty(in_sel))
                                {
                                    return string.Format(StepActionsViewRes.CreateSelectionLabel, in_sel, selection_action.OutputSet);
                                }
                            }
                            // Covers selection types other than clear and attribute, and attribute
                            // selections whose input translates to an empty string.
                            return StepActionsViewRes.CustomSelectionLabel;
                        }
                        // Reached only when the object is not a TaskAssistantSelection; control
                        // then falls to the final fallback string.
                        break;
                    case StepActionType.PreCalcAttribute:
                    case StepActionType.ExecCalcAttribute:
                    case StepActionType.PostCalcAttribute:
                        TaskAssistantCalctAttribute? calc_action = _action as TaskAssistantCalctAttribute;
                        if (calc_action != null)
                        {
                            if (calc_action.IsEmpty() || calc_action.IsIncomplete() || calc_action.IsInvalid(SelectionSets.NamedSelectionSets))
                            {
                                return StepActionsViewRes.InvalidCalculateFieldLabel;
                            }
                            else
                            {
                                // Keys unknown to the symbol table are shown as stored.
                                string layer_name = calc_action.MapMemberKey!;
                                if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(layer_name))
                                {
                                    layer_name = TaskAssistantSymbolTable.CurrentSymbols[layer_name].DisplayName;
                                }
                                return string.Format(StepActionsViewRes.CalcFieldLabel, calc_action.FieldName, layer_name);
                            }
                        }
                        break;
                    case StepActionType.PreCopyAttribute:
                    case StepActionType.ExecCopyAttribute:
                    case StepActionType.PostCopyAttribute:
                        TaskAssistantCopyAttribute? copy_action = _action as TaskAssistantCopyAttribute;
                        if (copy_action != null)
                        {
                            if (copy_action.IsEmpty() || copy_action.IsIncomplete() || copy_action.IsInvalid(SelectionSets.NamedSelectionSets))
                            {
                                return StepActionsViewRes.InvalidCopyAttributeLabel;
                            }
                            else
                            {
                                // Need to translate layer
                                string layer_name = copy_action.MapMemberKey!;
                                if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(layer_name))
                                {
                                    layer_name = TaskAssistantSymbolTable.CurrentSymbols[layer_name].DisplayName;
                                }
                                return string.Format(StepActionsViewRes.StepCopyAttributesLabel, layer_name);
                            }
                        }
                        break;
                    case StepActionType.ExecQA:
                    case StepActionType.PostQA:
                        TaskAssistantQA? qa_action = _action as TaskAssistantQA;
                        if (qa_action != null)
                        {
                            if (qa_action.IsEmpty() || qa_action.IsIncomplete() || qa_action.IsInvalid(SelectionSets.NamedSelectionSets))
                            {
                                return StepActionsViewRes.InvalidQALabel;
                            }
                            else
                            {
                                // Need to translate layer
                                string layer_name = qa_action.MapMemberKey!;
                                if (TaskAssistantSymbolTable.CurrentSymbols.ContainsKey(layer_name))
                                {
                                    layer_name = TaskAssistantSymbolTable.CurrentSymbols[layer_name].DisplayName;
                                }
                                // The SQL label includes the operator and the record count, while
                                // the Arcade label names only the layer.
                                if (qa_action.InputExpressionType == TaskAssistantQA.enumQAInputExpressionType.Sql )
                                {
                                    return string.Format(StepActionsViewRes.StepQASqlLabel, layer_name, qa_action.Operator, qa_action.NumRecords.ToString());
                                }
                                else
                                {
                                    return string.Format(StepActionsViewRes.StepQAArcadeLabel, layer_name);
                                }
                            }
                        }
                        break;
                }
                // Returned when the object does not match the class its action type expects, or
                // when the type has no case above.
                return "Not implemented";
            }
        }

        public bool IsCommandAction
        {
            get
            {
                return _actionType == StepActionType.Command;
            }
        }

        public bool IsSelected
        { get; set; }

        /// <summary>
        /// Returns the cached flag at once, starting with false. When the cache is stale, it starts
        /// getHasError, and the continuation stores the result, marks it valid and raises HasError
        /// so bindings read the new value.
        /// </summary>
        public bool HasError
        {
            get
            {
                if (!_hasErrorValid)
                {
                    getHasError().ContinueWith((Task<bool> task) =>
                    {
                        _hasError = task.Result;
                        _hasErrorValid = true;
                        NotifyPropertyChanged(() => HasError);
                    });
                }

                return _hasError;
            }
        }

        /// <summary>
        /// Missing or mismatched action objects count as errors. Selection and QA checks are
        /// awaited, while calculate and copy checks run synchronously. Command actions have no
        /// case, so they always report false.
        /// </summary>
        private async Task<bool> getHasError()
        {
            // The shared field is reset before the checks, and the value is also returned for the
            // continuation in HasError to store.
            _hasError = false;
            switch (_actionType)
            {
                case StepActionType.PreSelection:
                case StepActionType.ExecSelection:
                case StepActionType.PostSelection:
                    TaskAssistantSelection? selection_action = _action as TaskAssistantSelection;
                    if (selection_action == null)
                    {
                        _hasError = true;
                    }
                    else if (await selection_action.HasError() == true)
                    {
                        _hasError = true;
                    }
                    break;
                case StepActionType.PreCalcAttribute:
                case StepActionType.ExecCalcAttribute:
                case StepActionType.PostCalcAttribute:
                    TaskAssistantCalctAttribute? calc_action = _action as TaskAssistantCalctAttribute;
                    if (calc_action == null)
                    {
                        _hasError = true;
                    }
                    else if (calc_action.HasError(_parentStep!) == true)
                    {
                        _hasError = true;
                    }
                    break;
                case StepActionType.PreCopyAttribute:
                case StepActionType.ExecCopyAttribute:
                case StepActionType.PostCopyAttribute:
                    TaskAssistantCopyAttribute? copy_action = _action as TaskAssistantCopyAttribute;
                    if (copy_action == null)
                    {
                        _hasError = true;
                    }
                    else if (copy_action.HasError(_parentStep!) == true)
                    {
                        _hasError = true;
                    }
                    break;
                case StepActionType.ExecQA:
                case StepActionType.PostQA:
                    TaskAssistantQA?qa_action = _action as TaskAssistantQA;
                    if (qa_action == null)
                    {
                        _hasError = true;
                    }
                    else if (await qa_action.HasError(_parentStep!) == true)
                    {
                        _hasError = true;
                    }
                    break;
            }
            return _hasError;
        }

        private void _action_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // An expression validation failure reported by a calculation marks the action as in
            // error at once, without rerunning the full check. When the error clears, the next
            // read of HasError reruns the full check.
            if (e.PropertyName == "ExpressionValidationError")
            {
                TaskAssistantCalctAttribute? calc_action = _action as TaskAssistantCalctAttribute;
                if (calc_action != null && calc_action.ExpressionValidationError == true)
                {
                    _hasError = true;
                    _hasErrorValid = true;
                    NotifyPropertyChanged(() => HasError);
                }
                else
                {
                    _hasErrorValid = false;
                    NotifyPropertyChanged(() => HasError);
                }
            }
        }

        /// <summary>
        /// Returns the display string for a predefined selection key, or otherwise the input
        /// itself.
        /// </summary>
        private string? TranslateSelectionInput(string input)
        {
            if (SelectionSets.PreDefinedSelections.ContainsKey(input))
            {
                return SelectionSets.PreDefinedSelections[input];
            }
            return input;
        }

        /// <summary>
        /// Maps a command ID to its embedded control ID when the table has an entry for it, and
        /// otherwise returns the ID unchanged.
        /// </summary>
        private string TranslateToEmbeddableCommand(string cmd)
        {
            if (EmbeddableControlTable.Instance.ContainsKey(cmd))
                return EmbeddableControlTable.Instance[cmd].EmbeddedId!;

            return cmd;
        }

        /// <summary>
        /// Reverse of TranslateToEmbeddableCommand: it finds the first entry whose EmbeddedId
        /// matches and returns that entry's key. An ID with no match passes through unchanged.
        /// </summary>
        private string TranslateFromEmbeddableCommand(string cmd)
        {
            EmbeddedControl? t = EmbeddableControlTable.Instance.Values.FirstOrDefault(c => c.EmbeddedId == cmd);
            if (t != null)
            {
                return EmbeddableControlTable.Instance.First(kvp => kvp.Value == t).Key;
            }

            return cmd;
        }
    }
}
