using System;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// This is passed to a step decision callback closure that allows a client to view the available response options and get or set
    /// a note for the decision.
    /// </summary>
    public sealed class StepDecision
    {
        /// <summary>
        /// The question part of the question string
        /// </summary>
        public String Question { get; private set; }

        /// <summary>
        /// The title part of the question string
        /// </summary>
        public String Title { get; private set; }

        /// <summary>
        /// All possible responses for this question. The key is the response string and the value is the return code.
        /// </summary>
        public IReadOnlyDictionary<String, Int32> Responses { get; private set; }

        /// <summary>
        /// How to display the response in the UI, as a dropdown or a set of buttons
        /// </summary>
        public StepDecisionDisplayType ResponseDisplayType { get; private set; }

        /// <summary>
        /// Whether a note can be entered for the decision
        /// </summary>
        public bool HasNote { get; private set; }

        /// <summary>
        /// This form reads the question, title, display type and note flag from one delimited
        /// string.
        /// </summary>
        internal StepDecision(string questionString, string responseString)
        {
            ParseQuestion(questionString);
            Responses = TextUtilities.ParseQAResponseStream(responseString);
        }

        /// <summary>
        /// Here the parts are passed separately, and HasNote stays false.
        /// </summary>
        internal StepDecision(string questionString, string title, string responseString, StepDecisionDisplayType displayType = StepDecisionDisplayType.Dropdown)
        {
            Question = questionString;
            Title = title;
            ResponseDisplayType = displayType;
            Responses = TextUtilities.ParseQAResponseStream(responseString);
        }

        /// <summary>
        /// The string needs at least "Question|Title", because a missing title makes args[1] throw.
        /// Example: "Proceed?|Review|dd|note" gives a dropdown with a note, while "Proceed?|Review"
        /// gives buttons with no note.
        /// </summary>
        private void ParseQuestion(string strQuestion)
        {
            //Question in form of Question|Title|dd|note
            //Last two are optional, default to buttons and no note.
            string[] args = strQuestion.Split('|');

            Question = args[0];
            Title = args[1];

            // Only the exact lowercase "dd" selects a dropdown. Any other third part means
            // buttons.
            if (args.Length >= 3 && args[2] == "dd")
            {
                ResponseDisplayType = StepDecisionDisplayType.Dropdown;
            }
            else
            {
                ResponseDisplayType = StepDecisionDisplayType.Button;
            }

            // Only the exact lowercase "note" enables a note.
            if (args.Length >= 4 && args[3] == "note")
            {
                HasNote = true;
            }
            else
            {
                HasNote = false;
            }
        }
    }
}
