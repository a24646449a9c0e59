/*
 * Models an editable list term, a name plus a case-sensitivity switch, with validation exposed
 * both as bindable flags and through IDataErrorInfo. Reading the indexer for "Name" recomputes
 * whether the name holds a visible character, and CompareAndSetInvalid marks the term as
 * duplicating another, either in its own list or, as a warning, across categories. Each change to
 * those private flags raises notifications for the three computed validity properties, which are
 * also the names in ExcludedPropertyNames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  internal class ListTerm_Display : DirtySelectEditBase, IDataErrorInfo
  {
    /// <summary>
    /// Becomes true the first time the Name setter's SetProperty call returns true and is never
    /// cleared.
    /// </summary>
    private bool _nameIsSet;

    private string _name;
    private bool _nameIsDuplicate;
    private bool _nameIsCrossCategoryDuplicate;
    private bool _nameHasValidChars;

    private bool _caseSensitive;

    public ListTerm_Display() { }
    public ListTerm_Display(string name, bool caseSensitive) : this()
    {
      Name = name;
      CaseSensitive = caseSensitive;
      resetDirty();
    }
    public ListTerm_Display(ListTerm_Display termToCopy) : this(termToCopy.Name, termToCopy.CaseSensitive) { }
    protected void resetDirty()
    {
      IsDirty = false;
    }
    public string Name
    {
      get => _name;
      set
      {
        if (SetProperty(ref _name, value, nameof(Name)))
        {
          _nameIsSet = true;
        }
      }
    }
    [JsonIgnore]
    public bool NameIsValid
    {
      get
      {
        // Before any included property is set or the term edited, it reports valid; afterward it
        // needs a visible character and no same-list duplicate, while a cross-category duplicate
        // does not affect validity.
        if (!SomeIncludedPropertyHasBeenSet && !HasBeenEdited)
          return true;
        else
          return (NameHasValidChars && !NameIsDuplicate);
      }
    }
    private bool NameIsDuplicate
    {
      get => _nameIsDuplicate;
      set
      {
        _nameIsDuplicate = value;
        notifyAllIsValidProperties();
      }
    }
    private bool NameIsCrossCategoryDuplicate
    {
      get => _nameIsCrossCategoryDuplicate;
      set
      {
        _nameIsCrossCategoryDuplicate = value;
        notifyAllIsValidProperties();
      }
    }
    private bool NameHasValidChars
    {
      get => _nameHasValidChars;
      set
      {
        _nameHasValidChars = value;
        notifyAllIsValidProperties();
      }
    }
    public bool CaseSensitive
    {
      get => _caseSensitive;
      set
      {
        SetProperty(ref _caseSensitive, value, nameof(CaseSensitive));
      }
    }
    protected virtual void notifyAllIsValidProperties()
    {
      NotifyPropertyChanged("IsValid");
      NotifyPropertyChanged("NameIsValid");
      NotifyPropertyChanged("IsCrossCategoryDuplicate");
    }
    protected override IList ExcludedPropertyNames => new List<string>() { "IsValid", "NameIsValid", "IsCrossCategoryDuplicate" };
    [JsonIgnore]
    public virtual bool IsValid => NameIsValid;
    [JsonIgnore]
    public bool IsCrossCategoryDuplicate => NameIsCrossCategoryDuplicate;
    [JsonIgnore]
    public string Error => string.Empty;
    public virtual string this[string propertyName]
    {
      get
      {
        // Always returns an empty string; the indexer's real effect is updating NameHasValidChars,
        // which raises the validity notifications.
        string result = string.Empty;

        if ("Name" == propertyName)
        {
          // Until Name is set or edited, NameHasValidChars keeps its default false. Example: "  "
          // gives false, "a" or "-" gives true.
          if (_nameIsSet || HasBeenEdited)
          {
            bool foundValidChar = false;
            if (!string.IsNullOrWhiteSpace(Name))
            {
              foreach (char c in Name)
              {
                if (char.IsLetterOrDigit(c) || char.IsPunctuation(c) || char.IsSymbol(c))
                {
                  foundValidChar = true;
                  break;
                }
              }
            }
            NameHasValidChars = foundValidChar;
          }
        }
        return result;
      }
    }
    public bool HasSameName(ListTerm_Display other)
    {
      if (other is null)
        return false;
      try
      {
        // Ordinal comparison applies only when both terms are case-sensitive; otherwise "Paris"
        // and "PARIS" count as the same name.
        if (CaseSensitive && other.CaseSensitive)
          return string.Equals(this.Name, other.Name, StringComparison.Ordinal);
        else
          return string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
      }
      catch
      { }
      return false;
    }
    public bool CompareAndSetInvalid(IEnumerable<ListTerm_Display> others, bool setWarning = false)
    {
      bool returnValue = false;

      foreach (var other in others)
      {
        // ReferenceEquals skips this term itself, so a list that contains it is not a self match;
        // the loop stops at the first duplicate.
        if (!ReferenceEquals(this, other) && HasSameName(other))
        {
          returnValue = true;
          break;
        }
      }

      // setWarning picks which flag receives the result, so one call leaves the other flag
      // unchanged.
      if (setWarning)
        NameIsCrossCategoryDuplicate = returnValue;
      else
        NameIsDuplicate = returnValue;

      return returnValue;
    }
  }
}
