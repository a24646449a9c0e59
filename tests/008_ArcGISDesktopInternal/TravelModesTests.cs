using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using Xunit;

namespace Tests.Catalog
{
  // The travel modes tab's view models: what a travel mode uses, as the tab shows and edits it and as the
  // attributes' lists of the travel modes that use them read it.
  public class TravelModesTests
  {
    private static readonly NetworkAttribute[] Attributes =
    {
      new NetworkAttribute { Name = "Minutes", UsageType = esriNetworkAttributeUsageType.esriNAUTCost, Units = esriNetworkAttributeUnits2.esriNAUMinutes },
      new NetworkAttribute { Name = "Meters", UsageType = esriNetworkAttributeUsageType.esriNAUTCost, Units = esriNetworkAttributeUnits2.Meters },
      new NetworkAttribute { Name = "Oneway", UsageType = esriNetworkAttributeUsageType.esriNAUTRestriction },
      new NetworkAttribute { Name = "Walkable", UsageType = esriNetworkAttributeUsageType.esriNAUTRestriction },
      new NetworkAttribute { Name = "Road Class", UsageType = esriNetworkAttributeUsageType.esriNAUTDescriptor },
    };

    private static TravelModeViewModel Driving() => new TravelModeViewModel(
      new NetworkTravelMode { Name = "Driving", ImpedanceAttributeName = "Minutes", TimeAttributeName = "Minutes", DistanceAttributeName = "Meters", RestrictionAttributeNames = new[] { "ONEWAY" } },
      Attributes, "Driving");

    // Job: a restriction that the tab turns on for a travel mode reaches its model and the attributes' list of
    // the travel modes that use them (each cost once, under its first role).
    [Fact]
    public void ARestrictionTurnedOnReachesTheModelAndTheAttributeAssignments()
    {
      var driving = Driving();
      Assert.True(driving.IsDefault);
      Assert.Equal(new[] { "Minutes", "Meters", "Oneway", "Walkable" }, driving.TravelModeAttributes.Select(a => a.Name));
      Assert.True(driving.TravelModeAttributes.Single(a => a.Name == "Oneway").IsActive);

      NestedPropertyChangedEventArgs nested = null;
      driving.PropertyChanged += (s, e) => nested = e as NestedPropertyChangedEventArgs;
      var walkable = driving.TravelModeAttributes.Single(a => a.Name == "Walkable");
      walkable.IsActive = true;

      Assert.Equal("TravelModeAttributes", nested.PropertyName);
      Assert.Same(walkable, nested.InnerSource);
      Assert.Equal("IsActive", nested.InnerPropertyName);
      Assert.Equal(new[] { "Oneway", "Walkable" }, driving.ModelTravelMode.RestrictionAttributeNames);

      var assignments = TravelModeAttributeAssignment.QueryAttributeAssignmentsOfTravelModes(new[] { driving });
      Assert.Equal(new[] { "Minutes", "Meters", "Oneway", "Walkable" }, assignments.Keys);
      Assert.Equal(TravelModeAttributeAssignmentType.Impedance, assignments["Minutes"].Single().AttributeAssignmentType);
      Assert.Equal("Driving", assignments["Walkable"].Single().TravelModeName);
    }

    // A duplicate is a travel mode of its own: its model is a copy, and it is not the default.
    [Fact]
    public void ADuplicateHasItsOwnModel()
    {
      var driving = Driving();
      driving.Impedance = driving.TravelModeAttributes.Single(a => a.Name == "Meters");

      var copy = new TravelModeViewModel(driving);
      copy.UseHierarchy = true;

      Assert.NotSame(driving.ModelTravelMode, copy.ModelTravelMode);
      Assert.False(copy.IsDefault);
      Assert.Equal("Meters", copy.Impedance.Name);
      Assert.True(copy.ModelTravelMode.UseHierarchy);
      Assert.False(driving.ModelTravelMode.UseHierarchy);
    }

    // The template travel mode (the one named Custom, in any case) is left out of the attributes' lists.
    [Fact]
    public void TheTemplateTravelModeAssignsNothing()
    {
      var template = new TravelModeViewModel(new NetworkTravelMode { Name = " custom ", ImpedanceAttributeName = "Minutes" }, Attributes, null);

      Assert.True(TravelModeViewModel.IsCustomName(template.Name));
      Assert.Empty(TravelModeAttributeAssignment.QueryAttributeAssignmentsOfTravelModes(new[] { template }));
    }
  }
}
