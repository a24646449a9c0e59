/*
 * Marker placement view models wrap CIM placements. GenericProperty edits are written straight
 * into the CIM object, and IsEnabled reflects the placement's current fields and the layer's 3D
 * flag whenever it is read. Owner counts the update calls the symbol layer view model makes. The
 * second test checks how PlacementType copies shared values into a new placement type and prunes
 * primitive overrides.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MarkerPlacementEditingTests
  {
    /// <summary>
    /// Owner only counts calls; the final assertion needs both counts to be above zero.
    /// </summary>
    private class Owner : ISymbolUpdate
    {
      public int Delayed, Updated;
      public void DelayUpdateSymbols() => Delayed++;
      public void UpdateSymbols(List<CIMSymbolReference> symbols, ViewModelBase caller) => Updated++;
    }

    // Job: a marker placement's properties are read from the CIM placement and written back to it; keep upright
    // is offered only while markers are angled to the line and not in 3D; the layer hands the symbols on when edited.
    [Fact]
    public void PlacementPropertiesReadAndWriteTheCIMPlacement()
    {
      // Endings starts as Custom so that CustomEndingOffset begins enabled.
      var placement = new CIMMarkerPlacementAlongLineSameSize { AngleToLine = true, Offset = 2, Endings = PlacementEndings.Custom };
      var owner = new Owner();
      var layerVM = new SymbolLayerViewModel(owner, new List<CIMSymbolReference>(), new CIMVectorMarker { MarkerPlacement = placement }, false);
      var vm = new MarkerPlacementViewModel(placement, layerVM, null);

      // Looks up the property for the placement by its name.
      var offset = (GenericProperty<double>)GenericProperty<double>.GetProperty(vm.Properties, placement, "Offset");
      Assert.Equal(2, offset.Value);
      offset.Value = 5;
      Assert.Equal(5, placement.Offset);

      var keepUpright = (GenericProperty<bool>)GenericProperty<bool>.GetProperty(vm.Properties, placement, "KeepUpright");
      Assert.True(keepUpright.IsEnabled);
      // The flag is changed on the CIM object directly, and the next read of IsEnabled already
      // reflects it.
      placement.AngleToLine = false;
      Assert.False(keepUpright.IsEnabled);
      placement.AngleToLine = true;
      // AngleToLine is restored first, so only the 3D flag disables KeepUpright.
      layerVM.Is3DContext = true;
      Assert.False(keepUpright.IsEnabled);

      var customOffset = (GenericProperty<double>)GenericProperty<double>.GetProperty(vm.Properties, placement, "CustomEndingOffset");
      Assert.True(customOffset.IsEnabled);
      placement.Endings = PlacementEndings.WithFullGap;
      Assert.False(customOffset.IsEnabled);

      var inside = new CIMMarkerPlacementInsidePolygon { GridType = PlacementGridType.Fixed, Randomness = 0 };
      var insideVM = new MarkerPlacementInsidePolygonViewModel(inside, layerVM, null);
      // Index 1 selects Random, and randomness is raised from 0 to 1 along with it.
      insideVM.GridType = 1;
      Assert.Equal(PlacementGridType.Random, inside.GridType);
      Assert.Equal(1, inside.Randomness);
      Assert.True(owner.Delayed > 0 && owner.Updated > 0);
    }

    // Job: switching a placement to another type keeps the values they share and, of the field mappings, only
    // those of properties the new type has.
    [Fact]
    public void NewPlacementTypeKeepsSharedValuesAndMappings()
    {
      var old = new CIMMarkerPlacementAlongLineSameSize { PrimitiveName = "p1", Offset = 3, OffsetAlongLine = 4, AngleToLine = true };
      // OffsetAlongLine is carried into StartPointOffset; Offset and PrimitiveName are copied
      // unchanged.
      var onLine = (CIMMarkerPlacementOnLine)PlacementType.BuildNewPlacement(typeof(CIMMarkerPlacementOnLine), old);
      Assert.Equal(3, onLine.Offset);
      Assert.Equal(4, onLine.StartPointOffset);
      Assert.Equal("p1", onLine.PrimitiveName);

      var symbolRef = new CIMSymbolReference
      {
        Symbol = new CIMLineSymbol(),
        PrimitiveOverrides = new[]
        {
          new CIMPrimitiveOverride { PrimitiveName = "p1", PropertyName = "Offset", Expression = "$feature.A" },
          new CIMPrimitiveOverride { PrimitiveName = "p1", PropertyName = "OffsetAlongLine", Expression = "$feature.B" },
          new CIMPrimitiveOverride { PrimitiveName = "other", PropertyName = "Width", Expression = "$feature.C" }
        }
      };
      var helper = new SymbolOverrideHelper(symbolRef, null, default, null);
      // Only the overrides of the old placement's primitive p1 are collected, giving two; the
      // "other" one is left out.
      var overrides = PlacementType.CollectPlacementOverrides(old, helper);
      Assert.Equal(2, overrides.Count);
      // The new type has no OffsetAlongLine, so that mapping is removed, while Offset stays and
      // other primitives' overrides are left alone.
      PlacementType.KeepOnly(onLine, helper, symbolRef, overrides);
      Assert.NotNull(helper.FindPrimitiveOverride("p1", "Offset"));
      Assert.Null(helper.FindPrimitiveOverride("p1", "OffsetAlongLine"));
      Assert.NotNull(helper.FindPrimitiveOverride("other", "Width"));
    }
  }
}
