using ArcGIS.Desktop.Framework;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class RelayCommandTests
  {
    [Fact]
    public void Execute_CallsTheActionAndCanExecuteTheCondition()
    {
      object received = null;
      bool allowed = false;
      var command = new RelayCommand(p => received = p, () => allowed);

      Assert.False(command.CanExecute(null));
      allowed = true;
      Assert.True(command.CanExecute(null));
      command.Execute("layer");
      Assert.Equal("layer", received);
    }

    [Fact]
    public void Disconnect_StopsTheCommand()
    {
      int runs = 0;
      var command = new RelayCommand(() => runs++);

      command.Disconnect();

      Assert.False(command.CanExecute(null));
      command.Execute(null);
      Assert.Equal(0, runs);
    }
  }
}
