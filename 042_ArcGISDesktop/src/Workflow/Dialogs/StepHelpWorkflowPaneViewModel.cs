/*
 * Tracks step help windows in a static map from job ID to step ID to a weak reference, so the map
 * does not keep a window alive. Show reuses a window that GetAndShowWindow returns, or builds one,
 * binds a new view model and fills it with the step's embedded HTML, link or an empty page.
 * OpenShownWindows and CloseShownWindows re-show or hide one job's windows, and the view model's
 * isShown flag keeps windows the user closed from coming back. CloseOpenWindows passes each job's
 * map to CloseWindowsBase and then forgets them all.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Properties;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using ArcGIS.Desktop.Internal.Workflow.Utilities;
using ArcGIS.Desktop.Workflow.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Workflow.Dialogs
{
    internal class StepHelpWorkflowPaneViewModel : StepHelpViewModel
    {        
        /// <summary>
        /// popups already open, Job ID -> StepID -> StepHelpView
        /// </summary>
        protected static Dictionary<string, Dictionary<string, WeakReference<StepHelpView>>> popups_active = 
            new Dictionary<string, Dictionary<string, WeakReference<StepHelpView>>>();

        /// <summary>
        /// On the new-window path the returned reference is created here, separate from the one
        /// stored in the map; if the catch block ran, the window it points to is already closed.
        /// </summary>
        public static WeakReference<StepHelpView> Show(Job job, WorkflowStepDetails wfStep)
        {
            if (popups_active.TryGetValue(job.ID, out Dictionary<string, WeakReference<StepHelpView>> jobSteps))
            {
                // A non-null result ends the call with the existing window; null falls through to
                // creating a new window, whose entry replaces this step's old one.
                WeakReference<StepHelpView> help = GetAndShowWindow(wfStep.StepID, jobSteps);

                if (help != null)
                {
                    return help;
                }
            }
            else
            {
                // This is the job's first window, so its step map is created here; that lets the
                // assignment below index popups_active[job.ID] directly.
                jobSteps = new Dictionary<string, WeakReference<StepHelpView>>();
                popups_active[job.ID] = jobSteps;
            }

            StepHelpView w = new StepHelpView();

            // Registered before showing so the catch block can remove it; an existing entry for
            // the same step is overwritten.
            popups_active[job.ID][wfStep.StepID] = new WeakReference<StepHelpView>(w);

            StepHelpWorkflowPaneViewModel vm = new StepHelpWorkflowPaneViewModel()
            {
                _w = new WeakReference<Window>(w),
                OnClose = new RelayCommand(() =>
                {
                    // The command reaches the view model through DataContext; clearing isShown
                    // keeps OpenShownWindows from reopening a window the user dismissed, and Hide
                    // keeps both the window and its map entry.
                    var helpVm = (w.DataContext as StepHelpWorkflowPaneViewModel);
                    helpVm.isShown = false;
                    w.Hide();
                }, () => { return true; })
            };

            w.DataContext = vm;

            // In WPF an owned window stays above its owner and is minimized with it.
            w.Owner = Application.Current.MainWindow;

            vm.Initialize();

            // Any exception from showing the window or loading its content closes the window and
            // removes only this step's entry; the job's map stays.
            try
            {
                w.Show();
                vm.isShown = true;
                vm.Title = $"{job.Name} - {wfStep.StepName}";

                // StepURL and StepHtml are exclusive: the one not used is set to null before the
                // other is set.
                if (wfStep.StepDescriptionType == StepDescriptionType.EmbeddedHTML)
                {
                    vm.StepURL = null;
                    vm.StepHtml = wfStep.StepDescription;
                }
                else if (wfStep.StepDescriptionType == StepDescriptionType.Link)
                {
                    vm.StepHtml = null;
                    vm.StepURL = wfStep.StepDescription;
                }
                else
                {
                    // Any other description type shows an empty HTML document.
                    vm.StepURL = null;
                    vm.StepHtml = "<HTML></HTML>";
                }
            }
            catch (Exception)
            {
                // exception throw because step info cannot be opened (invalid url, html, etc.)
                // close current view
                w.Close();

                // remove from the dictionary as we no longer need it
                popups_active[job.ID].Remove(wfStep.StepID);

                // show a friendly error message
                DialogHelper.ShowDialog(Resources.Error, Resources.ErrorOpeningStepHelp, MessageType.Error);
            }

            return new WeakReference<StepHelpView>(w);
        }


        public static void OpenShownWindows(string jobId)
        {
            // A null or empty ID, or an ID with no map, leaves everything unchanged.
            if (string.IsNullOrEmpty(jobId))
            {
                return;
            }
            if (popups_active.TryGetValue(jobId, out Dictionary<string, WeakReference<StepHelpView>> jobSteps))
            {
                StepHelpView w = null;

                // Entries whose window has been collected fail TryGetTarget and are skipped, but
                // they stay in the map.
                foreach (WeakReference<StepHelpView> l in jobSteps.Values)
                {
                    if (l.TryGetTarget(out w))
                    {
                        try
                        {
                            ThreadUtilities.ExecuteOnUI(() =>
                            {
                                // Only windows still flagged as shown are shown again, so windows
                                // closed through OnClose stay hidden.
                                if ((w.DataContext as StepHelpWorkflowPaneViewModel).isShown)
                                {
                                    w.Show();
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            // The error is logged for this window alone, and the loop goes on to
                            // the remaining windows.
                            ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.Logger.Log(() => $"Unable to open step help: {e.Message}", 
                                ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses.LogCategory.Error, "OpenShownWindows");
                        }
                    }
                }
            }
        }

        public static void CloseShownWindows(string jobId)
        {
            if (string.IsNullOrEmpty(jobId))
            {
                return;
            }
            if (popups_active.TryGetValue(jobId, out Dictionary<string, WeakReference<StepHelpView>> jobSteps))
            {
                StepHelpView w;

                foreach (WeakReference<StepHelpView> l in jobSteps.Values)
                {
                    if (l.TryGetTarget(out w))
                    {
                        // Hide leaves isShown set, so a later OpenShownWindows call for this job
                        // shows the window again.
                        w.Hide();
                    }
                }
            }
        }

        public static void CloseOpenWindows()
        {
            foreach (var jobStepStepHelpView in popups_active.Values)
            {
                CloseWindowsBase(jobStepStepHelpView);
            }

            // The map is emptied after CloseWindowsBase has handled every job, so the next Show
            // builds new windows.
            popups_active.Clear();
        }
    }
}
