using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework.Registry;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// Wraps a framework Registry record.
  /// <para/>
  /// It can be used to retrieve properties of Registry components and to create instances.
  /// <para/>
  /// Example: Retrieve a list of items in the "File Menu" category and create a unique list of all frameworks<para/>
  /// Set of all frameworks associated with items in the given category:
  /// <para/>
  /// var items = ArcGIS.Desktop.Framework.Categories.GetComponentElements("File Menu");<para/>
  /// var frameWorks = new HashSet of (String);<para/>
  /// for (var item in items)<para/>
  /// {<para/>
  ///		var grp = item.ReadAttribute("groupName");<para/>
  ///		if(grp != "Framework")<para/>
  ///			frameWorks.Add(grp);<para/>
  ///	}<para/>
  /// </summary>
  public sealed class ComponentElement
  {
    /// <summary>
    /// Holds null when the supplied record is not a Registry.Record. The members below read it
    /// without a check.
    /// </summary>
    Registry.Record _record;

    /// <summary>
    /// Built by framework code such as Categories.GetComponentElements from category component
    /// records and command records.
    /// </summary>
    internal ComponentElement(Registry.ICustomizationRecord record)
    {
      this._record = record as Registry.Record;
    }

    /// <summary>
    /// Gets the ID of the component.
    /// </summary>
    public string ID
    {
      get
      {
        return _record.ID;
      }
    }

    /// <summary>
    /// Gets the container type of the component. <para/>
    /// Example: "Shared Assemblies/ArcGIS.Desktop.Editing.Commands.Area.CreateArea.dll".
    /// <para/> Used when creating an instance.
    /// </summary>
    public string ContainerType
    {
      get
      {
        return _record._containerType;
      }
    }

    /// <summary>
    /// Retrieves the attribute read.
    /// </summary>
    /// <param name="name">The key in the XML of the attribute we are looking for.</param>
    /// <returns>String. Returns null if the attribute wasn't found.</returns>
    public string ReadAttribute(string name)
    {
      return _record.ReadAttribute(name);
    }

    /// <summary>
    /// Returns the XML for the specified category.
    /// </summary>
    /// <returns>XElement. Returns the XML if content can't be found.</returns>
    public XElement GetContent()
    {
      return _record.GetContent();
    }

    /// <summary>
    /// Creates an instance of a command with the specified arguments.
    /// <para/>
    /// Example of the creation of a dynamic content control:<para/>
    /// (var item in items)<para/>
    /// {<para/>
    ///   if (item.ID != ((ComponentButton)item.CreateComponent()).ID)<para/>
    ///     throw new Exception("Internal Error - item.CreateComponent did not return what was expected");<para/>
    ///     //Note: Typically in a foreach loop you would want to put item.CreateComponent() into a variable<para/>
    ///     //and reference that variable, this is merely an example of passing params into CreateComponent, "items as ComponentCategory"<para/>
    /// }<para/>
    /// gallery.ItemsSource = items;<para/>
    /// gallery.Select = App.Current.GalleryChanged;<para/>
    /// </summary>
    /// <param name="args">argument list</param>
    /// <returns>Returns an instance of a command or null if it does not have an instance of a command.</returns>
    /// <exception cref="InvalidOperationException"></exception> 
    public object CreateComponent(params object[] args)
    {
      // Only component records can be instantiated. A null _record also fails this test, so it
      // throws InvalidOperationException here rather than a null reference further on.
      if (!(_record is Registry.ComponentRecord))
        throw new InvalidOperationException("Cannot create this component. The record is not a component record.");

      // With no arguments, params passes an empty array, not null. An explicit null argument is
      // forwarded as null.
      return FrameworkApplication.CreateInstance(_record, args);
    }

    /// <summary>
    /// Creates an instance of a component under a designated group name and with the specified arguments.
    /// <para/>
    /// It creates an instance of the command retieved from the ComponentElement based on the name and ID.
    /// <para/> The name corresponds to the registry entry and the ID refers to a particular item.
    /// </summary>
    /// <param name="name">The key name in the install registry that corresponds to a group name.</param>
    /// <param name="args">optional comma separated parameters used in creating another instance.</param>
    /// <returns>Returns instances of commands or alternatively null if it does not have an instance of a command.</returns>
    /// <exception cref="InvalidOperationException"></exception> 
    internal object CreateSubComponent(string name, params object[] args)
    {
      // Same check as CreateComponent, so both creation paths reject non-component records in the
      // same way.
      if (!(_record is Registry.ComponentRecord))
        throw new InvalidOperationException("Cannot create this component. The record is not a component record.");

      return FrameworkApplication.CreateInstance(_record, name, args);
    }
  }
}
