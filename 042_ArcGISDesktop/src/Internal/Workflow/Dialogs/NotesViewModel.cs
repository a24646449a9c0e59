/*
 * Shows one non-modal notes window per job, kept in a static table keyed by job ID, so a second
 * request for the same job brings the existing window forward instead of opening another. Show
 * builds the window and its view model, and sets the view model's private job and weak window
 * reference before Initialize runs. Only then does it show the window. Initialize loads the notes,
 * clears the change flag, checks edit permission and builds the commands. OK saves through the job
 * only when the text changed, then runs OnClose, which drops the table entry and closes the
 * window.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Resources = ArcGIS.Desktop.Internal.Workflow.Properties.Resources;
using NotesView = ArcGIS.Desktop.Workflow.Dialogs.NotesView;

namespace ArcGIS.Desktop.Internal.Workflow.Dialogs
{
    internal class NotesViewModel : ViewModelBase
    {
        /// <summary>
        /// Weak reference to the window this view model drives; Initialize resolves it once to
        /// subscribe to SizeChanged and to give OnRestore a window to restore.
        /// </summary>
        private WeakReference<Window> _w;
        /// <summary>
        /// Shared by every instance and keyed by job ID. Entries leave through OnClose or
        /// CloseOpenWindows, and an entry whose window was collected is overwritten by the next
        /// Show for that job.
        /// </summary>
        protected static Dictionary<string, WeakReference<NotesView>> popups_active = new Dictionary<string, WeakReference<NotesView>>();

        /// <summary>
        /// Brings up the notes window. Multiple windows with the same job may not be opened. Instead, a check is performed
        /// for the availability of a window for the given job. If it is found, the window is activated. Otherwise, a new 
        /// window is opened. If the window is closed, it is removed from the "popups_active" dictionary.
        /// </summary>
        public static void Show(Job job, string path)
        {
            NotesView w = null;
            WeakReference<NotesView> wf;
            // The existing window is reused only when an entry exists, its target is still alive
            // and Activate returns true; otherwise execution falls through and a fresh window
            // replaces the entry.
            if (popups_active.TryGetValue(job.ID, out wf) && wf.TryGetTarget(out w))
            {
                if (w.Activate())
                    return;
            }
            w = new NotesView();
            popups_active[job.ID] = new WeakReference<NotesView>(w);
            // OnClose captures this job's ID and this new window, so it removes exactly this job's
            // entry before closing its own window.
            var vm = new NotesViewModel()
            {
                _w = new WeakReference<Window>(w),
                Job = job,
                OnClose = new RelayCommand(() => { popups_active.Remove(job.ID); w.Close(); }, () => true, false, false),                
            };
            w.DataContext = vm;
            w.Owner = Application.Current.MainWindow;
            // Initialize must come after the initializer because it reads Job and _w; running it
            // before Show means the title and notes are already set when the window first appears.
            vm.Initialize(path);
            w.Show();            
        }

        /// <summary>
        /// Closes all the open notes windows. The windows are held in the "popups_active" dictionary.
        /// </summary>
        public static void CloseOpenWindows()
        {
            foreach (WeakReference<NotesView> W in popups_active.Values)
            {
                NotesView w;
                if (W.TryGetTarget(out w))
                {
                    w.Close();
                }                
            }
            popups_active.Clear();
        }

        private Job Job { get; set; }
        public string JobNotes
        {
            get
            {
                return jobNotes;
            }
            set
            {
                if (SetProperty(ref jobNotes, value, () => JobNotes))
                {
                    // SetProperty returns true only for a changed value, so any real edit marks
                    // the notes dirty, which in turn enables OK.
                    NotesUpdated = true;
                }
            }
        }
        private string jobNotes;

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value, () => Title); }
        }
        private string title;

        public bool NotesUpdated
        {
            get { return notesUpdated; }
            set { SetProperty(ref notesUpdated, value, () => NotesUpdated); }
        }
        private bool notesUpdated;

        public bool CanUpdateNotes
        {
            get { return canUpdateNotes; }
            set { SetProperty(ref canUpdateNotes, value, () => CanUpdateNotes); }
        }
        private bool canUpdateNotes;

        public bool IsMaximized
        {
            get { return isMaximized; }
            set { SetProperty(ref isMaximized, value, () => IsMaximized); }
        }
        private bool isMaximized;

        public RelayCommand OnClose { get; private set; }

        public RelayCommand OnRestore { get; private set; }

        /// <summary>
        /// OK button
        /// </summary>
        public RelayCommand OKCommand { get; set; }

        public void Initialize(string path)
        {
            JobNotes = Job.Notes;
            // Assigning JobNotes just above sets NotesUpdated through its setter, so it is reset
            // here; without this, OK would be enabled before the user edits anything.
            NotesUpdated = false;
            CanUpdateNotes = Job.CanUpdateJobNotes(WorkflowModule.GetUser(path));
            Title = string.Format(Resources.JobNotesTitle, Job.Name);

            Window w;
            if (_w.TryGetTarget(out w))
            {
                w.SizeChanged += W_SizeChanged;
            }

            // The second delegate makes OK executable only while NotesUpdated is true, so the save
            // call always has changed text to send.
            OKCommand = new RelayCommand(async () =>
            {
                try
                {
                    if (NotesUpdated)
                    {
                        await Job.UpdateNotesAsync(JobNotes);
                    }
                }
                catch (Exception e)
                {
                    // On failure the error is logged and shown, and the return skips OnClose.
                    Logger.Log(() => "Failed to save job notes: " + e.Message, LogLevel.Error);
                    DialogHelper.ShowDialog(Resources.Error, Resources.FailedToSaveJobNotes, MessageType.Error);
                    return;
                }
                // The window closes only after a successful save; on failure it stays open with
                // the edited notes.
                OnClose.Execute(null);
            }, () => NotesUpdated);

            OnRestore = new RelayCommand(() => { w.WindowState = WindowState.Normal; }, () => true);
        }

        private void W_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var win = sender as Window;
            // Recomputed on every size change: maximizing yields true, while restoring or resizing
            // a normal window yields false.
            IsMaximized = win.WindowState == WindowState.Maximized;
        }
    }
}
