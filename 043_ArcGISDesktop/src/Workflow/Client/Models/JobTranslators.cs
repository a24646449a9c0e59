/*
 * Converts the workflow service's REST models for jobs, attachments and comments into client
 * models, returning null whenever the input is null. ToJob loads the configured users and groups
 * once, then uses them to replace user names and group ids with display names for the closing user
 * and for each current step's assignee. Extended and related property tables are kept only when
 * the job template has a table definition whose name matches ignoring case. Each property value is
 * turned into a display string, and coded-value domains also supply a display name.
 * Feature-service tables carry the table's unique-id value instead of translated properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Holds extension methods, so callers convert a REST object with a call such as
    /// restJob.ToJob().
    /// </summary>
    internal static class JobTranslators
    {
        /// <summary>
        /// Builds the client Job in a fixed order: extended tables, related tables, parent name,
        /// holds and closing user first, then the Job object itself, which also maps the current
        /// steps and active versions.
        /// </summary>
        public static Job ToJob(this EsriWorkflowModelsRestJob job)
        {
            if (job == null) return null;

            // Both lookups are read once here and reused for every step and for the closing user,
            // instead of being fetched again per item.
            var users = WorkflowClientModule.ConfigurationManager.GetUsers();
            var groups = WorkflowClientModule.ConfigurationManager.GetGroups();

            #region Translate Extended Properties

            var extendedProperties = new List<ExtendedPropertyTable>();
            if (null != job.ExtendedProperties)
            {
                // The template is fetched only when the job has extended properties, and its table
                // definitions decide which tables and properties are kept.
                var jobTemplate = WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true);
                for (int i = 0; i < job.ExtendedProperties.Count; i++)
                {
                    var currentExtendedPropertyTable = job.ExtendedProperties[i];
                    var properties = new List<JobProperty>();
                    // Table names match ignoring case. SingleOrDefault throws if two definitions
                    // match the same name, and a table with no matching definition is left out of
                    // the result.
                    var matchingDefinition = jobTemplate.ExtendedPropertyTableDefinitions.SingleOrDefault(x =>
                        string.Compare(x.TableName, currentExtendedPropertyTable.TableName, System.StringComparison.OrdinalIgnoreCase) == 0);
                    if (null != matchingDefinition)
                    {
                        // Feature-service tables take a separate path: their property list stays
                        // empty and only the unique-id value is kept.
                        if (currentExtendedPropertyTable.FeatureServiceProperties != null)
                        {
                            var fsp = currentExtendedPropertyTable.FeatureServiceProperties.ToFeatureServiceProperties();

                            // A feature-service table with no unique-id field is dropped entirely,
                            // because the continue below runs whether or not it was added.
                            if (fsp.FeatureServiceUniqueId != null)
                            {
                                // The unique-id field is found with string.Equals, so this match
                                // is case-sensitive, unlike the table and property matches. A
                                // missing field or a null value gives an empty string.
                                var featureServiceUniqueProperty = currentExtendedPropertyTable.Properties.FirstOrDefault(property => fsp.FeatureServiceUniqueId.Equals(property.PropertyName));
                                var featureServiceValue = featureServiceUniqueProperty?.Value
                                    ?.ToString() ?? string.Empty;
                                extendedProperties.Add(new ExtendedPropertyTable()
                                {
                                    TableName = currentExtendedPropertyTable.TableName,
                                    TableAlias = matchingDefinition.TableAlias,
                                    Properties = properties,
                                    IsFeatureServiceTable = true,
                                    FeatureServiceUniqueIdValue = featureServiceValue,
                                    FeatureServiceProperties = fsp
                                });
                            }
                            continue;
                        }

                        // Every property passes through the same steps: format the value, find its
                        // definition, then resolve a coded-value domain if there is one.
                        for (int j = 0; j < currentExtendedPropertyTable.Properties.Count; j++)
                        {
                            var p = currentExtendedPropertyTable.Properties[j];

                            // DateTime values become a local short date, so the time of day is
                            // dropped. Other values go through Convert.ToString, which turns a
                            // null into an empty string.
                            string value = p.Value is DateTime propertyValue
                                ? propertyValue.ToLocalTime().ToString("d")
                                : Convert.ToString(p.Value);

                            // A property whose name has no definition in the template table,
                            // ignoring case, is skipped and does not appear in the output.
                            var definition = matchingDefinition.ExtendedPropertyDefinitions.SingleOrDefault(x =>
                                string.Compare(x.PropertyName, p.PropertyName, StringComparison.OrdinalIgnoreCase) == 0);
                            if (null != definition)
                            {
                                // Only coded-value domains are resolved here. A definition with
                                // any other kind of domain falls through to the plain property
                                // below.
                                if (null != definition.Domain)
                                {
                                    var domain = definition.Domain as CodedValueDomain;
                                    if (domain != null && domain.CodedValues != null)
                                    {
                                        // Codes match on their string form, so a stored value "2"
                                        // matches an integer code 2 and shows that code's name.
                                        // When no code matches, both the value and the display
                                        // value become empty strings.
                                        var matching = domain.CodedValues.Where(x => Convert.ToString(x.Code) == value)
                                            .FirstOrDefault();
                                        value = Convert.ToString(matching?.Code) ?? string.Empty;
                                        string displayValue = matching?.Name ?? string.Empty;
                                        properties.Add(new JobProperty(definition.PropertyName, definition.PropertyAlias, value, true, definition.Visible, false, true, displayValue));
                                        // The continue stops the same property from being added a
                                        // second time by the plain branch below.
                                        continue;
                                    }
                                }
                                // Compared with the coded-value case, this call differs only in
                                // the argument before the display value, false here, and in the
                                // empty display value.
                                properties.Add(new JobProperty(definition.PropertyName, definition.PropertyAlias, value, true, definition.Visible, false, false, ""));
                            }
                        }

                        extendedProperties.Add(new ExtendedPropertyTable()
                        {
                            TableName = currentExtendedPropertyTable.TableName,
                            TableAlias = matchingDefinition.TableAlias,
                            Properties = properties,
                        });
                    }
                }
            }

            #endregion

            #region Translate Related Properties

            // Related tables use the same template matching and value formatting as extended
            // tables. They also hold a list of entries, each numbered with its position and the
            // total count.
            var relatedPropertyTables = new List<RelatedPropertyTable>();
            if (null != job.RelatedProperties)
            {
                var jobTemplate = WorkflowClientModule.ConfigurationManager.GetJobTemplate(job.JobTemplateId, true);
                for (int i = 0; i < job.RelatedProperties.Count; i++)
                {
                    var currentRelatedPropertyTable = job.RelatedProperties[i];
                    var entries = new List<RelatedPropertyEntry>();
                    // Entries are numbered from 1, so for a table with three entries the newest is
                    // shown as entry 1 of 3 through Resources.OfClause.
                    int count = 1;
                    var matchingDefinition = jobTemplate.ExtendedPropertyTableDefinitions.SingleOrDefault(x =>
                        string.Compare(x.TableName, currentRelatedPropertyTable.TableName, System.StringComparison.OrdinalIgnoreCase) == 0);
                    if (null != matchingDefinition)
                    {
                        if (currentRelatedPropertyTable.FeatureServiceProperties != null)
                        {
                            var fsp = currentRelatedPropertyTable.FeatureServiceProperties.ToFeatureServiceProperties();

                            if (fsp.FeatureServiceUniqueId != null)
                            {
                                string featureServiceValue = string.Empty;
                                // Sorting newest first by CreatedDate replaces the Entries list on
                                // the REST object itself before the entries are numbered.
                                currentRelatedPropertyTable.Entries = currentRelatedPropertyTable.Entries.OrderByDescending(e => e.CreatedDate).ToList(); //Ensure Order By
                                foreach (var currentProperty in currentRelatedPropertyTable.Entries)
                                {
                                    var featureServiceUniqueProperty = currentProperty.Properties.FirstOrDefault(property => fsp.FeatureServiceUniqueId.Equals(property.PropertyName));
                                    // Each entry holds its own unique-id value, read from that
                                    // entry's properties. A missing field gives an empty string.
                                    featureServiceValue = featureServiceUniqueProperty?.Value
                                        ?.ToString() ?? string.Empty;
                                    // Feature-service entries get an empty property list, and
                                    // their creation time uses the default local format, not the
                                    // "g" format used for regular entries.
                                    var entry = new RelatedPropertyEntry
                                    {
                                        Properties = new List<JobProperty>(),
                                        CreatedDate = currentProperty.CreatedDate.ToLocalTime().ToString(),
                                        Id = currentProperty.Id,
                                        EntryIndex = string.Format(Resources.OfClause, count, currentRelatedPropertyTable.Entries.Count),
                                        TableName = matchingDefinition.TableName,
                                        TableAlias = matchingDefinition.TableAlias,
                                        FeatureServiceUniqueIdValue = featureServiceValue,
                                        IsFeatureServiceTable = true
                                    };
                                    count++;
                                    entries.Add(entry);
                                }

                                relatedPropertyTables.Add(new RelatedPropertyTable
                                {
                                    TableName = matchingDefinition.TableName,
                                    TableAlias = matchingDefinition.TableAlias,
                                    IsFeatureServiceTable = true,
                                    FeatureServiceProperties = fsp,
                                    Entries = entries
                                });
                            }
                            // As with extended tables, a feature-service related table without a
                            // unique-id field is dropped, and the regular entry path is always
                            // skipped.
                            continue;
                        }

                        // Regular related tables use the same newest-first order, so the entry
                        // numbering in both paths starts from the most recent entry.
                        currentRelatedPropertyTable.Entries = currentRelatedPropertyTable.Entries.OrderByDescending(e => e.CreatedDate).ToList(); //Ensure Order By
                        foreach (var currentProperty in currentRelatedPropertyTable.Entries)
                        {
                            var jobProperties = new List<JobProperty>();
                            for (int j = 0; j < currentProperty.Properties.Count; j++)
                            {
                                var p = currentProperty.Properties[j];

                                var value = p.Value is DateTime propertyValue
                                    ? propertyValue.ToLocalTime().ToString("d")
                                    : Convert.ToString(p.Value);

                                // Property values and definitions here follow the same rules as
                                // extended properties: local short dates, case-insensitive names,
                                // and coded-value display names.
                                var definition = matchingDefinition.ExtendedPropertyDefinitions.SingleOrDefault(x =>
                                    string.Compare(x.PropertyName, p.PropertyName, StringComparison.OrdinalIgnoreCase) == 0);
                                if (null != definition)
                                {
                                    if (null != definition.Domain)
                                    {
                                        var domain = definition.Domain as CodedValueDomain;
                                        if (domain != null && domain.CodedValues != null)
                                        {
                                            var matching = domain.CodedValues.Where(x => Convert.ToString(x.Code) == value)
                                                .FirstOrDefault();
                                            value = Convert.ToString(matching?.Code) ?? string.Empty;
                                            string displayValue = matching?.Name ?? string.Empty;
                                            jobProperties.Add(new JobProperty(definition.PropertyName, definition.PropertyAlias, value, true, definition.Visible, false, true, displayValue));
                                            continue;
                                        }
                                    }
                                    jobProperties.Add(new JobProperty(definition.PropertyName, definition.PropertyAlias, value, true, definition.Visible, false, false, ""));
                                }
                            }

                            // Each entry's creation time is shown as a local general date and
                            // short time ("g").
                            entries.Add(new RelatedPropertyEntry()
                            {
                                EntryIndex = string.Format(Resources.OfClause,
                                    count, currentRelatedPropertyTable.Entries.Count),
                                Id = currentProperty.Id,
                                CreatedDate = currentProperty.CreatedDate.ToLocalTime().ToString("g"),
                                Properties = jobProperties,
                                TableName = matchingDefinition.TableName,
                                TableAlias = matchingDefinition?.TableAlias
                            });

                            count++;
                        }

                        relatedPropertyTables.Add(new RelatedPropertyTable()
                        {
                            TableName = matchingDefinition.TableName,
                            TableAlias = matchingDefinition?.TableAlias,
                            Entries = entries
                        });
                    }
                }
            }

            #endregion

            // ParentJob ends up as the parent's name, or an empty string if there is no parent or
            // the lookup throws. ParentJobId keeps the raw id either way.
            var parent = string.Empty;
            if (!string.IsNullOrEmpty(job.ParentJob))
            {
                // Any exception from the name lookup is swallowed, so a failed lookup does not
                // stop the rest of the job from being translated.
                try
                {
                    parent = WorkflowClientModule.JobsManagerInternal.GetParentJobName(job.ParentJob);
                }
                catch { }
            }

            // Holds are copied field by field. A null list from the service stays null rather than
            // becoming an empty list.
            var holds = job.Holds != null ? job.Holds.Select(x => new JobHold
            {
                JobId = x.JobId,
                StepId = x.StepId,
                HoldId = x.HoldId,
                SetBy = x.SetBy,
                SetDate = x.SetDate,
                ScheduledRelease = x.ScheduledRelease,
                ReleasedBy = x.ReleasedBy,
                ReleasedDate = x.ReleasedDate,
                DependentJobId = x.DependentJobId,
                DependentStepId = x.DependentStepId
            }).ToList() : null;

            // The closing user matches on Username, ignoring case under the current culture. When
            // no user matches, FirstOrDefault returns a pair whose Value is null, so the raw
            // ClosedBy text is used instead.
            var closedByUser = users.FirstOrDefault(x =>
                    x.Value.Username.Equals(job.ClosedBy, StringComparison.CurrentCultureIgnoreCase)).Value?.FullName ??
                               job.ClosedBy;

            // Active versions are copied field by field into an array. Current steps are sorted by
            // step name, not kept in service order.
            return new Job
            {
                JobId = job.JobId,
                JobName = job.JobName,
                Description = job.Description,
                OwnedBy = job.OwnedBy,
                DueDate = job.DueDate,
                Priority = job.Priority,
                JobStatus = job.JobStatus,
                StartDate = job.StartDate,
                JobTemplateId = job.JobTemplateId,
                ParentJob = parent,
                ParentJobId = job.ParentJob,
                JobTemplateName = job.JobTemplateName,

                CurrentSteps = job.CurrentSteps
                    .Select(x =>
                    {
                        // A group assignee is looked up in the groups for a group name, and a user
                        // assignee in the users for a full name. Any other assignment type keeps a
                        // null here.
                        string assignedToFullName = null;
                        if (x.AssignedTo != null)
                        {
                            if ((x.AssignedType == EsriWorkflowModelsRestAssignedType.Group) && groups.ContainsKey(x.AssignedTo))
                                assignedToFullName = groups[x.AssignedTo]?.Name;
                            else if (x.AssignedType == EsriWorkflowModelsRestAssignedType.User && users.ContainsKey(x.AssignedTo))
                                assignedToFullName = users[x.AssignedTo]?.FullName;
                        }
                        // The assignee display falls back from full name, to the raw assignee, to
                        // Resources.Unassigned. AssignedType maps Group to 2, User to 1 and any
                        // other value to 0. IsScheduleHold is true whenever a scheduled release
                        // time is present.
                        return new CurrentStep()
                        {
                            AssignedToFullName = assignedToFullName ?? x.AssignedTo ?? Resources.Unassigned,
                            AssignedTo = x.AssignedTo ?? Resources.Unassigned,
                            AssignedType = (AssignedType)(x.AssignedType == EsriWorkflowModelsRestAssignedType.Group ? 2 : (x.AssignedType == EsriWorkflowModelsRestAssignedType.User ? 1 : 0)),
                            StepId = x.StepId,
                            StepName = x.StepName,
                            IsHeld = x.ManualHold ?? false,
                            HoldScheduledRelease = x.HoldScheduledRelease,
                            IsScheduleHold = x.HoldScheduledRelease.HasValue
                        };
                    })
                    .OrderBy(step => step.StepName)
                    .ToList(),

                ExtendedProperties = extendedProperties,
                RelatedProperties = relatedPropertyTables,
                Holds = holds,
                Notes = job.Notes,
                ActiveVersions = job.ActiveVersions.Select(x => new WorkflowJobVersion()
                {
                    Name = x.Name,
                    Url = x.Url,
                    LayerItemId = x.LayerItemId,
                    VersionId = x.VersionId,
                    PrivateUrl = x.PrivateUrl,
                    ReplicaId = x.ReplicaId,
                    ReplicaLocation = x.ReplicaLocation,
                    ReplicaName = x.ReplicaName,
                }).ToArray(),
                ClosedBy = closedByUser
            };
        }

        /// <summary>
        /// Copies the attachment's fields into the client model, placing the REST Url in Uri.
        /// </summary>
        public static Attachment ToAttachment(this EsriWorkflowModelsRestJobAttachmentDescription attachment)
        {
            if (attachment == null) return null;
            return new Attachment { AttachmentId = attachment.Id, Alias = attachment.Alias, Folder = attachment.Folder, Uri = attachment.Url, LastModified = attachment.LastModified, LastModifiedBy = attachment.LastModifiedBy };
        }

        /// <summary>
        /// Trims surrounding whitespace from the comment text. A null comment text stays null, and
        /// the other fields are copied unchanged.
        /// </summary>
        public static JobComment ToJobComment(this EsriWorkflowModelsRestJobComment comment)
        {
            if (comment == null) return null;
            return new JobComment
            {
                CommentId = comment.CommentId,
                Comment = comment.Comment?.Trim(),
                JobId = comment.JobId,
                LastModified = comment.LastModified,
                LastModifiedBy = comment.LastModifiedBy
            };
        }
    }
}
