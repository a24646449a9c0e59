/*
 * A view model for an update-properties step. The constructor passes each incoming
 * UpdatePropertiesStepDetails to InitializeInternal, which fills in choice lists and the current
 * selection for coded-value domain fields, priority and status. It then sets each display name
 * from a fixed table of built-in job fields, falling back to the alias. The same answer objects
 * are modified in place and added to the bound collection, and StepMode is set afterwards.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Steps.UpdateProperties
{
  internal class UpdatePropertiesContentViewModel : StepViewModelBase
  {
    #region Properties

    public ObservableCollection<UpdatePropertiesStepDetails> UpdatePropertiesStepProperties { get; set; }
    private StepMode stepMode;

    /// <summary>
    /// Case-insensitive map from built-in job field identifiers to localized display names.
    /// Identifiers missing from it display their Alias.
    /// </summary>
    private readonly Dictionary<string, string> jobPropertiesLookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "jobs.job_name", Resources.JobName },
        { "jobs.start_date", Resources.StartDate },
        { "jobs.due_date", Resources.DueDate },
        { "jobs.priority_rank", Resources.Priority },
        { "jobs.description", Resources.Description },
        { "jobs.owned_by", Resources.JobOwner },
        { "jobs.job_status", Resources.Status },
        { "jobs.notes", Resources.Notes },
        { "jobs.parent_job", Resources.ParentJobId }
    };

    public StepMode StepMode
    {
      get { return stepMode; }
      set { SetProperty(ref stepMode, value, () => StepMode); }
    }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Constructor used when then content is being used in the configuration pane.
    /// </summary>
    public UpdatePropertiesContentViewModel(string prompt,
                                            IEnumerable<UpdatePropertiesStepDetails> responses,
                                            string helpText,
                                            JobTemplate jobTemplate,
                                            StepMode stepMode,
                                            List<LookUpTableEntry> priorities,
                                            List<LookUpTableEntry> statuses)
      : base(prompt, helpText, haltOnError: false, pauseProceed: false)
    {
      InitializeInternal(responses, jobTemplate, priorities, statuses);
      // Assigned only after the property list has been built.
      StepMode = stepMode;
    }

    #endregion Constructors

    #region Private Methods

    private void InitializeInternal(IEnumerable<UpdatePropertiesStepDetails> responses, JobTemplate jobTemplate, List<LookUpTableEntry> priorities, List<LookUpTableEntry> statuses)
    {
      //Transfer the answers into the UpdatePropertiesStepProperties so they can be displayed
      this.UpdatePropertiesStepProperties = new ObservableCollection<UpdatePropertiesStepDetails>();
      foreach (var answer in responses)
      {
        // If this branch's conditions fail, for example when there is no template, the answer
        // falls through to the priority and status identifier checks.
        if (answer.DomainType == DomainType.CodedValue && jobTemplate != null && jobTemplate.ExtendedPropertyTableDefinitions != null)
        {
          //This is a domain field
          var alias = answer.GetIdentifierParts();
          var extendedTableName = alias.Item1;
          var extendedPropertyName = alias.Item2;
          // Rebuilt for each domain answer. ToDictionary throws ArgumentException if two table
          // definitions share a TableName.
          var extendedPropertyDefinitionLookup = jobTemplate.ExtendedPropertyTableDefinitions.ToDictionary(x => x.TableName);
          var domainValues = new List<KeyValuePair<string, string>>();
          // An unknown table or property leaves domainValues empty, so the selection falls back to
          // the raw value.
          if (extendedTableName != null && extendedPropertyDefinitionLookup.ContainsKey(extendedTableName))
          {
            var propertyDefinition = extendedPropertyDefinitionLookup[extendedTableName].ExtendedPropertyDefinitions.FirstOrDefault(prop => prop.PropertyName.Equals(extendedPropertyName, StringComparison.InvariantCultureIgnoreCase));
            if (propertyDefinition != null)
            {
              if (propertyDefinition.Domain is CodedValueDomain codedValueDomain && codedValueDomain.CodedValues != null)
              {
                // Key is the coded value's display name and Value is its code as a string.
                domainValues = codedValueDomain.CodedValues.Select(cv => new KeyValuePair<string, string>(cv.Name, cv.Code.ToString())).ToList();
              }
            }
          }
          KeyValuePair<string, string> selected;
          var value = answer.Value;
          if (!string.IsNullOrEmpty(value))
          {
            // Matches on the code. With codes {("High","2")}, a value of "2" selects ("High","2"),
            // while an unknown "9" yields ("9","9") so the raw value still displays.
            var index = domainValues.FindIndex(d => d.Value.Equals(value, StringComparison.InvariantCultureIgnoreCase));
            selected = index != -1 ? domainValues[index] : new KeyValuePair<string, string>(value, value);
          }
          else
          {
            // Key is empty and Value keeps the empty or null value as given.
            selected = new KeyValuePair<string, string>("", value);
          }
          answer.DomainValues = domainValues;
          answer.SelectedDomainValue = selected;
        }
        else if (answer.Identifier == "jobs.priority_rank" && priorities != null)
        {
          // Falls back to the first priority, or to a placeholder with Value "0" when the list is
          // empty. Both a missing and an unmatched value select this fallback.
          var first = priorities.Count > 0 ? priorities[0] : new LookUpTableEntry() { LookUpName = "", Value = "0" };
          LookUpTableEntry selected = first;
          var value = answer.Value;
          if (!string.IsNullOrEmpty(value))
          {
            // Priorities match on Value, while statuses below match on LookUpName.
            var index = priorities.FindIndex(v => v.Value.Equals(value, StringComparison.InvariantCultureIgnoreCase));
            selected = index != -1 ? priorities[index] : first;
          }
          answer.LookUpTable = priorities;
          answer.SelectedLookUpTableEntry = selected;
        }
        else if (answer.Identifier == "jobs.job_status" && statuses != null)
        {
          LookUpTableEntry selected = new LookUpTableEntry() { LookUpName = "", Value = "0" };
          var value = answer.Value;
          if (!string.IsNullOrEmpty(value))
          {
            var index = statuses.FindIndex(v => v.LookUpName.Equals(value, StringComparison.InvariantCultureIgnoreCase));
            // An unmatched status gets a fresh LookUpTableEntry with no values set, unlike the "0"
            // placeholder used when the value is empty.
            selected = index != -1 ? statuses[index] : new LookUpTableEntry();
          }
          answer.LookUpTable = statuses;
          answer.SelectedLookUpTableEntry = selected;
        }

        // The priority and status branches compare the untrimmed identifier with exact case. This
        // lookup trims it, ignores case and maps null to "" so TryGetValue never receives a null
        // key.
        var identifier = answer.Identifier?.Trim() ?? "";
        if (jobPropertiesLookup.TryGetValue(identifier, out string displayName))
        {
          answer.DisplayName = displayName;
        }
        else
        {
          answer.DisplayName = answer.Alias;
        }

        this.UpdatePropertiesStepProperties.Add(answer);
      }
    }

    #endregion Private Methods
  }
}
