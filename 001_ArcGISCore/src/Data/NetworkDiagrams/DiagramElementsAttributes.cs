/*
 * Carries attribute data for diagram elements. DiagramElementsAttributes pairs an array of
 * attribute names with one DiagramElementAttributeValues per element. Each of those holds an
 * element ID, the element's values, and value arrays for the elements it aggregates. The names
 * array is copied on construction, while the lists are kept by reference and exposed through
 * read-only views.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Represents the attribute values of a diagram element.
  /// This contains an id of the diagram element, and the attribute values of this diagram element.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  public sealed class DiagramElementAttributeValues
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private object[] _values;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<object[]> _aggregatedElementsValues;

    /// <summary>
    /// The values array is stored and returned as given, so any changes the caller makes to it
    /// remain visible.
    /// </summary>
    public DiagramElementAttributeValues(int ID, object[] values, 
      List<object[]> aggregatedElementsValues)
    {
      _ID = ID;
      _values = values;
      _aggregatedElementsValues = aggregatedElementsValues;
    }

    public int ElementID
    {
      get { return _ID; }
    }

    public object[] Values
    {
     get { return _values; }
    }

    public System.Collections.Generic.IReadOnlyList<object[]> AggregatedElementsValues
    {
      // Wraps the stored list in a fresh read-only view on each read. If a null list was passed to
      // the constructor, this getter throws.
      get { return _aggregatedElementsValues.AsReadOnly(); }
    }
  }

  /// <summary>
  /// Represents the attributes of diagram elements.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  public sealed class DiagramElementsAttributes
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private string[] _attributeNames;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private List<DiagramElementAttributeValues> _attributeValuesPerElement;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _useCodedValueNames;

    public DiagramElementsAttributes(string[] attributeNames, List<DiagramElementAttributeValues> attributeValuesPerElement, 
      bool useCodedValueNames)
    {
      // The names are copied into a new array, so later changes to the caller's array do not alter
      // AttributeNames. A null names array makes this line throw.
      _attributeNames = new string[attributeNames.Length];
      Array.Copy(attributeNames, _attributeNames, attributeNames.Length);
      _attributeValuesPerElement = attributeValuesPerElement;
      _useCodedValueNames = useCodedValueNames;
    }


    public System.Collections.Generic.IReadOnlyCollection<string> AttributeNames
    {
      get{ return Array.AsReadOnly(_attributeNames); }
    }


    public System.Collections.Generic.IReadOnlyList<DiagramElementAttributeValues> AttributeValuesPerElement
    {
      get { return this._attributeValuesPerElement.AsReadOnly(); }
    }

    public bool UseCodedValueNames
    {
      get { return _useCodedValueNames; }
    }
  }
}
