/*
 * Uses a minimal tabbed network dataset page with two tabs whose overrides do nothing, so only the
 * base class bookkeeping is under test. One test covers modified tracking, which counts only once
 * IsInitialized is true and keeps each item type once. The other covers page validity, which the
 * page derives from each tab's MessageType. Tab exposes Report so a test can set that MessageType
 * from outside.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using Xunit;

namespace Tests.Catalog
{
  public class NetworkDatasetTabbedPageTests
  {
    // A tabbed network dataset page with the source settings' two first tabs and nothing to read or write.
    private sealed class TwoTabPage : NetworkDatasetTabbedProjectItemPropertyPageBase<SourceSettingsItemType>
    {
      /// <summary>
      /// Each tab is given this page as its owner, which is how a tab's message later shows in the
      /// page's IsValid.
      /// </summary>
      public TwoTabPage()
      {
        Sources = new Tab(SourceSettingsItemType.Source, this);
        VerticalConnectivity = new Tab(SourceSettingsItemType.VerticalConnectivity, this);
      }

      public Tab Sources { get; }
      public Tab VerticalConnectivity { get; }

      /// <summary>
      /// The sub pages the base class goes over, in the order Sources then VerticalConnectivity.
      /// </summary>
      protected override IEnumerable<GenericSubPageBase<SourceSettingsItemType>> GenericSubPages => new GenericSubPageBase<SourceSettingsItemType>[] { Sources, VerticalConnectivity };
      /// <summary>
      /// Any item type other than Source maps to the vertical connectivity tab.
      /// </summary>
      public override GenericSubPageBase<SourceSettingsItemType> GetGenericSubPage(SourceSettingsItemType itemType) => itemType == SourceSettingsItemType.Source ? Sources : VerticalConnectivity;
      protected override Task PreInitializeSubPagesAsync() => Task.CompletedTask;
      protected override void PostInitializeSubPages() { }
      /// <summary>
      /// Every item maps to Source; the tests here never look items up.
      /// </summary>
      public override SourceSettingsItemType FindItemType(ViewModelBase item) => SourceSettingsItemType.Source;
      internal override void HookEvents() { }
      internal override void UnhookEvents() { }
      /// <summary>
      /// Returns false because the page has nothing to write.
      /// </summary>
      internal override bool UpdateCommitDataPropSet(INativePropertySet commitDataPropSet) => false;
    }

    private sealed class Tab : GenericSubPageBase<SourceSettingsItemType>
    {
      /// <summary>
      /// The tab's name is the item type's enum name.
      /// </summary>
      public Tab(SourceSettingsItemType itemType, TwoTabPage page) : base(itemType, page, itemType.ToString()) { }

      /// <summary>
      /// Gives tests a way to set the tab's MessageType.
      /// </summary>
      public void Report(MessageType messageType) => MessageType = messageType;
      internal override void ResetSubPageSchemaEditStatus() { }
      internal override void InitializeSubPage() { }
      internal override void UninitializeSubPage() { }
    }

    [Fact]
    public void ChangesCountOnlyOnceThePageHasReadItsSchema()
    {
      var page = new TwoTabPage();

      // What the page sets while it loads is what it read, not an edit.
      page.SetModified(SourceSettingsItemType.Source);
      Assert.False(page.IsModified);
      Assert.Empty(page.ModifiedItemTypes);

      page.IsInitialized = true;
      // The same type is passed twice but is listed once, so ModifiedItemTypes keeps no
      // duplicates.
      page.SetModified(new[] { SourceSettingsItemType.VerticalConnectivity, SourceSettingsItemType.VerticalConnectivity });
      Assert.True(page.IsModified);
      Assert.Equal(new[] { SourceSettingsItemType.VerticalConnectivity }, page.ModifiedItemTypes);
    }

    [Fact]
    public void AnErrorOnOneTabMakesThePageInvalidUntilItIsCleared()
    {
      var page = new TwoTabPage();

      page.VerticalConnectivity.Report(MessageType.NotifyError);
      Assert.False(page.IsValid);

      // A warning on the other tab does not.
      page.VerticalConnectivity.Report(MessageType.Unknown);
      page.Sources.Report(MessageType.Warning);
      Assert.True(page.IsValid);
      Assert.True(page.IsUnsupported);
    }
  }
}
