using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// Interface describing a customization command.
  /// </summary>
  public interface ICustomizeCommand : ICustomizeItem
  {
    /// <summary>
    /// Gets the command Caption used for display in the UI.
    /// </summary>
    /// <value>The caption.</value>
    string Caption { get;}

    /// <summary>
    /// Gets the small image that can be used when displaying this customization command.
    /// </summary>
    /// <value>The small image.</value>
    string SmallImagePath { get;}

    /// <summary>
    /// Gets the large image that can be used when displaying this customization command.
    /// </summary>
    /// <value>The large image.</value>
    string LargeImagePath { get;}

    /// <summary>
    /// Gets the tooltip used for display in the UI.
    /// </summary>
    /// <value>The tooltip.</value>
    string Tooltip { get;}

    /// <summary>
    /// Gets the disabled tooltip used for display in the UI.
    /// </summary>
    /// <value>The disabled tooltip.</value>
    string DisabledTooltip { get;}

    /// <summary>
    /// Gets the help context ID associated with this customization command.
    /// </summary>
    /// <value>The help context ID.</value>
    string HelpContextID { get;}

    /// <summary>
    /// Gets an alternative caption for the command, used at times when the caption has to be short and the extended caption gives a longer version.
    /// </summary>
    /// <value>The extended caption.</value>
    string ExtendedCaption { get;}

    /// <summary>
    /// Gets the path to the assembly containing this command, if the command is defined in a managed assembly.
    /// </summary>
    /// <value>The assembly path.</value>
    string AssemblyPath { get;}

    /// <summary>
    /// Gets the full name of the class, if the command is defined in a managed assembly.
    /// </summary>
    /// <value>The name of the class.</value>
    string ClassName { get;}

    /// <summary>
    /// Gets the additional arguments used to describe the customization command.
    /// </summary>
    /// <value>The argument string.</value>
    XElement Args { get;}
  }

  /// <summary>
  /// Base interface for items used in customization components. These items can
  /// be displayed in the customize UI with other child items.
  /// </summary>
  public interface ICustomizeItem
  {
    /// <summary>
    /// Gets the string ID associated with the customization command.
    /// </summary>
    /// <value>The ID.</value>
    string ID { get;}
  }
}
