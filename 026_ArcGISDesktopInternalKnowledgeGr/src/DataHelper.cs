using System.Linq;
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One property row: the raw value, its field type and an optional domain used for coded value
  /// descriptions.
  /// </summary>
  internal class DataHelper : PropertyChangedBase, IDataHelper
  {
    private DomainDataHolder _domainDataHolder;
    /// <summary>
    /// A domain data holder instance containing the domain and its coded values
    /// </summary>
    public DomainDataHolder DomainDataHolder
    {
      get { return _domainDataHolder; }
      set 
      { 
         // Reference comparison. Assigning the same holder again skips re-initialisation and the
         // change notification.
         if(value != _domainDataHolder)
        {
          _domainDataHolder = value;
          InitializeDomain();
        }
      }
    }

    /// <summary>
    /// Refelects the user's domain setting interest
    /// </summary>
    public bool ShowDomainCodeDescription { get; set; }

    public string PropertyName { get; set; }

    public object Value { get; set; }

    public bool ShowMilliseconds { get => Utilities.GetShowMilliseconds(Type); }

    /// <summary>
    /// Based on the value of ShowDomainCodeDescription and if the domain is available
    /// </summary>
    public string ValueString
    {
      get
      {
        if (Value == null || Value == DBNull.Value)
        {
          return Properties.Resources.Null;
        }

        //If ShowDomainCodeDescription and domain information is available, return the coded value
        if (ShowDomainCodeDescription)
        {
          // The description is used only when a coded value matched Value. Otherwise the raw value
          // is formatted as usual.
          if ((DomainDataHolder?.HasCodedValueDomain ?? false) && CurrentCodedValue != null)
          {
            return CurrentCodedValueDescription;
          }
        }

        //values that are time stamps, need to be adjusted based on the format
        if (Utilities.GetValueStringIfValueIsTemporalType(Value, Type, out string result))
        {
          return result;
        }

        return Value.ToString();
      }
    }

    public quaraRel.esriFieldType Type { get; internal set; }

    private string _domainName;
    private CodedValueInfoModel _currentCodedValue;
    private string _currentCodedValueDescription;

    internal void InitializeDomain()
    {
      //no more domain
      if (_domainDataHolder == null)
      {
        _currentCodedValue = null;
        _currentCodedValueDescription = null;
        NotifyPropertyChanged(() => DomainDataHolder);
      }
      else
      {
        _domainName = _domainDataHolder.DomainName;
        if (_domainDataHolder.HasCodedValueDomain)
        {
          // Match uses object.Equals on boxed values, so the types must agree; a boxed short 1
          // does not equal a boxed int 1.
          _currentCodedValue = _domainDataHolder.CodedValues.FirstOrDefault(c => c.Value.Equals(Value));
          _currentCodedValueDescription = _currentCodedValue?.Description;
        }
        NotifyPropertyChanged(() => DomainDataHolder);
      }
    }

    public CodedValueInfoModel CurrentCodedValue
    {
      get { return _currentCodedValue; }
      set
      {
        // Setting a coded value also rewrites Value, and null clears both Value and the
        // description.
        _currentCodedValue = value;
        Value = _currentCodedValue?.Value;
        CurrentCodedValueDescription = _currentCodedValue?.Description;
      }
    }
    public string CurrentCodedValueDescription
    {
      get { return _currentCodedValueDescription; }
      set
      {
        _currentCodedValueDescription = value;
        NotifyPropertyChanged(() => CurrentCodedValueDescription);
      }
    }

    public bool HasHyperlink
    {
      get
      {
        // Tests the displayed string, not the raw Value. A coded value description or a formatted
        // timestamp is what gets checked. Only absolute URIs go on to the safety check.
        bool isValidUri = Uri.TryCreate(ValueString, UriKind.Absolute, out Uri hyperLink);

        if (isValidUri == true)
        {
          //only allow http based urls that do not contain query string
          var isSafe = Internal.Core.Utilities.TableHyperlinkHelper.IsSafeUri(hyperLink, true);

          return isSafe;
        }
        else
        {
          return false;
        }
      }
    }
  }
}
