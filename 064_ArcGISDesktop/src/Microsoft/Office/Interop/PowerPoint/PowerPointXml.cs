/*
 * COM views of part of the PowerPoint object model: a save format enum and the Presentations,
 * Slides, Shapes, Shape, Tags and TextFrame interfaces. A caller goes from a presentation through
 * its slides down to single shapes and their text and tags. Each interface's Guid and each
 * member's DispId must equal the entry in PowerPoint's type library. Enum values are sent as they
 * are, so none may be renumbered.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.PowerPoint
{
  /// <summary>
  /// Specifies a format for saving a presentation.
  /// </summary>
  [Guid("01F8F37D-78D4-4920-B2A2-227B23A7ED66")]
  public enum PpSaveAsFileType
  {
    ppSaveAsPresentation = 1,
    ppSaveAsPowerPoint7 = 2,
    ppSaveAsPowerPoint4 = 3,
    ppSaveAsPowerPoint3 = 4,
    ppSaveAsTemplate = 5,
    ppSaveAsRTF = 6,
    ppSaveAsShow = 7,
    ppSaveAsAddIn = 8,
    /// <summary>
    /// The values jump from 8 to 10, and later to 64000, because they mirror PowerPoint's own
    /// numbers; any new member needs its exact value.
    /// </summary>
    ppSaveAsPowerPoint4FarEast = 10,
    ppSaveAsDefault = 11,
    ppSaveAsHTML = 12,
    ppSaveAsHTMLv3 = 13,
    ppSaveAsHTMLDual = 14,
    ppSaveAsMetaFile = 15,
    ppSaveAsGIF = 16,
    ppSaveAsJPG = 17,
    ppSaveAsPNG = 18,
    ppSaveAsBMP = 19,
    ppSaveAsWebArchive = 20,
    ppSaveAsTIF = 21,
    ppSaveAsPresForReview = 22,
    ppSaveAsEMF = 23,
    ppSaveAsOpenXMLPresentation = 24,
    ppSaveAsOpenXMLPresentationMacroEnabled = 25,
    ppSaveAsOpenXMLTemplate = 26,
    ppSaveAsOpenXMLTemplateMacroEnabled = 27,
    ppSaveAsOpenXMLShow = 28,
    ppSaveAsOpenXMLShowMacroEnabled = 29,
    ppSaveAsOpenXMLAddin = 30,
    ppSaveAsOpenXMLTheme = 31,
    ppSaveAsPDF = 32,
    ppSaveAsXPS = 33,
    ppSaveAsXMLPresentation = 34,
    ppSaveAsOpenDocumentPresentation = 35,
    ppSaveAsOpenXMLPicturePresentation = 36,
    ppSaveAsWMV = 37,
    ppSaveAsStrictOpenXMLPresentation = 38,
    ppSaveAsMP4 = 39,
    ppSaveAsExternalConverter = 64000
  }

  /// <summary>
  /// Enumerable, so foreach can walk the shapes.
  /// </summary>
  [ComImport]
  [Guid("91493475-5A91-11CF-8700-00AA0060263B")]
  public interface Shapes : System.Collections.IEnumerable
  {
    /// <summary>
    /// Places an image file as a new shape at Left, Top in points. The -1 defaults for Width and
    /// Height keep the picture's own size. LinkToFile and SaveWithDocument decide whether the
    /// picture is linked, embedded or both.
    /// </summary>
    [DispId(15)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Shape AddPicture(
        [In, MarshalAs(UnmanagedType.BStr)] string FileName,
        [In] Microsoft.Office.Core.MsoTriState LinkToFile,
        [In] Microsoft.Office.Core.MsoTriState SaveWithDocument,
        [In] float Left,
        [In] float Top,
        [In] float Width = -1.0f,
        [In] float Height = -1.0f);

    /// <summary>
    /// DispId 0 marks the default member. The index travels as a VARIANT, so either a 1-based
    /// position or a shape name can be passed.
    /// </summary>
    [DispId(0)]
    Shape this[[MarshalAs(UnmanagedType.Struct), In] object Index]
    { [DispId(0)][return: MarshalAs(UnmanagedType.Interface)]get; }
  }

  [ComImport]
  [Guid("91493479-5A91-11CF-8700-00AA0060263B")]
  public interface Shape
  {
    [DispId(11)]
    void Delete();

    [DispId(24)]
    void ZOrder([In] Microsoft.Office.Core.MsoZOrderCmd ZOrderCmd);

    [DispId(109)]
    float Height { [DispId(109)]get; [DispId(109)][param: In]set; }

    [DispId(111)]
    float Left { [DispId(111)]get; [DispId(111)][param: In]set; }

    /// <summary>
    /// This is tri-state rather than bool: with msoTrue, setting either width or height keeps the
    /// two in proportion.
    /// </summary>
    [DispId(113)]
    Microsoft.Office.Core.MsoTriState LockAspectRatio { [DispId(113)]get; [DispId(113)][param: In]set; }

    [DispId(121)]
    TextFrame TextFrame { [DispId(121)][return: MarshalAs(UnmanagedType.Interface)]get; }

    [DispId(123)]
    float Top { [DispId(123)]get; [DispId(123)][param: In]set; }

    [DispId(124)]
    Microsoft.Office.Core.MsoShapeType Type { [DispId(124)]get; }

    [DispId(128)]
    float Width { [DispId(128)]get; [DispId(128)][param: In]set; }

    /// <summary>
    /// Read-only; change the stacking order through ZOrder instead.
    /// </summary>
    [DispId(129)]
    int ZOrderPosition { [DispId(129)]get; }

    [DispId(2008)]
    Tags Tags { [DispId(2008)][return: MarshalAs(UnmanagedType.Interface)]get; }

    [DispId(131)]
    string AlternativeText { [DispId(131)][return: MarshalAs(UnmanagedType.BStr)]get; [DispId(131)][param: In, MarshalAs(UnmanagedType.BStr)]set; }
  }

  [ComImport]
  [Guid("91493469-5A91-11CF-8700-00AA0060263B")]
  public interface Slides : Collection
  {
    /// <summary>
    /// The same default-member indexer as on Shapes, taking a 1-based number or a slide name inside
    /// a VARIANT.
    /// </summary>
    [DispId(0)]
    Slide this[[MarshalAs(UnmanagedType.Struct), In] object Index]
    { [DispId(0)][return: MarshalAs(UnmanagedType.Interface)]get; }

    [DispId(11)]
    int Count
    { [DispId(11)]get; }

    /// <summary>
    /// Copies slides SlideStart through SlideEnd of another file in after slide Index. The -1 end
    /// default reaches the file's last slide, so with the defaults and Index 3 the whole file lands
    /// after the third slide.
    /// </summary>
    [DispId(2005)]
    int InsertFromFile(
        [In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Index,
        [In] int SlideStart = 1, [In] int SlideEnd = -1);
  }

  [ComImport]
  [Guid("914934B9-5A91-11CF-8700-00AA0060263B")]
  public interface Tags : Collection
  {
    /// <summary>
    /// Looks up a tag's value by the tag's name; both are passed as BSTR.
    /// </summary>
    [DispId(0)]
    string this[[MarshalAs(UnmanagedType.BStr), In] string Name]
    { [DispId(0)][return: MarshalAs(UnmanagedType.BStr)]get; }
  }

  [ComImport]
  [Guid("91493484-5A91-11CF-8700-00AA0060263B")]
  public interface TextFrame
  {
    [DispId(2004)]
    TextRange TextRange
    { [DispId(2004)][return: MarshalAs(UnmanagedType.Interface)]get; }
  }

  [ComImport]
  [Guid("91493462-5A91-11CF-8700-00AA0060263B")]
  [DefaultMember("Item")]
  public interface Presentations : Collection
  {
    /// <summary>
    /// WithWindow defaults to msoTrue, so a new presentation opens in a visible window unless
    /// msoFalse is passed.
    /// </summary>
    [DispId(2003)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Presentation Add([In] Microsoft.Office.Core.MsoTriState WithWindow = Microsoft.Office.Core.MsoTriState.msoTrue);

    /// <summary>
    /// ReadOnly and Untitled default to msoFalse, so the file opens editable under its own name,
    /// and WithWindow again defaults to a visible window.
    /// </summary>
    [DispId(2004)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Presentation Open(
        [In, MarshalAs(UnmanagedType.BStr)] string FileName,
        [In] Microsoft.Office.Core.MsoTriState ReadOnly = Microsoft.Office.Core.MsoTriState.msoFalse,
        [In] Microsoft.Office.Core.MsoTriState Untitled = Microsoft.Office.Core.MsoTriState.msoFalse,
        [In] Microsoft.Office.Core.MsoTriState WithWindow = Microsoft.Office.Core.MsoTriState.msoTrue);
  }
}
