/*
 * Read-only holder for one evaluate-check parameter: a name, a key object and a single-value flag.
 * All three are set once in the constructor and raise no change notifications.
 */
namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class EvaluateCheckParameterViewModel
  {
    public EvaluateCheckParameterViewModel(string name, object key, bool isSingleValue)
    {
      _name = name;
      _key = key;
      _isSingleValue = isSingleValue;
    }

    string _name;
    object _key;
    bool _isSingleValue;

    public string Name
    {
      get { return _name; }
    }
    public object Key
    {
      get { return _key; }
    }
    public bool IsSingleValue
    {
      get { return _isSingleValue; }
    }
  }
}
