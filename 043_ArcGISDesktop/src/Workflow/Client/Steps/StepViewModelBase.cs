/*
 * Base view model for a step's prompt, help text and optional comment, reporting comment
 * validation through IDataErrorInfo. Setting StepComment recomputes HasError and the single error
 * string that both Error and the indexer return for any property.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Workflow.Client.Steps
{
    class StepViewModelBase : ViewModelBase, IDataErrorInfo
    {
        #region Properties

        public string HelpText { get; set; }
        public string UserPrompt { get; set; }
        public bool HasError { get; internal set; }

        private string stepComment;
        public string StepComment
        {
            get => stepComment;
            set
            {
                SetProperty(ref stepComment, value, () => StepComment);
                // A non-blank comment is required only when CanComment and CommentRequired are
                // both true; for example, "  " then gives HasError true.
                HasError = !CanStepWithCommentProceed();
                validateError = HasError ? "test" : null;
            }
        }

        public bool IsEmptyStep { get; set; }

        public bool CanComment { get; set; }

        public bool CommentRequired { get; set; }

        public string Error => validateError;
        private string validateError;

        public string this[string propertyName] => validateError;

        #endregion Properties

        public StepViewModelBase(string helpText)
        {
            UserPrompt = string.Empty;
            HelpText = helpText;
            IsEmptyStep = string.IsNullOrEmpty(HelpText);
        }

        public StepViewModelBase(string userPrompt, string helpText, bool canComment = false, bool commentRequired = false)
        {
            UserPrompt = userPrompt;
            HelpText = helpText;
            IsEmptyStep = string.IsNullOrEmpty(HelpText) && string.IsNullOrEmpty(UserPrompt);
            CanComment = canComment;
            CommentRequired = commentRequired;
            // Assigned last so the setter evaluates HasError with the comment flags already set.
            StepComment = string.Empty;
        }

        public bool CanStepWithCommentProceed()
        {
            // With the first constructor CanComment stays false, so the short-circuit stops before
            // the null StepComment is trimmed.
            return !CanComment || !CommentRequired || StepComment.Trim() != string.Empty;
        }
    }
}
