/*
 * Mirrors HelpModel.Notes as a list of NoteViewModels and rebuilds the whole list each time the
 * model raises NotesChanged. Delete and Navigate act on the selected note, or on the first note
 * when nothing is selected. Deleting asks for confirmation, removes the entry from the list,
 * deletes the note in the model, then calls BrowserViewModel.Current.Notify so the browser's note
 * flags refresh.
 */
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace ArcGIS.Pro.Help
{
  class NotesViewModel : PropertyChangedBase
  {
    public NotesViewModel(HelpModel helpModel)
    {
      _helpModel = helpModel;
      // The model keeps a reference to this handler for as long as it lives.
      _helpModel.NotesChanged += _helpModel_NotesChanged;

      Initialize();
    }

    void _helpModel_NotesChanged(object sender, EventArgs e)
    {
      // Every change discards all NoteViewModel instances and builds new ones from the model's
      // current notes.
      _notes.Clear();
      Initialize();

      NotifyPropertyChanged(() => Notes);
    }

    #region Properties

    void Initialize()
    {
      foreach (var noteModel in _helpModel.Notes)
      {
        var noteVM = new NoteViewModel(noteModel, this);
        _notes.Add(noteVM);
      }
    }

    ObservableCollection<NoteViewModel> _notes = new ObservableCollection<NoteViewModel>();
    public ObservableCollection<NoteViewModel> Notes
    {
      get { return _notes; }
    }

    private NoteViewModel _selectedNoteVM;
    public NoteViewModel SelectedItem
    {
      get
      {
        return _selectedNoteVM;
      }
      set
      {
        // Plain setter with no change notification; it only records the selection that Delete and
        // Navigate use.
        _selectedNoteVM = value;
      }
    }
    #endregion Properties

    #region Delete

    internal void DeleteNote(NoteViewModel noteVM)
    {
      var msgResult = MessageBox.Show(ArcGIS.Pro.Help.Properties.Resources.DeleteNoteConfirmation, ArcGIS.Pro.Help.Properties.Resources.DeleteNote, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
      if (msgResult != System.Windows.MessageBoxResult.Yes)
        return;

      // The entry is removed from the list before the model deletes the note, and the browser pane
      // is refreshed last; BrowserViewModel.Current must exist by then.
      _notes.Remove(noteVM);
      _helpModel.DeleteNote(noteVM.NoteModel.Topic);
      BrowserViewModel.Current.Notify();
    }

    /// <summary>
    /// Command for deleting the current note
    /// </summary>
    public ICommand DeleteCmd
    {
      get { return new RelayCommand(param => Delete()); }
    }
    /// <summary>
    /// Deletes the selected note, or the first one if none is selected
    /// </summary>
    void Delete()
    {
      var noteToDel = GetCurrentNoteVM();
      if (noteToDel != null)
        DeleteNote(noteToDel);
    }
    #endregion Delete

    #region Navigate

    public ICommand NavigateCmd
    {
      get { return new RelayCommand(param => Navigate()); }
    }
    internal void Navigate()
    {
      // The help tab is selected even when there is no note to open.
      MainViewModel.Current.SelectedIndex = 0; // show help tab

      var noteToNavigate = GetCurrentNoteVM();
      if (noteToNavigate != null)
        noteToNavigate.Navigate();
    }

    /// <summary>
    /// Falls back to the first note when nothing is selected: with three notes and no selection it
    /// returns the first; with an empty list it returns null and callers do nothing.
    /// </summary>
    NoteViewModel GetCurrentNoteVM()
    {
      var selectedNoteVM = SelectedItem;
      if (selectedNoteVM == null && _notes.Count > 0)
        selectedNoteVM = _notes[0];

      return selectedNoteVM;
    }

    #endregion Navigate

    HelpModel _helpModel;
  }

}
