/*
 * Holds a question step's prompt and its answer choices for display. The supplied answers are
 * copied into an observable list, and a change-notifying property tracks which answer is chosen.
 */
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Client;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.Question
{
    internal class QuestionContentViewModel : StepViewModelBase
    {
      private QuestionStepAnswer selectedAnswer;

      public QuestionContentViewModel(string jobId, string question, IEnumerable<QuestionStepAnswer> responses, string helpText, string helpLink) : base(jobId, helpText, helpLink)
      {
         this.Question = question;
         QuestionStepAnswers = new ObservableCollection<QuestionStepAnswer>(responses);
         // With no answers the selection stays null; otherwise the first answer is chosen up
         // front, so a selection exists before the user picks one.
         if (QuestionStepAnswers.Count > 0)
         {
            SelectedAnswer = QuestionStepAnswers.First();
         }
         
      }

      public string Question { get; set; }
      public ObservableCollection<QuestionStepAnswer> QuestionStepAnswers { get; set; }

      public QuestionStepAnswer SelectedAnswer
      {
         get { return selectedAnswer; }
         set { SetProperty(ref selectedAnswer, value, () => SelectedAnswer); }
      }
   }

   /// <summary>
   /// Pairs the text shown for a choice with the integer value that goes with it.
   /// </summary>
   internal class QuestionStepAnswer
   {
      public string Answer { get; set; }
      public int Value { get; set; }

      internal QuestionStepAnswer(string answer, int value)
      {
         Answer = answer;
         Value = value;
      }
   }
}
