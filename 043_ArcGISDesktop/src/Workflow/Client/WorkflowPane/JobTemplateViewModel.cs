/*
 * View model for one job template shown in the workflow pane. The constructor copies the
 * template's id, name and description into bindable properties and keeps the parent pane only
 * through a weak reference. CreateJobCommand looks the pane up again when run and asks it to
 * create a job from the stored template. A missing pane or a failure is logged and shown to the
 * user through projectHelper, while a server connection failure is passed to the module's workflow
 * pane.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using System;
using System.Windows.Input;
using WorkflowPaneViewModel = ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane.WorkflowPaneViewModel;
using IProjectHelper = ArcGIS.Desktop.Internal.Workflow.Client.Steps.IProjectHelper;
using ProjectHelper = ArcGIS.Desktop.Internal.Workflow.Client.Steps.ProjectHelper;
using WorkflowManagerConnectionException = ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerConnectionException;
using Logger = ArcGIS.Desktop.Internal.Workflow.Client.Utilities.Logger;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    class JobTemplateViewModel : ViewModelBase
    {
        /// <summary>
        /// Weak so this view model does not keep the pane alive; once the pane is gone,
        /// TryGetTarget gives null.
        /// </summary>
        private readonly System.WeakReference<WorkflowPaneViewModel> parentWR;

        /// <summary>
        /// jobTemplate must not be null, as its members are read right away; the private setters
        /// mean these properties are set only here.
        /// </summary>
        public JobTemplateViewModel(JobTemplateDescription jobTemplate, WorkflowPaneViewModel parent)
        {
            parentWR = new System.WeakReference<WorkflowPaneViewModel>(parent);
            JobTemplate = jobTemplate;
            JobTemplateId = jobTemplate.JobTemplateId;
            JobTemplateName = jobTemplate.JobTemplateName;
            Description = jobTemplate.Description;
        }

        /// <summary>
        /// The whole description, not just its id, is handed to the pane when a job is created.
        /// </summary>
        private JobTemplateDescription JobTemplate { get; set; }

        private string jobTemplateId;
        public string JobTemplateId
        {
            get { return jobTemplateId; }
            private set
            {
                base.SetProperty(ref jobTemplateId, value, () => JobTemplateId);
            }
        }
        private string jobTemplateName;
        public string JobTemplateName
        {
            get { return jobTemplateName; }
            private set
            {
                base.SetProperty(ref jobTemplateName, value, () => JobTemplateName);
            }
        }

        /// <summary>
        /// Not readonly, so code in the same assembly can swap it; ShowNotification uses whichever
        /// helper is set.
        /// </summary>
        internal IProjectHelper projectHelper = new ProjectHelper();

        private string description;
        public string Description
        {
            get { return description; }
            private set
            {
                base.SetProperty(ref description, value, () => Description);
            }
        }

        public ICommand CreateJobCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        WorkflowPaneViewModel pane;
                        parentWR.TryGetTarget(out pane);

                        // A null pane is not an exception, so it is logged and reported here
                        // rather than in the catch blocks.
                        if (pane != null)
                        {
                            pane.CreateJob(JobTemplate);
                        }
                        else
                        {
                            Logger.Log(() => string.Format("Unable to create job for job template {0}, no workflow pane found.", jobTemplateName), 
                                Logger.Level.Error, "CreateJobCommand");
                            ShowNotification();
                        }
                    }
                    catch (WorkflowManagerConnectionException ex)
                    {
                        // Connection failures are logged at Message level and sent to the module's
                        // pane for server error handling, with no notification from here; this
                        // catch must stay ahead of the general one, or C# rejects it.
                        Logger.Log(() => "Failed to make connection to Workflow Server: " + ex.ToString(),
                            Logger.Level.Message, "CreateJobCommand");

                        WorkflowClientModule.WorkflowPane.HandleServerError();
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(() => string.Format("Unable to create job for job template {0}: {1}", jobTemplateName, ex),
                            Logger.Level.Error, "CreateJobCommand");
                        ShowNotification();
                    }
                }, true);
            }
        }

        private void ShowNotification()
        {
            projectHelper.ShowNotification(Resources.CreateJob, String.Format(Resources.FailedToCreateJob, JobTemplateName),
                      "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/GenericErrorStop32.png");
        }
    }
}
