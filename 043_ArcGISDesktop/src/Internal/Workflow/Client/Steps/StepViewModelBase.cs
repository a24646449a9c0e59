/*
 * Base for step view models: stores the job id, help text, help link and user prompt, chooses
 * which help to show, and validates an optional step comment. Each StepComment change recomputes
 * HasError from CanStepWithCommentProceed and sets the error string that Error and the indexer
 * return. Opening the help link goes straight to the workflow pane for links on the allowed list
 * and asks the user to confirm any other link.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
   internal class StepViewModelBase : ViewModelBase, IDataErrorInfo
   {
      /// <summary>
      /// This constructor leaves CanComment and CommentRequired false and StepComment null;
      /// CanStepWithCommentProceed then returns true on its first test without reading StepComment.
      /// </summary>
      public StepViewModelBase(string jobId, string helpText, string helpLink)

      {
         UserPrompt = String.Empty;
         HelpText = helpText;
         HelpLink = helpLink;
         // Help text wins over a link: with both set the mode is HelpText, and with neither it is
         // Empty.
         HelpMode =
            !String.IsNullOrEmpty(HelpText) ? HelpMode.HelpText :
            !String.IsNullOrEmpty(HelpLink) ? HelpMode.HelpLink :
            HelpMode.Empty;

         IsEmptyStep =
            String.IsNullOrEmpty(HelpText)
            && String.IsNullOrEmpty(helpLink);

         HelpLinkCommand = new RelayCommand(OpenHelpLink, () => true, true, true);
         JobId = jobId;
      }

      public StepViewModelBase(string jobId, string userPrompt, string helpText, string helpLink,
         bool canComment = false, bool commentRequired = false)
      {
         UserPrompt = userPrompt;
         HelpText = helpText;
         HelpLink = helpLink;
         HelpMode =
            !String.IsNullOrEmpty(HelpText) ? HelpMode.HelpText :
            !String.IsNullOrEmpty(HelpLink) ? HelpMode.HelpLink :
            HelpMode.Empty;

         // A step counts as empty only when help text, prompt and link are all null or empty.
         IsEmptyStep =
            String.IsNullOrEmpty(HelpText)
            && String.IsNullOrEmpty(UserPrompt)
            && String.IsNullOrEmpty(helpLink);

         CanComment = canComment;
         CommentRequired = commentRequired;
         JobId = jobId;
         StepComment = string.Empty;

         HelpLinkCommand = new RelayCommand(OpenHelpLink, () => true, true, true);
      }

      public string JobId { get; private set; }
      public HelpMode HelpMode { get; private set; }
      public string HelpText { get; set; }
      public string HelpLink { get; set; }
      public string UserPrompt { get; set; }
      public bool HasError { get; internal set; }

      private string stepComment;
      public string StepComment
      {
         get { return stepComment; }
         set
         {
            SetProperty(ref stepComment, value, () => StepComment);
            // HasError is updated after the new comment is stored, so the check reads the current
            // value.
            HasError = !CanStepWithCommentProceed();
            validateError = HasError ? "test" : null;
         }
      }

      public bool IsEmptyStep { get; set; }
      public bool CanComment { get; set; }
      public bool CommentRequired { get; set; }
      public RelayCommand HelpLinkCommand { get; set; }

      private string validateError;
      public string Error
      {
         get { return validateError; }
      }

      /// <summary>
      /// Every property name gets the same message, so while the comment fails validation each
      /// bound property reports an error.
      /// </summary>
      public string this[string propertyName]
      {
         get { return validateError; }
      }

      public bool CanStepWithCommentProceed()
      {
         // Proceeding is blocked only when commenting is allowed, a comment is required and the
         // trimmed comment is empty; for example, a comment of three spaces fails.
         return !CanComment || !CommentRequired || StepComment.Trim() != String.Empty;
      }

      private void OpenHelpLink()
      {
         Action action = () =>
         {
            WorkflowClientModule.WorkflowPane.OpenHelpLinkPaneMode(JobId, HelpLink);
         };

         if (WorkflowClientModule.RoamingSettingsManager.IsInAllowedLinkCollection(HelpLink))
         {
            // link matches an allowed file location or web page - proceed
            action();
            return;
         }
         else
         {
            // web page is not on the list of allowed URLs - confirm with user
            DialogHelper.ShowConfirmationDialog(
               Resources.UrlRedirectHeader,
               HelpLink,
               Resources.Proceed,
               action,
               message: Resources.UrlRedirectMessage
               );
         }
      }
   }
}
