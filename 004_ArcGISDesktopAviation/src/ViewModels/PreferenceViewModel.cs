/*
 * Edits one PreferenceModel by mirroring its values into notifying properties and writing every
 * user change back into the model. OnPropertyChanged matches property names by reflection, and
 * OnTagsChanged copies the tag collection into the model. After each write, Modified and Complete
 * are re-read from the model's IsEdited and IsComplete. Refresh and UndoChanges go the other way,
 * reloading values from the model or undoing its edits.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class PreferenceViewModel : ViewModelBase
  {
    #region Constructor

    public PreferenceViewModel(PreferenceModel model)
    {
      // Wrap the Model for tracking changes
      Model = model;
      // Backing fields are set directly, before PropertyChanged is subscribed, so that start-up
      // values are not written back into the model.
      _OID = model.OID;
      _Name = _model.Name;
      _Description = _model.Description;
      _Type = model.Type;
      _Version = model.Version;
      // The observable collection is a copy; the model's list only changes through OnTagsChanged.
      _Tags = new ObservableCollection<string>(model.Tags);
      PropertyChanged += OnPropertyChanged;
      _Tags.CollectionChanged += OnTagsChanged;
      Complete = model.IsComplete;
      _NameEnabled = true;

    }
    /// <summary>
    /// Every add, remove or clear replaces the model's Tags with a new list built from the whole
    /// collection, then re-reads the flags.
    /// </summary>
    private void OnTagsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      _model.Tags = new List<string>(Tags);
      Modified = _model.IsEdited;
      Complete = _model.IsComplete;
    }

    /// <summary>
    /// Builds a new model from a clipboard Preference. Only OID, Type and Deleted are seeded here,
    /// and no tag collection is created or subscribed.
    /// </summary>
    public PreferenceViewModel(Preference clipBoard)
    {
      Model = new PreferenceModel(clipBoard);
      _OID = clipBoard.ObjectID;
      _Type = clipBoard.Type;
      _Deleted = false;
      PropertyChanged += OnPropertyChanged;

      Complete = _model.IsComplete;
      _NameEnabled = true;
    }

    /// <summary>
    /// Name and Description go through their setters, so OnPropertyChanged writes them back into
    /// the model. Tags are rebuilt only when the model's original "Tags" value is a
    /// List&lt;string&gt;.
    /// </summary>
    protected virtual void SetModelProperties()
    {
      _OID = _model.OID;
      Name = _model.Name;
      Description = _model.Description;
      _Type = _model.Type;
      _Version = _model.Version;
      if (_model.GetOriginalValue("Tags") is List<string> originalTags)
      {
        // For example, original tags "a" and "b" give TagsText "a,b". The Clear and the two Adds
        // then raise OnTagsChanged three times, and each time the model's tag list is rewritten.
        TagsText = string.Join(',', originalTags);
        Tags.Clear();
        // Iterates a snapshot of the original list.
        foreach (string tag in originalTags.ToList())
          Tags.Add(tag);
      }
    }

    #endregion

    #region Properties
    public long OID
    {
      get
      {
        return _OID;
      }
      set
      {
        _OID = value;
      }
    }
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        SetProperty(ref _Name, value, () => Name);
      }
    }
    public string Description
    {
      get
      {
        return _Description;
      }
      set
      {
        SetProperty(ref _Description, value, () => Description);
      }
    }

    public PreferenceType Type
    {
      get
      {
        return _Type;
      }
      // Private: the type is fixed by the model at construction or refresh.
      private set
      {
        _Type = value;
      }
    }
    public int Version
    {
      get
      {
        return _Version;
      }
      set
      {
        SetProperty(ref _Version, value, () => Version);
      }
    }
    public ObservableCollection<string> Tags
    {
      get
      {
        return _Tags;
      }
      set
      {
        SetProperty(ref _Tags, value, () => Tags);
      }
    }
    public string TagsText
    {
      get
      {
        return _TagsText;
      }
      set
      {
        SetProperty(ref _TagsText, value);
      }
    }
    public bool Complete
    {
      get
      {
        return _Complete;
      }
      set
      {
        SetProperty(ref _Complete, value, () => Complete);
      }
    }
    public bool Deleted
    {
      get
      {
        return _Deleted;
      }
      set
      {
        SetProperty(ref _Deleted, value, () => Deleted);
      }
    }
    public bool Modified
    {
      get
      {
        return _Modified;
      }
      set
      {
        SetProperty(ref _Modified, value, () => Modified);
      }
    }
    public bool NameEnabled
    {
      get { return _NameEnabled; }
      set { SetProperty(ref _NameEnabled, value, () => NameEnabled); }
    }
    #endregion

    /// <summary>
    /// Undoes the model's edits but does not reload Name, Description or the tags into this view
    /// model; Refresh does that.
    /// </summary>
    internal void UndoChanges()
    {
      UndoAllChanges();
      Modified = _model.IsEdited;
    }
    internal void Refresh()
    {
      SetModelProperties();
    }

    /// <summary>
    /// Unsubscribes the old collection first, so it no longer writes into the model. The null
    /// assignment raises a change that OnPropertyChanged ignores. The new collection raises "Tags"
    /// and is then copied into the model by reflection.
    /// </summary>
    public void ResetTags()
    {
      Tags.CollectionChanged -= OnTagsChanged;
      Tags = null;
      Tags = new ObservableCollection<string>(_model.Tags);
      Tags.CollectionChanged += OnTagsChanged;
    }

    #region Members

    private PreferenceModel _model => Model as PreferenceModel;

    private long _OID;
    private string _Name;
    private string _Description;
    private PreferenceType _Type;
    private int _Version;
    private ObservableCollection<string> _Tags;
    private string _TagsText;
    private bool _Complete;
    private bool _Deleted;
    private bool _Modified;
    private bool _NameEnabled;
    #endregion

    #region Private methods

    /// <summary>
    /// Writes a view property into the model property of the same name. It returns without writing
    /// if either class lacks that name or the value is null. Values of exactly the same runtime
    /// type are assigned directly. An ObservableDictionary&lt;string,string&gt; becomes a
    /// Dictionary and an ObservableCollection&lt;string&gt; becomes a List&lt;string&gt;; any other
    /// type mismatch is ignored.
    /// </summary>
    protected virtual void OnPropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
      // Update the model with user interactions

      PropertyInfo info = _model.GetType().GetProperty(e.PropertyName);
      if (info == null)
        return;

      PropertyInfo viewInfo = this.GetType().GetProperty(e.PropertyName);

      if (viewInfo == null)
        return;
      // A null value returns here, so clearing a property to null never reaches the model.
      object value = viewInfo.GetValue(this);
      if (value == null)
        return;

      Type propertyType = info.PropertyType;
      Type viewType = value.GetType();
      if (propertyType == viewType)
      {
        info.SetValue(_model, value);
        Modified = _model.IsEdited;
        Complete = _model.IsComplete;
      }
      else
      {
        if (viewType == typeof(ArcGIS.Desktop.Internal.Core.CommonControls.ObservableDictionary<string, string>))
        {
          info.SetValue(_model, new Dictionary<string, string>(value as IDictionary<string, string>));
          Modified = _model.IsEdited;
          Complete = _model.IsComplete;
        }
        if (viewType == typeof(ObservableCollection<string>))
        {
          info.SetValue(_model, new List<string>(value as ObservableCollection<string>));
          Modified = _model.IsEdited;
          Complete = _model.IsComplete;
        }
      }
    }
    /// <summary>
    /// Virtual so that derived view models can undo their own extra state.
    /// </summary>
    protected virtual void UndoAllChanges()
    {
      _model.UndoEdits();
      Modified = _model.IsEdited;
      Complete = _model.IsComplete;

    }
    #endregion
  }
}
