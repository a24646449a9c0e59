/*
 * Tests drive MensurationViewModel through a stub IMensurationService, whose Reply string is what
 * AddObservationAsync returns and whose ToolsFault, when set, makes GetToolIdsAsync fail. One test
 * runs a JSON reply through AddObservationCommand and checks the result list, selection, details
 * and observations. Another adds a report directly with AddResult. The last checks that a failed
 * tool list turns into a single tool entry carrying the error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using ArcGIS.Desktop.NationalImagery.Mensuration;
using Xunit;

namespace Tests.NationalImagery
{
  public class MensurationViewModelTests
  {
    private class Service : IMensurationService
    {
      public string Reply;
      public Exception ToolsFault;
      public Task CreateSessionAsync() => Task.CompletedTask;
      /// <summary>
      /// With ToolsFault unset the stub offers the single tool id "height"; with it set, the
      /// returned task is already faulted with that exception.
      /// </summary>
      public Task<IReadOnlyList<string>> GetToolIdsAsync() =>
        ToolsFault != null ? Task.FromException<IReadOnlyList<string>>(ToolsFault) : Task.FromResult<IReadOnlyList<string>>(new[] { "height" });
      public Task ActivateToolAsync(string toolId) => Task.CompletedTask;
      public Task DeactivateToolAsync(string toolId) => Task.CompletedTask;
      public Task<string> AddObservationAsync(double x, double y) => Task.FromResult(Reply);
    }

    [Fact]
    public void An_observation_adds_the_reports_and_selects_the_first_with_its_details()
    {
      var vm = new MensurationViewModel(new Service
      {
        Reply = "{\"reports\":[{\"id\":\"r1\",\"text\":\"Height\",\"json\":{\"id\":\"r1\",\"latitude\":12.5,\"observations\":[" +
                "{\"observation_type\":\"base\",\"image_coordinates\":[{\"line\":1,\"sample\":2},{\"line\":3,\"sample\":4}]}]}}]}"
      });

      vm.AddObservationCommand.Execute(null);

      Assert.Equal("Height", Assert.Single(vm.Results).Name);
      Assert.Same(vm.Results[0], vm.SelectedResult);
      Assert.Equal("12.5", vm.SelectedResultDetails.Single(d => d.Name == "Latitude").Value);
      Assert.Equal(new[] { "base (1,2)", "base (3,4)" }, vm.SelectedResultObservations.Select(o => o.Name));
      Assert.True(vm.OpenResultDetailsPanelCommand.CanExecute(null));
    }

    [Fact]
    public void A_report_without_observations_is_selected_with_its_details_and_no_observations()
    {
      var vm = new MensurationViewModel(new Service());

      // The JSON has no observations key, so the details come from its other properties and the
      // observation list stays empty.
      vm.AddResult("r1", "Height", JsonDocument.Parse("{\"id\":\"r1\",\"height\":7}").RootElement);

      Assert.Same(vm.Results[0], vm.SelectedResult);
      Assert.Equal("7", vm.SelectedResultDetails.Single(d => d.Name == "Height").Value);
      Assert.Empty(vm.SelectedResultObservations);
    }

    [Fact]
    public async Task A_failing_tool_list_shows_the_error_as_its_one_entry()
    {
      var vm = new MensurationViewModel(new Service { ToolsFault = new InvalidOperationException("down") });

      await vm.InitializeAsync();

      // The fault's message "down" follows the fixed prefix, and that text stands as the ToolId of
      // the only entry.
      Assert.Equal("Unable to get mensuration tools: down", Assert.Single(vm.Tools).ToolId);
    }
  }
}
