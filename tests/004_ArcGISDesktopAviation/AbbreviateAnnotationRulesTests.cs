using System.Collections.ObjectModel;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class AbbreviateAnnotationRulesTests
  {
    // Job: two abbreviation rules for one annotation class are both invalid and leave the model no rules; renaming
    // one gives the model both.
    [Fact]
    public void DuplicateClassClearsTheModelsRules()
    {
      var model = new AbbreviateAnnotationPreference(null) { Tags = new() };
      var vm = new AbbreviateAnnotationVM(model, null);
      vm.AbbreviationRules = new ObservableCollection<AbbreviateRulePair> { new AbbreviateRulePair("Runway", "ABBR") };
      vm.AddNewRuleCommand.Execute(null);
      var added = vm.AbbreviationRules[1];
      added.TargetAbbrevField = "ABBR2";
      added.AnnoClassName = "Runway";
      Assert.False(vm.AbbreviationRules[0].Valid);
      Assert.Empty(model.AbbreviationRules);

      added.AnnoClassName = "Taxiway";
      Assert.Equal(2, model.AbbreviationRules.Count);
    }

    // Job: undoing all changes of a preference that had no rules removes the rules added since, in the model and
    // in the grid.
    [Fact]
    public void UndoRemovesRulesAddedToAPreferenceWithoutRules()
    {
      var model = new AbbreviateAnnotationPreference(null) { Tags = new() };
      var vm = new AbbreviateAnnotationVM(model, null);
      vm.AbbreviationRules = new ObservableCollection<AbbreviateRulePair>();
      vm.AddNewRuleCommand.Execute(null);
      vm.AbbreviationRules[0].TargetAbbrevField = "ABBR";
      vm.AbbreviationRules[0].AnnoClassName = "Runway";
      Assert.Single(model.AbbreviationRules);

      vm.UndoChanges();

      Assert.Empty(model.AbbreviationRules);
      Assert.Empty(vm.AbbreviationRules);
    }
  }
}
