/*
 * Pairs a subtype with a fixed value, on top of the network source and attribute kept by the base
 * evaluator; both are set once by the constructor and only read afterward.
 */
using System.ComponentModel;


namespace ArcGIS.Core.Data.UtilityNetwork
{
  internal sealed class SubtypeEvaluator: NetworkEvaluator
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Subtype _subtype;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly object _value;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal SubtypeEvaluator(NetworkSource networkSource, NetworkAttribute networkAttribute,
      Subtype subtype, object value)
      : base(networkSource, networkAttribute)
    {
      _subtype = subtype;
      _value = value;
    }

    public Subtype Subtype
    {
      get { return _subtype; }
    }

    /// <summary>
    /// Returns the object given to the constructor as is.
    /// </summary>
    public override object Value
    {
      get { return _value; }
    }
  }
}
