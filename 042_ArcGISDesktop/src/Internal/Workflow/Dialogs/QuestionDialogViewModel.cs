/*
 * View model for a dialog that asks the user to decide a workflow step. Initialize copies the
 * question's title, text and note flag from a StepDecision and turns its responses into caption
 * and return code pairs. It also creates two commands: one takes the clicked response as its
 * parameter, the other takes the current SelectedItem for dropdown mode; either one stores a
 * StepDecisionResponse holding the note and sets DialogResult to true. Initialize must run before
 * Dispose, which disconnects those commands, and calling Initialize after Dispose throws
 * ObjectDisposedException.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    class QuestionDialogViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Title, Question, bVisible, Note and Response are plain properties that raise no change
        /// notification, unlike the properties backed by SetProperty.
        /// </summary>
        public string Title { get; set; }

        public string Question { get; set; }

        public System.Windows.Visibility bVisible { get; set; }

        public string Note { get; set; }

        public StepDecisionResponse Response { get; set; }

        internal class ResponseVM
        {
            public String Caption { get; set; }
            public int ReturnCode { get; set; }
        }

        private bool disposed;

        public QuestionDialogViewModel()
        {
        }

        private StepDecisionDisplayType responseType;
        public StepDecisionDisplayType ResponseType
        {
            get
            {
                return responseType;
            }
            set
            {
                SetProperty(ref responseType,
                          value, () => ResponseType);
            }
        }

        private bool hasNote;
        public bool HasNote
        {
            get
            {
                return hasNote;
            }
            set
            {
                SetProperty(ref hasNote,
                          value, () => HasNote);
            }
        }

        private ResponseVM selectedItem;
        public ResponseVM SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                SetProperty(ref selectedItem,
                          value, () => SelectedItem);
            }
        }

        private IEnumerable<ResponseVM> responses;
        public IEnumerable<ResponseVM> Responses
        {
            get
            {
                return responses;
            }
            set
            {
                SetProperty(ref responses,
                          value, () => Responses);
            }
        }

        private Nullable<bool> dialogResult = null;
        public Nullable<bool> DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                SetProperty(ref dialogResult,
                          value, () => DialogResult);
            }
        }

        public RelayCommand ResponseButtonCommand { get; set; }

        public RelayCommand OKCommand { get; set; }

        public void Initialize(StepDecision question)
        {
            if (disposed)
                throw new ObjectDisposedException("QuestionDialogViewModel");

            // Each key becomes a Caption and its value a ReturnCode; for example responses
            // {"Yes":1,"No":0} give two items, the first with Caption "Yes" and ReturnCode 1.
            Responses = question.Responses.Select(response => new ResponseVM() { Caption = response.Key, ReturnCode = response.Value }).ToList();
            // Only dropdown mode with at least one response preselects the first item, so OK
            // always has a selection there; in other modes SelectedItem stays null.
            if (question.ResponseDisplayType == StepDecisionDisplayType.Dropdown && question.Responses.Count > 0)
                this.SelectedItem = Responses.FirstOrDefault();
            Title = question.Title;
            Question = question.Question;
            // Only an exactly empty question collapses the text; a null question is not equal to
            // "" and stays Visible.
            bVisible = question.Question != "" ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            ResponseType = question.ResponseDisplayType;
            HasNote = question.HasNote;
            ResponseButtonCommand = new RelayCommand((item) =>
            {
                // The command parameter must be the ResponseVM of the clicked button.
                var response = (ResponseVM)item;
                var stepDecisionResponse = new StepDecisionResponse
                {
                    ReturnCode = response.ReturnCode,
                    Response = response.Caption,
                    Note = this.Note
                };
                // The note typed so far is captured when the button is clicked.
                this.Response = stepDecisionResponse;
                this.DialogResult = true;
            }, () => { return true; }, false, false);
            // OK builds its response from SelectedItem, so it depends on the preselection made
            // above for dropdown mode.
            OKCommand = new RelayCommand(() =>
            {
                var stepDecisionResponse = new StepDecisionResponse
                {
                    ReturnCode = SelectedItem.ReturnCode,
                    Response = SelectedItem.Caption,
                    Note = this.Note,
                };
                this.Response = stepDecisionResponse;
                this.DialogResult = true;
            }, () => { return true; }, true, false);
        }


        public void Dispose()
        {
            ResponseButtonCommand.Disconnect();
            ResponseButtonCommand = null;
            OKCommand.Disconnect();
            OKCommand = null;
            // After this flag is set, Initialize throws, so a disposed dialog model cannot rebuild
            // its commands.
            disposed = true;
        }
    }
}
