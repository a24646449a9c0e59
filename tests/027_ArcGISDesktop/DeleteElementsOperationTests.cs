using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Layouts;
using Xunit;

namespace Tests.Layouts
{
  // Deleting elements of a layout: an element that the layout no longer holds is left out of the delete,
  // and the elements after it are still deleted.
  public class DeleteElementsOperationTests
  {
    private static CIMGraphicElement Text(string name) => new CIMGraphicElement
    {
      Name = name, Visible = true, Graphic = new CIMTextGraphic { Text = name }
    };

    [Fact]
    public Task AnElementTheLayoutNoLongerHoldsDoesNotDropTheElementsAfterIt() => QueuedTask.Run(() =>
    {
      var layout = new Layout("CIMPATH=layout/layout.xml", 1);
      layout.Init(new CIMLayout { Name = "Layout", Page = new CIMPage(), Elements = new CIMElement[] { Text("Title"), Text("Note") } });
      var title = layout.FindElement("Title");
      var note = layout.FindElement("Note");
      layout.RemoveElement("Title");

      var operation = new DeleteElementsOperation(new[] { title, note });

      // One element is deleted: the undo entry names it alone.
      Assert.Equal(string.Format(Resources.OperationDeleteElementName, "Note"), operation.Name);
    });
  }
}
