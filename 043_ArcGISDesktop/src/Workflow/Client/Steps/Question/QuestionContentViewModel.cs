/*
 * A question step view model that holds the prompt and its answer options, each option pairing
 * display text with an integer value. The constructor selects the first option whenever any exist,
 * and SelectedAnswer raises change notifications for binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Steps.Question
{
  internal class QuestionContentViewModel : StepViewModelBase
  {
    private QuestionStepAnswer selectedAnswer;

    public QuestionContentViewModel(string question, IEnumerable<QuestionStepAnswer> responses, string helpText)
      : base(helpText)
    {
      this.Question = question;

      QuestionStepAnswers = new ObservableCollection<QuestionStepAnswer>(responses);
      // An empty response list leaves SelectedAnswer null.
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
      set
      {
        SetProperty(ref selectedAnswer, value, () => SelectedAnswer);
      }
    }
  }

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
