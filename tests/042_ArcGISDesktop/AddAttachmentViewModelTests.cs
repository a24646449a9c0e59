using ArcGIS.Desktop.Internal.Workflow.Dialogs;
using Xunit;

namespace Tests.Workflow
{
  public class AddAttachmentViewModelTests
  {
    // OK pressed on a URL attachment whose path is still empty: the path's validation answers, with no error text.
    [Fact]
    public void AnEmptyUrlPathIsValidatedAfterOkWithoutThrowing()
    {
      var vm = new AddAttachmentViewModel();
      vm.Url = true;
      vm.Embedded = false;

      vm.AddAttachment();

      Assert.Null(vm["AttachmentPath"]);
      Assert.Null(vm.DialogResult);
    }
  }
}
