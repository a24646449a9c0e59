/*
 * Base view model for one stored preference. It copies the name, description, JSON, type, version
 * and tags from a PreferenceModel and keeps them editable. Derived view models override
 * CheckIfDirty, CheckIfComplete, UndoAllChanges and SerializeJSON, and the internal IsDirty,
 * IsComplete, UndoChanges and Serialize members call those overrides. Tag edits keep Tags as a
 * semicolon-joined string and update Modified by comparing against the model's tag list.
 */
using ArcGIS.Desktop.Aviation.Models.PreferenceModels;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class PreferenceVM : ViewModelBase
  {
    private int _objectID;
    private string _name;
    private string _description;
    private string _json;
    private PreferenceType _type;
    private int _version;
    private string _tags;
    private bool _complete;
    private bool _deleted;
    private bool _modified;
    private bool _duplicate;
    private ObservableCollection<string> _tagCollection;
    private PreferenceModel _preferenceModel;

    public int ObjectID
    {
      get { return _objectID; }
      set { _objectID = value; }
    }

    public string Name
    {
      get { return _name; }
      set { SetProperty(ref _name, value, () => Name); }
    }

    public string Description
    {
      get { return _description; }
      set { SetProperty(ref _description, value, () => Description); }
    }

    public string JSON
    {
      get { return _json; }
      set { SetProperty(ref _json, value, () => JSON); }
    }

    public PreferenceType Type
    {
      get { return _type; }
      private set { _type = value; }
    }

    public int Version
    {
      get { return _version; }
      set { SetProperty(ref _version, value, () => Version); }
    }

    public string Tags
    {
      get { return _tags; }
      set { SetProperty(ref _tags, value, () => Tags); }
    }

    public bool Complete
    {
      get { return _complete; }
      set { SetProperty(ref _complete, value, () => Complete); }
    }

    public bool Deleted
    {
      get { return _deleted; }
      set { SetProperty(ref _deleted, value, () => Deleted); }
    }

    public bool Modified
    {
      get { return _modified; }
      set { SetProperty(ref _modified, value, () => Modified); }
    }

    public bool Duplicate
    {
      get { return _duplicate; }
      set { SetProperty(ref _duplicate, value, () => Duplicate); }
    }

    public ObservableCollection<string> TagCollection
    {
      get { return _tagCollection; }
      set { SetProperty(ref _tagCollection, value, () => TagCollection); }
    }

    public PreferenceModel PreferenceModel
    {
      get { return _preferenceModel; }
    }

    public PreferenceVM(PreferenceModel model)
    {
      // Fields are set directly, so no change notifications fire while the model is copied.
      _objectID = model._ObjectID;
      _preferenceModel = model;
      _name = _preferenceModel._Name;
      _description = _preferenceModel._Description;
      _json = model._JSON;
      _type = model._Type;
      _version = model._Version;
      _deleted = false;
      _modified = false;

      _tagCollection = new ObservableCollection<string>();
      // The handler is subscribed before the copy loop, so each Add in the constructor runs it.
      // With model tags a and b, the first Add sets Modified to true (1 tag against 2), and the
      // second sets it back to false, leaving Tags as "a;b".
      _tagCollection.CollectionChanged += OnTagCollectionChanged;

      foreach (var tag in _preferenceModel.TagsCollection)
      {
        TagCollection.Add(tag);
      }
    }

    /// <summary>
    /// Builds a view model from a clipboard item without a model. Dirty state is only checked when
    /// _preferenceModel is set, and this constructor does not set it.
    /// </summary>
    public PreferenceVM(Preference clipBoard)
    {
      _objectID = clipBoard.ObjectID;
      _type = clipBoard.Type;
      _deleted = false;
      _modified = _preferenceModel != null && IsDirty;
    }

    internal bool IsDirty { get { return CheckIfDirty(); } }
    internal bool IsComplete { get { return CheckIfComplete(); } }

    /// <summary>
    /// With equal counts, Modified is set when any tag is missing from the model.
    /// </summary>
    private void OnTagCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.Action == NotifyCollectionChangedAction.Add)
      {
        // Contains is case-sensitive here, while CheckIfDirty compares the joined Tags
        // case-insensitively.
        if (TagCollection.Count() == _preferenceModel.TagsCollection.Count())
        {
          Modified = false;
          foreach (var tag in TagCollection)
          {
            if (!_preferenceModel.TagsCollection.Contains(tag))
              Modified = true;
          }
        }
        else
        {
          Modified = true;
        }
      }

      if (e.Action == NotifyCollectionChangedAction.Remove)
      {
        if (TagCollection.Count() == _preferenceModel.TagsCollection.Count())
        {
          Modified = false;
          foreach (var tag in TagCollection)
          {
            if (!_preferenceModel.TagsCollection.Contains(tag))
              Modified = true;
          }
        }
        else
        {
          Modified = true;
        }
      }
      // This runs for every action, including the Reset raised by Clear, which leaves Modified
      // unchanged but empties Tags.
      Tags = String.Join(";", TagCollection.ToArray<string>());
    }

    internal void Delete() { Deleted = true; }
    internal void UndoDelete() { Deleted = false; }
    /// <summary>
    /// UndoAllChanges is virtual, so a derived override runs here and then calls back into this
    /// base version.
    /// </summary>
    internal void UndoChanges()
    {
      Name = _preferenceModel._Name;
      Description = _preferenceModel._Description;
      UndoAllChanges();
    }
    internal void Serialize() { SerializeJSON(); }
    internal void Deserialize() { }

    protected virtual bool CheckIfDirty()
    {
      // Name and tags compare case-insensitively but description compares exactly. Renaming
      // "Alpha" to "alpha" is therefore not dirty, while the same change in the description is.
      return (!String.Equals(_preferenceModel._Name, _name, StringComparison.OrdinalIgnoreCase) || !String.Equals(_preferenceModel._Description, _description) || !String.Equals(_preferenceModel._Tags, _tags, StringComparison.OrdinalIgnoreCase));
    }
    protected virtual bool CheckIfComplete()
    {
      // A name or description made only of whitespace counts as missing.
      if (!String.IsNullOrWhiteSpace(Name) && !String.IsNullOrWhiteSpace(Description) && TagCollection.Count() > 0)
        return true;

      return false;
    }

    protected virtual void UndoAllChanges()
    {
      Name = _preferenceModel._Name;
      Description = _preferenceModel._Description;
      // Clear raises Reset, and then each Add reruns the tag handler. Once every model tag is
      // back, the counts match and Modified ends false unless a tag differs.
      TagCollection.Clear();
      foreach (string tag in _preferenceModel.TagsCollection)
      {
        TagCollection.Add(tag);
      }
    }

    protected virtual async void SerializeJSON()
    {
      // Only name, tags and version are written; the description and object id are not part of
      // this JSON.
      JObject jPreference = new JObject();
      jPreference.Add("name", Name);
      jPreference.Add("tags", JArray.FromObject(TagCollection));
      jPreference.Add("version", Version);
      JSON = jPreference.ToString(Formatting.None, Array.Empty<JsonConverter>());
    }

    /// <summary>
    /// Reads the array under the key and appends each element's ToString text to whichever of the
    /// two targets is non-null, so passing both fills both.
    /// </summary>
    internal void AddArrayToCollection(JObject jObject, string key, System.Collections.ObjectModel.ObservableCollection<string> ipCollection = null, List<string> ipListString = null)
    {
      var ja = jObject.Value<JArray>(key);

      foreach (var item in ja)
      {
        ipListString?.Add(item.ToString());
        ipCollection?.Add(item.ToString());
      }
    }
  }
}
