/*
 * Builds the list of editable job properties for an update-properties step. Each incoming property
 * is prepared by its kind: coded-value properties get their domain choices from the job template's
 * extended property tables, the priority and status properties get their lookup lists, and the
 * owner property is made required. Every property then gets a display name from the localized
 * table, falling back to its alias, and is added in input order. The step mode is set after the
 * list is built.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client;
using ArcGIS.Desktop.Workflow.Client.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.UpdateProperties
{
   internal class UpdatePropertiesContentViewModel : StepViewModelBase
   {
      public ObservableCollection<UpdatePropertiesStepDetails> UpdatePropertiesStepProperties { get; set; }

      private StepMode stepMode;

      public UpdatePropertiesContentViewModel(string jobId,
         string prompt,
         IEnumerable<UpdatePropertiesStepDetails> responses,
         string helpText, string helpLink,
         JobTemplate jobTemplate,
         StepMode stepMode,
         List<LookUpTableEntry> priorities,
         List<LookUpTableEntry> statuses)
         : base(jobId, prompt, helpText, helpLink)
      {
         // InitializeInternal can read jobPropertiesLookup because field initializers run before
         // the constructor body.
         InitializeInternal(responses, jobTemplate, priorities, statuses);
         StepMode = stepMode;
      }

      public StepMode StepMode
      {
         get { return stepMode; }
         set
         {
            SetProperty(ref stepMode, value, () => StepMode);
         }
      }

      private void InitializeInternal(IEnumerable<UpdatePropertiesStepDetails> responses, JobTemplate jobTemplate, List<LookUpTableEntry> priorities, List<LookUpTableEntry> statuses)
      {
         UpdatePropertiesStepProperties = new ObservableCollection<UpdatePropertiesStepDetails>();

         foreach (var response in responses)
         {
            // This branch is tested first, so a coded-value property skips the priority, status
            // and owner branches below but still gets a display name.
            if (response.DomainType == DomainType.CodedValue &&
                jobTemplate != null &&
                jobTemplate.ExtendedPropertyTableDefinitions != null)
            {
               // Parse identifier
               var identifierParts = response.GetIdentifierParts();
               var table = identifierParts.Item1;
               var propertyName = identifierParts.Item2;
               
               // Table definitions are keyed by table name with the default case-sensitive
               // comparison, while property names below are matched ignoring case.
               var extPropTables = jobTemplate.ExtendedPropertyTableDefinitions.ToDictionary(x => x.TableName);
               // If the table, the property or a coded-value domain is not found, the list stays
               // empty and the property is offered no choices.
               List<KeyValuePair<string, string>> dictionary = new List<KeyValuePair<string, string>>();
               if (null != table && extPropTables.ContainsKey(table))
               {
                  // Get Coded Value Domain for the given identifier
                  var extProps = extPropTables[table].ExtendedPropertyDefinitions;
                  var extProp = extProps.FirstOrDefault(prop => 
                     prop.PropertyName.Equals(propertyName, StringComparison.InvariantCultureIgnoreCase));
                  if (extProp != null)
                  {
                     var codedValDomain = extProp.Domain as CodedValueDomain;
                     if (codedValDomain != null && codedValDomain.CodedValues != null)
                     {
                        // Each pair holds the coded value's name as key and its code, as text, as
                        // value; SelectedDomainValue later shows the key and stores the value.
                        dictionary = codedValDomain.CodedValues.Select(cv => new KeyValuePair<string, string>(cv.Name, cv.Code.ToString())).ToList();
                     }
                  }
               }

               var choice = response.Value;
               KeyValuePair<string, string> selectedDomainValue;
               if (!String.IsNullOrEmpty(choice))
               {
                  var index = dictionary.FindIndex(d => d.Value.Equals(choice, StringComparison.InvariantCultureIgnoreCase));
                  // A stored choice that matches no code is kept as both name and code, so the
                  // field still shows and keeps it; for example, "7" with codes "1" and "2"
                  // becomes ("7", "7").
                  selectedDomainValue = index != -1 ? dictionary[index] : new KeyValuePair<string, string>(choice, choice);
               }
               else // no value selected, set TextBox to [Not Set]
               {
                  // An empty key leaves the placeholder blank while Value keeps the null or empty
                  // choice.
                  selectedDomainValue = new KeyValuePair<string, string>(string.Empty, choice);
               }

               response.DomainValues = dictionary;
               response.SelectedDomainValue = selectedDomainValue;
            }

            else if (response.Identifier == "jobs.priority_rank" && priorities != null)
            {
               // With an empty priority list, a blank entry with value 0 stands in, so the
               // selection is never null.
               var firstPickList = priorities.Count > 0 ? priorities[0] : new LookUpTableEntry { LookUpName = "", Value = 0 };
               LookUpTableEntry selectedLookUpEntry = firstPickList;

               var choice = response.Value;
               if (!String.IsNullOrEmpty(choice))
               {
                  var index = priorities.FindIndex(v => v.Value.ToString() == choice);
                  // An empty or unmatched choice falls back to the first priority, and assigning
                  // SelectedLookUpTableEntry then overwrites Value with that entry's value.
                  selectedLookUpEntry = index != -1 ? priorities[index] : firstPickList;
               }

               response.LookUpTable = priorities;
               response.SelectedLookUpTableEntry = selectedLookUpEntry;
            }

            else if (response.Identifier == "jobs.job_status" && statuses != null)
            {
               LookUpTableEntry selectedLookUpEntry = new LookUpTableEntry { LookUpName = "", Value = 0 };

               var choice = response.Value;
               if (!String.IsNullOrEmpty(choice))
               {
                  // Statuses are matched by name ignoring case, unlike priorities, which are
                  // matched on the text of their value.
                  var index = statuses.FindIndex(v => v.LookUpName.Equals(choice, StringComparison.InvariantCultureIgnoreCase));
                  // An unmatched name selects a default-constructed entry, while an empty choice
                  // keeps the blank entry with value 0.
                  selectedLookUpEntry = index != -1 ? statuses[index] : new LookUpTableEntry();
               }

               response.LookUpTable = statuses;
               response.SelectedLookUpTableEntry = selectedLookUpEntry;
            }
            else if (response.Identifier == "jobs.owned_by")
            {
               // Required must be set before the reassignment below so that validation takes it
               // into account.
               response.Required = true;
               // Assigning Value again validates it as required, so an empty owner is flagged.
               response.Value = response.Value;
            }

            // A null identifier becomes an empty key, and trimming lets padded identifiers match
            // the case-insensitive table.
            string identifier = response.Identifier?.Trim() ?? "";
            string localizedResourceString;
            if (jobPropertiesLookup.TryGetValue(identifier, out localizedResourceString))
            {
               response.DisplayName = localizedResourceString;
            }
            else
            {
               response.DisplayName = response.Alias;
            }

            UpdatePropertiesStepProperties.Add(response);
         }
      }

      #region localized job properties 

      /// <summary>
      /// Lookup table of job properties to localized display strings, based on their actual database names.
      /// </summary>
      private Dictionary<string, string> jobPropertiesLookup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
         {"jobs.job_name", Resources.JobName},
         {"jobs.start_date", Resources.StartDate},
         {"jobs.due_date", Resources.DueDate},
         {"jobs.priority_rank", Resources.Priority},
         {"jobs.description", Resources.Description},
         {"jobs.owned_by", Resources.JobOwner},
         {"jobs.job_status", Resources.Status},
         {"jobs.notes", Resources.Notes},
         {"jobs.parent_job", Resources.ParentJobId}
      };

      #endregion
   }
}
