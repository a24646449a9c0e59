using System;
using ArcGIS.Desktop.Framework.Registry;
using System.Reflection;

namespace ArcGIS.Desktop.Framework.Contracts
{
  /// <summary>
  /// The button of a command whose class names a static method of a class ("Namespace.Class.Method"), or a method of a
  /// module's class (called on the loaded module): a click calls the method; where the class has a bool property Can + the
  /// method's name, that property (read from one object of the class) sets whether the button is enabled.
  /// </summary>
  internal sealed class MethodButton : Button
  {
    private const BindingFlags Members = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    private readonly MethodInfo _method;
    private readonly PropertyInfo _canRun;
    private object _target;

    private MethodButton(MethodInfo method, PropertyInfo canRun)
    {
      _method = method;
      _canRun = canRun?.PropertyType == typeof(bool) ? canRun : null;
    }

    /// <summary>The button of the record's static method; null where its class name is a class or names no such method.</summary>
    internal static MethodButton Create(string className, string containerPath)
    {
      int dot = className?.LastIndexOf('.') ?? -1;
      if (dot <= 0 || CustomizationRegistry.ResolveType(className, containerPath) != null)
        return null;
      Type type = CustomizationRegistry.ResolveType(className.Substring(0, dot), containerPath);
      MethodInfo method = type?.GetMethod(className.Substring(dot + 1), Members & ~BindingFlags.Instance, null, Type.EmptyTypes, null)
        ?? (typeof(Module).IsAssignableFrom(type) ? type.GetMethod(className.Substring(dot + 1), Members, null, Type.EmptyTypes, null) : null);
      return method == null ? null : new MethodButton(method, type.GetProperty("Can" + method.Name, Members));
    }

    protected internal override void OnUpdate()
    {
      if (_canRun == null)
        return;
      if (_target == null && !_canRun.GetMethod.IsStatic)
        _target = Activator.CreateInstance(_canRun.DeclaringType, true);
      Enabled = (bool)_canRun.GetValue(_target);
    }

    protected internal override void OnClick() => _method.Invoke(_method.IsStatic ? null : ModuleOf(_method.DeclaringType), null);

    /// <summary>The loaded module of the class (a module's own method runs on the module the configuration declares).</summary>
    private static Module ModuleOf(Type type)
    {
      var registry = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.CustomizationRegistry;
      foreach (Record record in registry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeModule).Values)
      {
        if (CustomizationRegistry.ResolveType(record.ClassName, record._containerType) == type)
          return ArcGIS.Desktop.Internal.Framework.FrameworkApplication.Modules.Find(record.ID);
      }
      return null;
    }
  }
}
