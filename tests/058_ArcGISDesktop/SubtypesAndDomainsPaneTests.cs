using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SubtypesAndDomainsPaneTests
  {
    // Job: the subtypes view shows the table's subtypes, each with its fields' defaults, and selects the first
    // subtype when its list loads; the subtype field itself is not edited.
    [Fact]
    public void SubtypesViewSelectsFirstSubtypeAndKeepsSubtypeFieldReadOnly()
    {
      var mains = new SubtypeViewModel(1, "Mains");
      mains.Fields.Add(new SubtypeFieldInfoViewModel("KIND", esriFieldType.esriFieldTypeInteger, 1, null, true));
      mains.Fields.Add(new SubtypeFieldInfoViewModel("DIAMETER", esriFieldType.esriFieldTypeDouble, 8.0, null, false));
      var pane = new SubtypesPaneViewModel();
      pane.Load("KIND", new[] { mains, new SubtypeViewModel(2, "Laterals") });

      pane.OnPaneLoaded();

      Assert.Same(mains, pane.SelectedSubtype);
      Assert.Equal(8.0, mains.FindField("DIAMETER").DefaultValue.Value);
      Assert.True(mains.FindField("KIND").IsSubtypeField);
      Assert.False(mains.FindField("DIAMETER").DefaultValue.ShowCombo);
    }

    // Job: the Delete key in the domains view removes the selected domain, but not a read-only one.
    [Fact]
    public void DeleteRemovesSelectedDomainButNotReadOnlyOne()
    {
      var pane = new DomainsPaneViewModel();
      var kinds = new DomainViewModel("PipeKinds");
      var locked = new DomainViewModel("Owners") { ReadOnly = true };
      pane.Domains.Add(kinds);
      pane.Domains.Add(locked);

      pane.SelectedDomain = locked;
      Assert.False(pane.CanUserAddCodedValues);
      pane.Delete();
      Assert.Contains(locked, pane.Domains);

      pane.SelectedDomain = kinds;
      pane.Delete();
      Assert.DoesNotContain(kinds, pane.Domains);
    }

    [Fact]
    public void DomainWithRepeatedCodeHasError()
    {
      var domain = new DomainViewModel("PipeKinds");
      domain.CodedValues.Add(new CodedDomainValueViewModel(1, "Steel"));
      domain.CodedValues.Add(new CodedDomainValueViewModel(1, "Copper"));
      domain.ValidateDomain();
      Assert.True(domain.HasError);

      domain.CodedValues[1].Code = 2;
      domain.ValidateDomain();
      Assert.False(domain.HasError);
    }
  }
}
