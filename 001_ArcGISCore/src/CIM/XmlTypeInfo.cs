/*
 * Records XML serialization facts about a type, such as its item type name and flags. Array
 * subclasses derive the array element name, for example ItemTypeName "Double" gives
 * "ArrayOfDouble".
 */
using System;

namespace ArcGIS.Core.CIM
{
  internal class XmlTypeInfo
  {
    public string ItemTypeName;
    public bool IsSimple;
    public bool IsCartoXSerializable;
    public bool IsIXmlSerializable;
    public bool IsGeometry;
    public bool IsArrayOf;
    public Type Type;
  }

  internal class ArrayTypeInfo : XmlTypeInfo
  {
    public virtual string ArrayTypeName
    {
      get { return string.Format("ArrayOf{0}", ItemTypeName); }
    }
  }

  internal class EnumArrayTypeInfo : ArrayTypeInfo
  {
    private readonly string _arrayTypeName;

    /// <summary>
    /// Clears every flag, IsArrayOf included, and uses the given name in place of the derived
    /// "ArrayOf" one; ItemTypeName and Type are left null.
    /// </summary>
    public EnumArrayTypeInfo(string arrayTypeName)
    {
      _arrayTypeName = arrayTypeName;
      IsSimple = false;
      IsCartoXSerializable = false;
      IsIXmlSerializable = false;
      IsGeometry = false;
      IsArrayOf = false;
    }

    public override string ArrayTypeName
    {
      get { return _arrayTypeName; }
    }
  }
}
