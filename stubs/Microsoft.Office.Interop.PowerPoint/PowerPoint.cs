// Stand-in for the PowerPoint and Office core COM interop types (not served by the package registry):
// the interfaces and enumerations that 079's PowerPoint export calls, with the members it uses. The
// objects behind them come from COM (a running or newly created PowerPoint.Application).
using System.Collections;

namespace Microsoft.Office.Core
{
  public enum MsoTriState
  {
    msoTrue = -1,
    msoFalse = 0,
    msoCTrue = 1,
    msoTriStateToggle = -3,
    msoTriStateMixed = -2
  }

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
    msoTextBox = 17
  }

  public enum MsoZOrderCmd
  {
    msoBringToFront = 0,
    msoSendToBack = 1,
    msoBringForward = 2,
    msoSendBackward = 3,
    msoBringInFrontOfText = 4,
    msoSendBehindText = 5
  }
}

namespace Microsoft.Office.Interop.PowerPoint
{
  using Microsoft.Office.Core;

  public enum PpSaveAsFileType
  {
    ppSaveAsPresentation = 1,
    ppSaveAsDefault = 11,
    ppSaveAsOpenXMLPresentation = 24
  }

  public interface Application
  {
    MsoTriState Active { get; }
    Presentations Presentations { get; }
  }

  public interface Presentations : IEnumerable
  {
    int Count { get; }
    Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue);
    Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
  }

  public interface Presentation
  {
    string Name { get; }
    string FullName { get; }
    string Path { get; }
    Slides Slides { get; }
    void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
  }

  public interface Slides : IEnumerable
  {
    int Count { get; }
    Slide this[object Index] { get; }
    int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1);
  }

  public interface Slide
  {
    Shapes Shapes { get; }
    SlideRange NotesPage { get; }
  }

  public interface SlideRange
  {
    Shapes Shapes { get; }
  }

  public interface Shapes : IEnumerable
  {
    int Count { get; }
    Shape this[object Index] { get; }
    Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
  }

  public interface Shape
  {
    float Left { get; set; }
    float Top { get; set; }
    float Width { get; set; }
    float Height { get; set; }
    MsoTriState LockAspectRatio { get; set; }
    int ZOrderPosition { get; }
    MsoShapeType Type { get; }
    string AlternativeText { get; set; }
    TextFrame TextFrame { get; }
    void ZOrder(MsoZOrderCmd ZOrderCmd);
    void Delete();
  }

  public interface TextFrame
  {
    TextRange TextRange { get; }
  }

  public interface TextRange
  {
    string Text { get; set; }
  }
}
