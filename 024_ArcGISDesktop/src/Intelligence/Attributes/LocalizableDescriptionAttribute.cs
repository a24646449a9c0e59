/*
 * Replaces a description given as a resource key with the localized text from the resources type's
 * static ResourceManager property, looked up lazily on the first read. Later reads return the
 * stored result, and if no ResourceManager is found the key text comes back unchanged.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace ArcGIS.Desktop.Intelligence.Attributes
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = false)]
  public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    private readonly Type _resourcesType;
    private bool _isLocalized = false;

    public LocalizableDescriptionAttribute(string description, Type resourcesType) : base(description)
    {
      _resourcesType = resourcesType;
    }

    public override string Description
    {
      get
      {
        if (!_isLocalized)
        {
          ResourceManager man = _resourcesType.InvokeMember("ResourceManager", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public, null, null, new object[0]) as ResourceManager;
          // Marking done here stops the reflection lookup from running again, even when no manager
          // is found.
          _isLocalized = true;

          if (man != null)
          {
            DescriptionValue = man.GetString(DescriptionValue);
          }
        }

        return DescriptionValue;
      }
    }
  }
}
