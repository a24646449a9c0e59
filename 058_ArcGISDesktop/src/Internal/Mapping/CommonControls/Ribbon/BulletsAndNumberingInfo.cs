using System.Windows.Automation.Peers;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon
{
  /// <summary>
  /// Bullets and Numbering Command
  /// </summary>
  public enum BulletsAndNumberingCommand
  {
    /// <summary>
    /// Add Bullets
    /// </summary>
    AddBullets,
    /// <summary>
    /// Remove Bullets
    /// </summary>
    RemoveBullets,
    /// <summary>
    /// Add Numbering
    /// </summary>
    AddNumbering,
    /// <summary>
    /// Remove Numbering
    /// </summary>
    RemoveNumbering,
    /// <summary>
    /// Increase Indent
    /// </summary>
    IncreaseIndent,
    /// <summary>
    /// Decrease Indent
    /// </summary>
    DecreaseIndent,
    // The layout text controls' names of the same commands.
    AddBulletedList = AddBullets,
    RemoveBulletedList = RemoveBullets,
    Increase = IncreaseIndent,
    Decrease = DecreaseIndent
  }
  /// <summary>
  /// Bullets and Numbering Information
  /// </summary>
  public struct BulletsAndNumberingInfo
  {
    /// <summary>
    /// True - Has Bullets
    /// False - No Bullets
    /// </summary>
    public bool HasBullets;
    /// <summary>
    /// True - Has Numbering
    /// False - No Numbering
    /// </summary>
    public bool HasNumbering;
    /// <summary>
    /// All the bullet/numbering levels in the selection
    /// </summary>
    public int[] Levels;
  }
}
