/*
 * Lists the configured command records that name a class and wraps each one in a CustomCommand.
 * The wrapper reads the record each time a property is asked for. It reads either record
 * attributes or child elements of the record's content, looked up in the content's own namespace.
 * The list is built synchronously and handed back as an already completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The commands the command search ("tell me") offers, with the help properties the configuration gives them.</summary>
  internal static class TellMeHelper
  {
    /// <summary>The configured commands that an add-in's class implements (those with a class name).</summary>
    internal static Task<List<ICustomizeCommand>> GetCustomCmdsList()
    {
      var list = new List<ICustomizeCommand>();
      foreach (KeyValuePair<string, Record> pair in FrameworkApplication.CustomizationRegistry.GetCustomizationRecords(esriCustomizationRecordType.esriRecTypeCommand))
      {
        if (!string.IsNullOrEmpty(pair.Value.ClassName))
          list.Add(new CustomCommand(pair.Value));
      }
      // The task is complete on return, so awaiting it never yields.
      return Task.FromResult(list);
    }

    private sealed class CustomCommand : ICustomizeCommand
    {
      private readonly Record _record;

      internal CustomCommand(Record record)
      {
        _record = record;
      }

      public string ID => _record.ID;
      public string Caption => _record.Caption;
      public string SmallImagePath => _record.ReadAttribute("smallImage");
      public string LargeImagePath => _record.ReadAttribute("largeImage");
      /// <summary>
      /// A tooltip child element wins: its content element's text is used. Only when there is no
      /// tooltip element, or it lacks content, does the string cast yield null and fall back to the
      /// tooltip attribute.
      /// </summary>
      public string Tooltip => (string)Tip()?.Element(Tip().Name.Namespace + "content") ?? _record.ReadAttribute("tooltip");
      public string DisabledTooltip => (string)Tip()?.Element(Tip().Name.Namespace + "disabledText");
      public string HelpContextID => _record.ReadAttribute("helpContextID");
      public string ExtendedCaption => _record.ReadAttribute("extendedCaption");
      public string AssemblyPath => _record.ReadAttribute("assembly");
      public string ClassName => _record.ClassName;
      /// <summary>
      /// Null when the content has no args child.
      /// </summary>
      public XElement Args => _record.GetContent().Element(_record.GetContent().Name.Namespace + "args");

      private XElement Tip() => _record.GetContent().Element(_record.GetContent().Name.Namespace + "tooltip");
    }
  }
}
