using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Internal.Mapping.Voxel;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class IsosurfaceTests
  {
    private static IsosurfaceGroup MakeGroup(VoxelLayer layer, string variable, params string[] names)
    {
      var isosurfaces = new CIMIsosurface[names.Length];
      for (int i = 0; i < names.Length; ++i)
        isosurfaces[i] = new CIMIsosurface { Name = names[i], Value = i };
      return new IsosurfaceGroup(new CIMIsosurfaceGroup { Name = variable, Visible = true, Isosurfaces = isosurfaces }, layer);
    }

    // Runs the operation's steps as the operation manager does (the manager itself needs WPF).
    private sealed class GroupUpdate : UpdateIsosurfaceGroupOperation
    {
      public GroupUpdate(IsosurfaceGroup group, VoxelIsosurfaceGroupProperty property, object value)
        : base(null, null, new[] { group }, property, new[] { value }) { }

      public Task Run() => DoAsync();

      public Task Revert() => UndoAsync();
    }

    // Job: an isosurface group hidden and renamed through its operations (the engine keeps no group
    // state); undoing them, last first, puts back what the group had.
    [Fact]
    public async Task GroupUpdateIsUndone()
    {
      var group = MakeGroup(null, "temperature", "warm");
      var hide = new GroupUpdate(group, VoxelIsosurfaceGroupProperty.Visibility, false);
      await hide.Run();
      var rename = new GroupUpdate(group, VoxelIsosurfaceGroupProperty.Name, "heat");
      await rename.Run();
      Assert.False(group.IsVisible);
      Assert.Equal("heat", group.Name);

      await rename.Revert();
      await hide.Revert();
      Assert.True(group.IsVisible);
      Assert.Equal("temperature", group.Name);
    }

    // Job: the ribbon's isosurface selection sorted by voxel layer (one update a layer); an
    // isosurface's index in its group is the engine's address of it.
    [Fact]
    public void SelectionIsSortedByLayer()
    {
      var first = new VoxelLayer();
      var second = new VoxelLayer();
      var a = MakeGroup(first, "salinity", "low", "high");
      var b = MakeGroup(second, "salinity", "mid");

      var byLayer = VoxelLayerUtilities.GetSelectedIsosurfacesByLayer(new[] { a.Isosurfaces[1], b.Isosurfaces[0], a.Isosurfaces[0] });

      Assert.Equal(2, byLayer.Count);
      Assert.Equal(new[] { a.Isosurfaces[1], a.Isosurfaces[0] }, byLayer[first]);
      Assert.Equal("salinity", a.Isosurfaces[1].Variable);
      Assert.Equal(1, a.Isosurfaces[1].ItemIndex);
    }
  }
}
