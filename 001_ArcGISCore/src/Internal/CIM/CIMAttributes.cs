using System;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>Flags that tell how a CIM property is stored.</summary>
  [Flags]
  public enum CIMPropertyFlags
  {
    None = 0,
    ArrayValueType = 1,
    EmptyDoubleIsNaN = 2,
    ExternalObject = 4
  }

  /// <summary>Work a CIM property setter does beyond storing the value.</summary>
  public enum CustomCIMPropertyFunction
  {
    None = 0,
    RaisePropertyChanged = 1
  }

  /// <summary>Marks a member as a property of the CIM schema.</summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
  public sealed class CIMPropertyAttribute : Attribute
  {
    public CIMPropertyAttribute() : this(true, true) { }

    public CIMPropertyAttribute(bool serializable, bool browsable)
    {
      Serializable = serializable;
      Browsable = browsable;
    }

    public CIMPropertyAttribute(CIMPropertyFlags flags) : this()
    {
      Flags = flags;
    }

    public bool Serializable { get; }
    public bool Browsable { get; }
    public CIMPropertyFlags Flags { get; }
    public CustomCIMPropertyFunction CustomMethod { get; set; }
    public bool IgnoreForChangeTracking { get; set; }
  }

  /// <summary>Describes a CIM class: its class id, whether it is serialized, its schema version.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMClassAttribute : Attribute
  {
    public string CLSID { get; set; }
    public bool Serializable { get; set; }
    public int Version { get; set; }
  }

  /// <summary>The class id under which the native side knows a CIM class.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CLSIDAttribute : Attribute
  {
    public CLSIDAttribute(string clsid) { CLSID = clsid; }
    public string CLSID { get; }
  }

  /// <summary>A class id constant of a CIM class.</summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
  public sealed class CLSIDConstantAttribute : Attribute
  {
    public CLSIDConstantAttribute(string clsid) { CLSID = clsid; }
    public string CLSID { get; }
  }

  /// <summary>A unique id of a CIM class.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class UidAttribute : Attribute
  {
    public UidAttribute(string uid) { Uid = uid; }
    public string Uid { get; }
  }

  /// <summary>The native class that a CIM class stands for.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMInternalInfoAttribute : Attribute
  {
    public CIMInternalInfoAttribute(string nativeClassName) { NativeClassName = nativeClassName; }
    public string NativeClassName { get; }
  }

  /// <summary>The name of a class in the schema.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class GISClassNameAttribute : Attribute
  {
    public GISClassNameAttribute(string name) { Name = name; }
    public string Name { get; }
  }

  /// <summary>The CIM type name that a class is written under.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMObjectTypeAttribute : Attribute
  {
    public CIMObjectTypeAttribute(string typeName) { TypeName = typeName; }
    public string TypeName { get; }
  }

  /// <summary>The XML element a CIM type is written as.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMTypeAttributeAttribute : Attribute
  {
    public string XmlElement { get; set; }
  }

  /// <summary>Whether a class is included in the schema.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMIncludeAttribute : Attribute
  {
    public CIMIncludeAttribute(bool include) { Include = include; }
    public bool Include { get; }
  }

  /// <summary>Marks a class whose definition code is generated from the schema.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMDefinitionCodeGenAttribute : Attribute { }

  /// <summary>Marks a class of the schema's data contracts.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class CIMDataContractAttribute : Attribute { }

  /// <summary>Marks a class whose Dispose does not check the thread it runs on.</summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
  public sealed class DisableGuardedDisposeAttribute : Attribute { }

  /// <summary>Marks a member whose JSON value is read without checking its type name.</summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class NoJsonTypeCheckAttribute : Attribute { }

  /// <summary>Marks a class that script code may serialize.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class AllowJSSerializationAttribute : Attribute { }

  /// <summary>Marks a class that is converted to and from JSON by its runtime type.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class DynamicJsonConverterAttribute : Attribute
  {
    public bool IsAbstract { get; set; }
  }

  /// <summary>Marks a member that describes an element.</summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
  public sealed class ElementInfoAttribute : Attribute { }

  /// <summary>Names the converter a member's XML text goes through.</summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
  public sealed class XmlConverterAttribute : Attribute
  {
    public XmlConverterAttribute(Type converterType) { ConverterType = converterType; }
    public Type ConverterType { get; }
  }

  /// <summary>The converter that XmlConverter names on the range bounds of the schema.</summary>
  public sealed class RoundingXMLConverter { }

  /// <summary>Messages of members marked obsolete.</summary>
  internal static class ObsoleteMessages
  {
    public const string MethodIsForInternalUseDoNotCallDirectly = "This method is for internal use. Do not call it directly.";
  }
}
