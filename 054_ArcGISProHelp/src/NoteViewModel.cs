/*
 * Wraps one Note for the notes list. Title and Note read and write straight through to the model,
 * and its commands either open the note's topic in the help tab or ask the owning NotesViewModel
 * to delete it.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  class NoteViewModel : PropertyChangedBase
  {
    private Note _note;
    private NotesViewModel _notesVM;

    public NoteViewModel(Note note, NotesViewModel notesVM)
    {
      _note = note;
      _notesVM = notesVM;
    }

    #region Properties

    public string Title
    {
      get { return _note.Topic.Title; }
    }

    internal Note NoteModel
    {
      get { return _note; }
    }
    public string Note
    {
      get { return _note.Text; }
      // Writes straight to the model, so edits here change the stored note; the event is raised
      // even when the text is unchanged.
      set { _note.Text = value; NotifyPropertyChanged(() => Note); }
    }
    #endregion Properties

    #region Navigate

    public ICommand NavigateCmd
    {
      get { return new RelayCommand(param => Navigate()); }
    }
    internal void Navigate()
    {
      // HideNote is cleared before navigating so the note shows on arrival; ShouldNavigate is
      // turned off only while IsSelected is set, then restored.
      var tvm = TopicViewModel.GetTopicViewModel(_note.Topic, true);
      tvm.HideNote = false;
      RootViewModel.Current.Navigate(tvm, true);
      tvm.ShouldNavigate = false;
      tvm.IsSelected = true;
      tvm.ShouldNavigate = true;
      tvm.IsExpanded = true;
      MainViewModel.Current.SelectedIndex = 0; // show help tab
    }

    #endregion Navigate

    #region Delete

    public ICommand DeleteCmd
    {
      get { return new RelayCommand(param => Delete()); }
    }
    void Delete()
    {
      _notesVM.DeleteNote(this);
    }
    #endregion Delete
  }
}
