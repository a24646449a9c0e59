using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A symbol level drawing group handed to the renderer service: its rows, the name it has and the name it
  /// is to have.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.None)]
  internal class SldGroupInfoArgs : ISldGroupInfoArgs
  {
    private readonly ISldInfoArgs[] _children;
    private readonly string _oldName;
    private readonly string _newName;

    public SldGroupInfoArgs(IEnumerable<ISldInfoArgs> children, string oldName, string newName)
    {
      _children = children?.ToArray() ?? new ISldInfoArgs[0];
      _oldName = oldName;
      _newName = newName;
    }

    public string GetOldName() => _oldName;

    public string GetNewName() => _newName;

    public ISldInfoArgs[] GetChildren() => _children;

    /// <summary>No caller asks for a group's removal.</summary>
    public bool RemoveGroup() => false;
  }
}
