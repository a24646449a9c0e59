using System.ComponentModel;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.NetworkDiagrams
{
  /// <summary>
  /// Represents the information of a diagram element.
  /// This contains an id of the diagram element, and it's displayed information.
  /// </summary>
  /// <remarks>
  ///<para>New in version 3.7</para>
  /// </remarks>
  public sealed class DiagramElementInfo
  {
    /// <summary>
    /// Info text is cut to 127 characters; for example, a 200-character string keeps its first 127.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int MAX_LENGTH = 127;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _info;

    public DiagramElementInfo(int ID, string info)
    {
      _ID = ID;
      // A null info throws NullReferenceException here, not ArgumentNullException.
      if (info.Length <= MAX_LENGTH)
        _info = info;
      else
        _info = info.Substring(0, MAX_LENGTH);

    }

    /// <summary>
    /// The informations displayed on a diagram element.
    /// </summary>
    public string Info
    {
      get { return _info; }
      set {
        // The same 127-character truncation as the constructor, with the same behavior on null.
        if (value.Length <= MAX_LENGTH)
          _info = value;
        else
          _info = value.Substring(0, MAX_LENGTH);
      }
    }

    /// <summary>
    /// The ID of the diagram element.
    /// </summary>
    public int ElementID
    {
      get { return _ID; }
    }
  }
}
