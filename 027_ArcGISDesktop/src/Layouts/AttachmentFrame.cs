/*
 * Models a layout element that acts as an attachment frame. The constructor sets its image key,
 * marks its element type as Attachment and turns rotation off. The overrides supply a resource
 * category and the Attachment style type, while the tooltip comes from the base element.
 */
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Used to denote a frame for attachments
  /// </summary>
  public sealed class AttachmentFrame : Element
  {
    #region constructors
    internal AttachmentFrame(IElementContainer container, Layout layout)
      : base(container, layout)
    {
      this.ImagePath = "AddAttachments16";
      this.ElementType = LayoutElementType.Attachment;
      // Rotation is disabled here, so this frame does not rotate like other elements.
      this.IsRotationDisabled = true;
    }
    #endregion
 
    #region overloads

    internal override string ToolTip
    {
      get
      {
        return base.ToolTip;
      }
    }

    internal override string Category
    {
      get
      {
          return Resources.CategoryAttachments;
      }
    }

    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.Attachment;
    }
    #endregion

  }
}
