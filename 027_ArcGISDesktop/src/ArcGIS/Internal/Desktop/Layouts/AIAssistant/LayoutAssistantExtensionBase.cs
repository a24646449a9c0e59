/*
 * Both methods ask the user a question through the base class's PromptUserAsync and return the
 * chosen option's ReturnValue as a string. Each builds choice controls, wraps them in an
 * AIUserRequest and awaits the prompt. Each returns null when the prompt returns false or nothing
 * is selected. Under FrameworkApplication.TestMode each returns a fixed answer without prompting.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  public abstract class LayoutAssistantExtensionBase
    : AIAssistantExtension
  {
    /// <summary>
    /// Offers two radio buttons and returns "Size" or "Template". Returns null if the prompt
    /// returns false or the request is cancelled.
    /// </summary>
    public async Task<string> ChooseSizeOrTemplate()
    {
      // return early if test mode
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode) return "size";
      // prompt user for size or template
      var choices = new List<AIControlChoice>() {
        new AIControlChoice() {
        DisplayName = "Create a layout by specifying paper size.",
        TooltipHeader = "Create from paper size",
        TooltipDescription = $"Create a layout using a paper size.",
        ReturnValue = "Size"
        },
        new AIControlChoice() {
        DisplayName = "Create a layout using a template.",
        TooltipHeader = "Create from template.",
        TooltipDescription = $"Create a layout using a predefined template.",
        ReturnValue = "Template"
        }
      };

      var controlInfo = new AIRadioButtonInfo()
      {
        Name = "ConfirmationRadio",
        Label = "Please choose:",
        Choices = choices
      };
      var userRequest = new AIUserRequest("Layout size not specified. Would you like to:", new List<AIControlInfo>() { controlInfo });
      var useUserRequest = await base.PromptUserAsync(userRequest);

      if (useUserRequest)
      {
        if (userRequest.IsCancelled)
          return null;

        // Only the first item of the final result counts. If Result is not a sequence, or its
        // first item is not an AIControlChoice, the chain yields null rather than throwing.
        var firstOrDefaultChoice = (userRequest.FinalResult?.Result as IEnumerable<object>)?.FirstOrDefault() as AIControlChoice;
        var promptValue = firstOrDefaultChoice?.ReturnValue as string;
        return promptValue;
      }
      return null;
    }

    /// <summary>
    /// Each option serves as both display text and return value, so the picked string comes back
    /// unchanged. In test mode the first option is returned, or null for an empty array.
    /// </summary>
    public async Task<string> PickOneAsync(string label, string message, string[] options)
    {
      // early return for test mode ui
      if (FrameworkApplication.TestMode) return options.FirstOrDefault();

      // convert options into a list of AIControlChoice (strings and return value the same)
      var choices = options.Select(opt => new AIControlChoice()
      {
        DisplayName = opt,
        TooltipHeader = opt,
        TooltipDescription = $"Select '{opt}'",
        ReturnValue = opt
      }).ToList();

      // create AIComboBoxInfo using the options
      var comboBox = new AIComboBoxInfo()
      {
        Name = "PickOneCombo",
        Label = label,
        Items = choices
      };

      // call chat with user request and combo box ctrl
      var userRequest = new AIUserRequest(message, new List<AIControlInfo>() { comboBox });
      // The answer is read back from the comboBox instance placed in the request, not from the
      // request's FinalResult as ChooseSizeOrTemplate does.
      if (await base.PromptUserAsync(userRequest))
        return comboBox.SelectedItem?.ReturnValue as string;
      return null;
    }
  }
}
