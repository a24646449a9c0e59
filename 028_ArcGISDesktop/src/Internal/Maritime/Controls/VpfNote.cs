/*
 * Wraps one note, keyed by connection string, theme and GUID, as a bindable item whose text is
 * held behind delegates rather than in the object. Reading Note fetches the text through the
 * GetNote delegate, and writing a new non-empty value pushes it through UpdateNoteCallback.
 * Changing IsAttached compares it with a saved baseline to set Dirty, and setting Dirty to true
 * calls NotifyChangeMadeCallback. The converter passes notes through unchanged and turns any other
 * non-null value coming back into a fresh note.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class VpfNote : PropertyChangedBase
    {
        /// <summary>
        /// Supplies the current note text for a connection string, theme and GUID; the Note getter
        /// calls it on every read.
        /// </summary>
        public delegate string GetNote(string connectionString, string theme, System.Guid guid);
        /// <summary>
        /// Stores edited note text; only the Note setter calls it, and never with an empty string.
        /// </summary>
        public delegate void UpdateNoteCallback(string connectionString, string theme, System.Guid guid, string updatedNote);
        /// <summary>
        /// Called whenever Dirty is set to true, including repeat sets while it is already true.
        /// </summary>
        public delegate void NotifyChangeMadeCallback();

        private System.Guid _noteGuid = System.Guid.Empty;
        private string _connectionString = "";
        private string _theme = "";
        /// <summary>
        /// Nullable so that null can stand for a mixed state, as read by IsMixedState.
        /// </summary>
        private bool? _isAttached = false;
        /// <summary>
        /// Baseline that each IsAttached assignment is compared with to decide Dirty.
        /// </summary>
        private bool? _originalIsAttachedValue = false;
        /// <summary>
        /// Cache of the last fetched text; the Note setter compares incoming values against it.
        /// </summary>
        private string _note = "";
        private GetNote _getNote = null;
        private UpdateNoteCallback _updateNoteCallback = null;
        private NotifyChangeMadeCallback _notifyChangeMadeCallback = null;
        private bool _dirty = false;
        private int _libraryChartType = -1;

        /// <summary>
        /// Creates a note with a fresh GUID and no delegates, so Note reads as "&lt;ERROR&gt;"
        /// until UpdateProperties supplies a getter.
        /// </summary>
        public VpfNote()
        {
            _noteGuid = System.Guid.NewGuid();
        }

        /// <summary>
        /// The copy takes the source's current IsAttached as its own baseline, so later changes on
        /// the copy are judged against that value.
        /// </summary>
        public VpfNote(VpfNote rhs)
        {
            _connectionString = rhs._connectionString;
            _theme = rhs._theme;
            _noteGuid = rhs._noteGuid;
            _isAttached = rhs._isAttached;
            _originalIsAttachedValue = rhs._isAttached;

            _getNote = rhs._getNote;
            _updateNoteCallback = rhs._updateNoteCallback;
            _notifyChangeMadeCallback = rhs._notifyChangeMadeCallback;
            _dirty = rhs._dirty;

            if (_getNote != null)
            {
                // Prefetching fills the cache so the setter's comparison has a value before the
                // first read.
                _note = _getNote(_connectionString, _theme, _noteGuid);
            }
        }

        /// <summary>
        /// Both IsAttached and its baseline start from isAttached, so the note begins with the two
        /// equal.
        /// </summary>
        public VpfNote(string connectionString, string theme, System.Guid guid, bool? isAttached, GetNote getNote, UpdateNoteCallback updateNoteCallback, NotifyChangeMadeCallback notifyChangeMadeCallback)
        {
            _connectionString = connectionString;
            _theme = theme;
            _noteGuid = guid;
            _isAttached = isAttached;
            _originalIsAttachedValue = isAttached;
            _getNote = getNote;
            _updateNoteCallback = updateNoteCallback;
            _notifyChangeMadeCallback = notifyChangeMadeCallback;

            if (_getNote != null)
            {
                _note = _getNote(_connectionString, _theme, _noteGuid);
            }
        }

        /// <summary>
        /// Rebinds the note to a new source and delegates while keeping its GUID and attachment
        /// state. Raising a Note change makes bindings re-read the text through the new getter;
        /// nothing is fetched into the cache here.
        /// </summary>
        public void UpdateProperties(string connectionString, string theme, GetNote getNote, UpdateNoteCallback updateNoteCallback, NotifyChangeMadeCallback notifyChangeMadeCallback)
        {
            _connectionString = connectionString;
            _theme = theme;
            _getNote = getNote;
            _updateNoteCallback = updateNoteCallback;
            _notifyChangeMadeCallback = notifyChangeMadeCallback;
            if (_getNote != null)
            {
                NotifyPropertyChanged("Note");
            }
        }

        public System.Guid GUID
        {
            set
            {
                SetProperty(ref _noteGuid, value);
            }
            get
            {
                return _noteGuid;
            }
        }

        public string ConnectionString
        {
            get
            {
                return _connectionString;
            }
        }

        public string Theme
        {
            get
            {
                return _theme;
            }
        }

        public bool? IsAttached
        {
            set
            {
                SetProperty(ref _isAttached, value);

                // Example: with a baseline of false, setting true makes Dirty true and fires the
                // change callback; setting false again clears Dirty without a callback. Null
                // differs from both true and false, so a mixed value counts as a change.
                if (_isAttached != _originalIsAttachedValue)
                {
                    Dirty = true;
                }
                else
                {
                    Dirty = false;
                }
            }
            get
            {
                return _isAttached;
            }
        }

        public bool? OriginalIsAttachedValue
        {
            set
            {
                SetProperty(ref _originalIsAttachedValue, value);
            }
            get
            {
                return _originalIsAttachedValue;
            }
        }

        public bool IsMixedState
        {
            get
            {
                return IsAttached == null;
            }
        }

        public string Note
        {
            get
            {
                // Fetched on every read so the shown text follows the store; the result also
                // refreshes the cache the setter compares against.
                if (_getNote != null)
                {
                    _note = _getNote(_connectionString, _theme, _noteGuid);
                }
                else
                {
                    _note = "<ERROR>";
                }
                return _note;
            }
            set
            {
                // Null and unchanged values are ignored. An empty string skips the update callback
                // but still raises a Note change.
                if (value != null && value != _note)
                {
                    if (value.Length > 0)
                    {
                        if (_updateNoteCallback != null)
                        {
                            _updateNoteCallback(_connectionString, _theme, _noteGuid, value);
                        }
                    }

                    NotifyPropertyChanged("Note");
                }
            }
        }

        public bool Dirty
        {
            set
            {
                // The callback runs on every assignment of true, even when Dirty was already true,
                // because the result of SetProperty is not checked.
                SetProperty(ref _dirty, value);
                if (value == true)
                {
                    if (_notifyChangeMadeCallback != null)
                    {
                        _notifyChangeMadeCallback();
                    }
                }
            }
            get
            {
                return _dirty;
            }
        }

        public int LibraryChartType
        {
            set
            {
                SetProperty(ref _libraryChartType, value);
            }
            get
            {
                return _libraryChartType;
            }
        }
    }

    public class VpfNoteConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Passes the value straight through to the target.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null goes back unchanged; any other value that is not a note is replaced with a new
            // note that has a fresh GUID and no delegates.
            if (value != null)
            {
                if (!(value is VpfNote))
                {
                    value = new VpfNote();
                }
            }
            return value;
        }
    }
}
