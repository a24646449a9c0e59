namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  public partial class TOCMapMemberViewModel
  {
    /// <summary>The visibility that the item of the member's map gives it through its override provider; null when none does.</summary>
    private bool? GetOverrideVisibility()
    {
      var item = Parent;
      while (item != null && item is not TOCMapViewModel)
        item = item.Parent;
      return (item as TOCMapViewModel)?.VisibilityOverrideProvider?.GetIsVisible(_mapMember);
    }
  }
}
