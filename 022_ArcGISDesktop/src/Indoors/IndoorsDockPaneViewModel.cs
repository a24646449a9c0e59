/*
 * Drives a dock pane that hosts one tool view at a time, a validation message with one of four
 * status labels, and a progress bar with optional text. ShowToolView swaps in a view and its
 * title. The run command validates and executes through the view's DataContext when that object
 * implements IIndoorsEditOperation. After a successful run it hides progress, can switch to the
 * explore tool, resets the buttons and refocuses the map. Validation and progress updates also
 * arrive through pane events, which the constructor subscribes to and the finalizer unsubscribes
 * from.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Controls;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
    internal sealed class IndoorsDockPaneViewModel : DockPane
    {
        #region Private Members

        private bool _showCompletedLabel = false;
        private bool _showErrorLabel = false;
        private bool _showWarningLabel = false;
        private bool _showInfoLabel = false;
        private UserControl _activeView = null;
        private string _displayName = "";
        private string _validationMessage = String.Empty;
        private Visibility _showProgressBar = Visibility.Hidden;
        private string _helpContextId = "";
        private Visibility _showHelpIcon = Visibility.Hidden;
        private string _progressMessage = String.Empty;
        private Visibility _showProgressMessage = Visibility.Hidden;
        private Visibility _backButtonVisibility = Visibility.Hidden;
        /// <summary>
        /// The run button caption starts as the Run resource string. It is put back to that string
        /// after a successful run and when ShowToolView resets state.
        /// </summary>
        private string _runButtonName = ProjectRes.Run;
        /// <summary>
        /// When true, a successful run switches the application to the explore tool.
        /// </summary>
        private bool _resetActiveToolAfterExecution = true;
        /// <summary>
        /// Starts collapsed so the pane shows no tool content until ShowToolView assigns a view and
        /// makes it visible.
        /// </summary>
        private Visibility _activeViewVisibility = Visibility.Collapsed;
        private int _orderNumber = 1;
        private string _displayField;
        private string _displayFieldAlias;

        #endregion Private Members

        /// <summary>
        /// IndoorsExtension resolves through the module and is null when the module or its
        /// extension is not available; in that case its PropertyChanged is not hooked.
        /// </summary>
        internal IndoorsDockPaneViewModel()
            : base()
        {
            IndoorsPaneValidationMessageEvent.Subscribe(OnValidationMessageReceivedEventHandler);
            IndoorsPaneProgressEvent.Subscribe(OnPaneProgressReceivedEventHandler);
            MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
         
            if (IndoorsExtension != null)
                IndoorsExtension.PropertyChanged += IndoorsExtensionPropertyChanged;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance. It removes the same
        /// handlers the constructor added.
        /// </summary>
        ~IndoorsDockPaneViewModel()
        {
            IndoorsPaneValidationMessageEvent.Unsubscribe(OnValidationMessageReceivedEventHandler);
            IndoorsPaneProgressEvent.Unsubscribe(OnPaneProgressReceivedEventHandler);
            MapSelectionChangedEvent.Unsubscribe(OnSelectionChanged);

            if (IndoorsExtension != null)
                IndoorsExtension.PropertyChanged -= IndoorsExtensionPropertyChanged;

        }

        #region Public Properties

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value, () => DisplayName);
            }
        }

        public bool ShowCompletedLabel
        {
            get
            {
                return _showCompletedLabel;
            }
            set
            {
                SetProperty(ref _showCompletedLabel, value, () => ShowCompletedLabel);
            }
        }

        public bool ShowErrorLabel
        {
            get
            {
                return _showErrorLabel;
            }
            set
            {
                SetProperty(ref _showErrorLabel, value, () => ShowErrorLabel);
            }
        }

        public bool ShowWarningLabel
        {
            get
            {
                return _showWarningLabel;
            }
            set
            {
                SetProperty(ref _showWarningLabel, value, () => ShowWarningLabel);
            }
        }

        public bool ShowInfoLabel
        {
            get
            {
                return _showInfoLabel;
            }
            set
            {
                SetProperty(ref _showInfoLabel, value, () => ShowInfoLabel);
            }
        }

        public string ValidationMessage
        {
            get
            {
                return _validationMessage;
            }
            set
            {
                SetProperty(ref _validationMessage, value, () => ValidationMessage);
            }
        }

        public Visibility ShowProgressBar
        {
            get
            {
                return _showProgressBar;
            }
            set
            {
                SetProperty(ref _showProgressBar, value, () => ShowProgressBar);
            }
        }

        public string HelpContextId
        {
            get
            {
                return _helpContextId;
            }
            set
            {
                SetProperty(ref _helpContextId, value, () => HelpContextId);
            }
        }

        public Visibility ShowHelpIcon
        {
            get
            {
                return _showHelpIcon;
            }
            set
            {
                SetProperty(ref _showHelpIcon, value, () => ShowHelpIcon);
            }
        }

        public UserControl ActiveView
        {
            get
            {
                return _activeView;
            }
            set
            {
                // The old view is captured before SetProperty overwrites the field so that its
                // DataContext can be disposed. Disposal happens only when the value really changes
                // and there was a previous view. Assigning the same view again disposes nothing,
                // and assigning null disposes the old context.
                var previous = _activeView;
                if (SetProperty(ref _activeView, value, () => ActiveView) && previous != null)
                {
                    if (previous.DataContext is IDisposable disposableContext)
                    {
                        disposableContext.Dispose();
                    }
                }
            }
        }

        public string ProgressMessage
        {
            get
            {
                return _progressMessage;
            }
            set
            {
                SetProperty(ref _progressMessage, value, () => ProgressMessage);
            }
        }

        public Visibility ShowProgressMessage
        {
            get
            {
                return _showProgressMessage;
            }
            set
            {
                SetProperty(ref _showProgressMessage, value, () => ShowProgressMessage);
            }
        }

        public Visibility BackButtonVisibility
        {
            get
            {
                return _backButtonVisibility;
            }
            set
            {
                SetProperty(ref _backButtonVisibility, value, () => BackButtonVisibility);
            }
        }

        public string RunButtonName
        {
            get
            {
                return _runButtonName;
            }
            set
            {
                SetProperty(ref _runButtonName, value, () => RunButtonName);
            }
        }

        public bool ResetActiveToolAfterExecution
        {
            get
            {
                return _resetActiveToolAfterExecution;
            }
            set
            {
                SetProperty(ref _resetActiveToolAfterExecution, value, () => ResetActiveToolAfterExecution);
            }
        }

        internal IndoorsExtension IndoorsExtension
        {
            get
            {
                // Looked up again on every read rather than cached.
                return IndoorsModule.Indoors?.ProExtension;
            }
        }

        public Visibility ActiveViewVisibility
        {
            get
            {
                return _activeViewVisibility;
            }
            set
            {
                SetProperty(ref _activeViewVisibility, value, () => ActiveViewVisibility);
            }
        }

        public int OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            set
            {
                SetProperty(ref _orderNumber, value, () => OrderNumber);
            }
        }

        public string DisplayField
        {
            get
            {
                return _displayField;
            }
            set
            {
                SetProperty(ref _displayField, value, () => DisplayField);
            }
        }

        public string DisplayFieldAlias
        {
            get
            {
                return _displayFieldAlias;
            }
            set
            {
                SetProperty(ref _displayFieldAlias, value, () => DisplayFieldAlias);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Hides every status label, swaps the view and its title, and makes the pane content
        /// visible. When resetExtensionState is true it also hides progress and restores the back
        /// button and run caption. When false, the progress and button state left by the previous
        /// view carry over.
        /// </summary>
        internal void ShowToolView(string title, UserControl view, bool resetExtensionState = true)
        {
            // An empty exception set means no label is exempt, so all four are hidden. The
            // ValidationMessage text itself is not cleared.
            ClearValidationMessage(new HashSet<ValidationMessageType>());

            ActiveView = view;

            if (resetExtensionState)
            {
                ResetExtensionState();
            }

            if (resetExtensionState)
            {
                BackButtonVisibility = Visibility.Hidden;
                RunButtonName = ProjectRes.Run;
            }

            DisplayName = title;

            //Now that we set the dock pane content based on the tool make the pane visible.
            ActiveViewVisibility = Visibility.Visible;
        }

        #endregion Public Methods

        #region Private Methods

        #region Commands

        /// <summary>
        /// Forwards validation messages published through the pane event to ShowValidationMessage.
        /// </summary>
        public void OnValidationMessageReceivedEventHandler(IndoorsPaneValidationMessageEventArgs e)
        {
            ShowValidationMessage(e.ResultType, e.ValidationMessage);
            
        }

        /// <summary>
        /// Forwards progress updates published through the pane event to ShowProgress.
        /// </summary>
        public void OnPaneProgressReceivedEventHandler(IndoorsPaneProgressEventArgs e)
        {
            ShowProgress(e.ShowProgressBar, e.ProgressMessage);
        }

        public ICommand OnExecute
        {
            get
            {
                // A new RelayCommand is built on every read. Validate serves as the can-execute
                // check, so the run button is enabled only when the current view's edit operation
                // reports it can run.
                return new RelayCommand(() => Execute(), () => Validate(), true, false);
            }
        }

        public ICommand OnNavigateBack
        {
            get
            {
                return new RelayCommand(() => NavigateBack(), true);
            }
        }

        public ICommand IsValid
        {
            get
            {
                // Builds the same execute and validate command as OnExecute.
                return new RelayCommand(() => Execute(), () => Validate(), true, false);
            }
        }


        /// <summary>
        /// Does nothing unless there is a view whose DataContext implements IIndoorsEditOperation.
        /// If ExecuteAsync returns false, the pane state is left untouched so the user can correct
        /// input and run again. Exceptions are logged and not rethrown, so the command caller never
        /// sees them.
        /// </summary>
        private async Task Execute()
        {
            try
            {
                var executionCompleted = false;

                if (ActiveView != null)
                {
                    var editOp = ActiveView.DataContext as IIndoorsEditOperation;
                    if (editOp != null)
                    {
                        executionCompleted = await editOp.ExecuteAsync();
                    }
                    
                    if (executionCompleted)
                    {
                        // Hides the progress bar and message once the edit has completed.
                        ResetExtensionState();

                        if (ResetActiveToolAfterExecution)
                            await ResetActiveTool();

                        BackButtonVisibility = Visibility.Hidden;
                        RunButtonName = ProjectRes.Run;

                        // Returns keyboard focus to the active map view after the run.
                        MapUtilities.ActiveMapViewInternal.Focus();

                        
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Error during Indoors edit activity.", ex);
            }            
        }

        private Task NavigateBack()
        {
            try
            {
                var activeView = ActiveView;
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Error navigating back.", ex);

            }
            return Task.FromResult(0);
        }

        /// <summary>
        /// Returns false when there is no view or its DataContext is not an IIndoorsEditOperation;
        /// otherwise the edit operation decides.
        /// </summary>
        private bool Validate()
        {
            if (ActiveView == null)
                return false;

            if (!(ActiveView.DataContext is IIndoorsEditOperation editOp))
                return false;
            
            return editOp.ValidateRunnable();
          
        }

        private void ResetExtensionState()
        {
            // When the module or its extension is missing, the method returns before hiding
            // progress, so the progress display stays as it was.
            if (IndoorsModule.Indoors == null || IndoorsModule.Indoors.ProExtension == null)
                return;

            var sketchTool = IndoorsModule.Indoors.ProExtension;            
            ShowProgress(false);
            
        }

        private async Task ResetActiveTool()
        {
            // Switches the current tool to the map explore tool, identified by its framework id.
            await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
        }

        #endregion Commands

        #region Misc

        public ICommand OnHelpClick
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // An empty id and the id "0" are both treated as having no help topic, so
                    // nothing opens.
                    if (!string.IsNullOrEmpty(_helpContextId) && _helpContextId != "0")
                    {
                        FrameworkApplication.ShowHelpTopic(_helpContextId);
                    }
                },
                        true);
            }
        }

        /// <summary>
        /// Hides all labels, sets the text, then shows only the label matching the type. A type
        /// outside the four cases leaves the text set with no label visible.
        /// </summary>
        public void ShowValidationMessage(
          ValidationMessageType messageType, 
          string message)
        {
            // Clear the validation message before setting any message.
            ClearValidationMessage(new HashSet<ValidationMessageType>());
            //set the message
            ValidationMessage = message;
            //based on the type, set the appropriate label visible
            switch (messageType)
            {
                case ValidationMessageType.Success:
                    ShowCompletedLabel = true;
                    break;
                case ValidationMessageType.Error:
                    ShowErrorLabel = true;
                    break;
                case ValidationMessageType.Warning:
                    ShowWarningLabel = true;
                    break;
                case ValidationMessageType.Info:
                    ShowInfoLabel = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the validation message.
        /// </summary>
        /// <param name="except">The except.</param>
        public void ClearValidationMessage(HashSet<ValidationMessageType> except)
        {
            // Each label keeps its current state if its type is in except, otherwise it is hidden;
            // for example, except = {Error} keeps the error label as it is and hides the other
            // three.
            ShowCompletedLabel = except.Contains(ValidationMessageType.Success) ? ShowCompletedLabel : false;
            ShowErrorLabel = except.Contains(ValidationMessageType.Error) ? ShowErrorLabel : false;
            ShowWarningLabel = except.Contains(ValidationMessageType.Warning) ? ShowWarningLabel : false;
            ShowInfoLabel = except.Contains(ValidationMessageType.Info) ? ShowInfoLabel : false;
        }

        /// <summary>
        /// Shows the progress.
        /// </summary>
        /// <param name="showProgressBar">if set to <c>true</c> [show progress bar].</param>
        /// <param name="progressMessage">The progress message.</param>
        public void ShowProgress(
          bool showProgressBar,
          string progressMessage = "")
        {
            // The message text is replaced only when it is not blank. A blank message hides the
            // old text without clearing it, and hiding the bar also hides the message while
            // leaving ProgressMessage unchanged.
            if (showProgressBar)
            {
                ShowProgressBar = Visibility.Visible;
                if (!string.IsNullOrWhiteSpace(progressMessage))
                {
                    ProgressMessage = progressMessage;
                    ShowProgressMessage = Visibility.Visible;
                }
                else
                {
                    ShowProgressMessage = Visibility.Hidden;
                }
            }
            else
            {
                ShowProgressBar = Visibility.Hidden;
                ShowProgressMessage = Visibility.Hidden;
            }
        }

        public void OnSelectionChanged(MapSelectionChangedEventArgs args)
        {
            if (args == null) return;
                      
        }

        private void IndoorsExtensionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion Misc

        #endregion Private Methods

    }
}
