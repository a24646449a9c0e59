/*
 * Office core enumerations passed to PowerPoint over COM: shape kinds, a tri-state boolean and
 * z-order commands.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
  /// <summary>
  /// The values travel to and from PowerPoint over COM, so names and values must match the Office library's.
  /// </summary>
  public enum MsoShapeType
  {
    msoShapeTypeMixed = -2,
    msoAutoShape = 1,
    msoCallout = 2,
    msoChart = 3,
    msoComment = 4,
    msoFreeform = 5,
    msoGroup = 6,
    msoEmbeddedOLEObject = 7,
    msoFormControl = 8,
    msoLine = 9,
    msoLinkedOLEObject = 10,
    msoLinkedPicture = 11,
    msoOLEControlObject = 12,
    msoPicture = 13,
    msoPlaceholder = 14,
    msoTextEffect = 15,
    msoMedia = 16,
    msoTextBox = 17,
    msoScriptAnchor = 18,
    msoTable = 19,
    msoCanvas = 20,
    msoDiagram = 21,
    msoInk = 22,
    msoInkComment = 23,
    msoSmartArt = 24,
    msoSlicer = 25,
    msoWebVideo = 26,
  }

  public enum MsoTriState
  {
    /// <summary>
    /// True is -1, the all-bits-set COM boolean, while msoCTrue carries the C-style value 1.
    /// </summary>
    msoTrue = -1,
    msoFalse = 0,
    msoCTrue = 1,
    msoTriStateToggle = -3,
    msoTriStateMixed = -2,
  }

  public enum MsoZOrderCmd
  {
    /// <summary>
    /// These take 0 to 5 in declaration order, so reordering the members changes the command
    /// PowerPoint receives.
    /// </summary>
    msoBringToFront,
    msoSendToBack,
    msoBringForward,
    msoSendBackward,
    msoBringInFrontOfText,
    msoSendBehindText,
  }
}
