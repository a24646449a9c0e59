// Stand-in for the PowerPoint COM interop types that PowerPointXml.cs names and does not declare
// (the registry serves no interop package): the members 079's PowerPoint export calls. The objects
// behind them come from COM (a running or newly created PowerPoint.Application).
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
  public interface Collection : IEnumerable
  {
    int Count { get; }
  }

  public interface Application
  {
    MsoTriState Active { get; }
    Presentations Presentations { get; }
  }

  public interface Presentation
  {
    string Name { get; }
    string FullName { get; }
    string Path { get; }
    Slides Slides { get; }
    void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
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

  public interface TextRange
  {
    string Text { get; set; }
  }
}
