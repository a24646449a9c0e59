/*
 * Holds the state of a dialog that asks a workflow step's question and records the chosen answer.
 * Initialize copies a StepDecision's title, question text, display type, note flag and responses
 * into bindable properties. It then builds two commands: one takes the clicked response item as
 * its parameter, and the other reads the current SelectedItem. Either command stores a
 * StepDecisionResponse carrying the optional Note and sets DialogResult to true. Dispose
 * disconnects both commands, and any later Initialize call throws.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
  internal class QuestionDialogViewModel : ViewModelBase, IDisposable
  {
    private bool disposed = false;

    /// <summary>
    /// Title, Question, bVisible and Note are plain auto-properties that raise no change
    /// notification, so later changes to them are not pushed to a bound view; both commands copy
    /// Note into the response.
    /// </summary>
    public string Title { get; set; }
    public string Question { get; set; }
    public Visibility bVisible { get; set; }
    public string Note { get; set; }

    /// <summary>
    /// Null until one of the commands runs; it is meant to be read once DialogResult has become
    /// true.
    /// </summary>
    public StepDecisionResponse Response { get; set; }

    private StepDecisionDisplayType responseType;
    public StepDecisionDisplayType ResponseType
    {
      get => responseType;
      set => SetProperty(ref responseType, value, () => ResponseType);
    }

    private bool hasNote;
    public bool HasNote
    {
      get => hasNote;
      set => SetProperty(ref hasNote, value, () => HasNote);
    }

    /// <summary>
    /// One selectable answer: the caption that is shown and the return code passed back in the
    /// StepDecisionResponse.
    /// </summary>
    internal class ResponseVM
    {
      public string Caption { get; set; }
      public int ReturnCode { get; set; }
    }
    
    private ResponseVM selectedItem;
    public ResponseVM SelectedItem
    {
      get => selectedItem;
      set => SetProperty(ref selectedItem, value, () => SelectedItem);
    }

    private IEnumerable<ResponseVM> responses;
    public IEnumerable<ResponseVM> Responses
    {
      get => responses;
      set => SetProperty(ref responses, value, () => Responses);
    }

    /// <summary>
    /// Nullable, so it stays null until a command sets it to true; no code here ever sets it to
    /// false.
    /// </summary>
    private bool? dialogResult;
    public bool? DialogResult
    {
      get => dialogResult;
      set => SetProperty(ref dialogResult, value, () => DialogResult);
    }

    public ArcGIS.Desktop.Framework.RelayCommand ResponseButtonCommand { get; set; }
    public ArcGIS.Desktop.Framework.RelayCommand OKCommand { get; set; }

    public void Initialize(StepDecision question)
    {
      if (disposed)
        throw new ObjectDisposedException("QuestionDialogViewModel");

      // Each key of question.Responses becomes a caption and each value a return code; ToList
      // builds the sequence once so it is not re-run on every enumeration.
      Responses = question.Responses.Select(response => new ResponseVM { Caption = response.Key, ReturnCode = response.Value }).ToList();
      // For a dropdown, the first answer is preselected so OKCommand has an item to read; with
      // zero responses nothing is selected.
      if (question.ResponseDisplayType == StepDecisionDisplayType.Dropdown && question.Responses.Count > 0)
      {
        this.SelectedItem = this.Responses.FirstOrDefault();
      }

      Title = question.Title;
      Question = question.Question;
      // Compares only against the empty string, so a null question still gives Visible.
      bVisible = (question.Question != "") ? Visibility.Visible : Visibility.Collapsed;
      ResponseType = question.ResponseDisplayType;
      HasNote = question.HasNote;

      // Casts the command parameter to the clicked ResponseVM; its can-execute check always
      // returns true.
      this.ResponseButtonCommand = new ArcGIS.Desktop.Framework.RelayCommand((object item) =>
      {
        ResponseVM response = (ResponseVM)item;
        Response = new StepDecisionResponse
        {
          ReturnCode = response.ReturnCode,
          Response = response.Caption,
          Note = Note
        };
        DialogResult = true;
      }, () => { return true; }, false, false);
      // Takes no parameter and reads SelectedItem instead, which suits the dropdown display.
      this.OKCommand = new ArcGIS.Desktop.Framework.RelayCommand(() =>
      {
        Response = new StepDecisionResponse
        {
          ReturnCode = SelectedItem.ReturnCode,
          Response = SelectedItem.Caption,
          Note = Note
        };
        DialogResult = true;
      }, () => { return true; }, true, false);
    }

    /// <summary>
    /// Disconnects and clears both commands, then marks the instance disposed so a later Initialize
    /// throws ObjectDisposedException.
    /// </summary>
    public void Dispose()
    {
      this.ResponseButtonCommand.Disconnect();
      this.ResponseButtonCommand = null;
      this.OKCommand.Disconnect();
      this.OKCommand = null;
      disposed = true;
    }
  }
}
