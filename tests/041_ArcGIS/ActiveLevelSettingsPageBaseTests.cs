/*
 * Checks that a settings page follows the errors of the items in a collection it registered, so
 * that removing an item with errors makes the page valid again.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels;
using Xunit;

namespace Tests.TerritoryDesign
{
    public class ActiveLevelSettingsPageBaseTests
    {
        /// <summary>
        /// This is a minimal concrete page with no work in its initializer or ApplyChanges, so only
        /// the base class's validity tracking is exercised.
        /// </summary>
        private class Page : ActiveLevelSettingsPageBase
        {
            /// <summary>
            /// Null is passed to the base constructor; nothing in this test needs what it would
            /// hold.
            /// </summary>
            public Page() : base(null) { }
            public override string Title => "Page";
            protected override Task InitializeImplAsync() => Task.CompletedTask;
            internal override void ApplyChanges() { }
        }

        [Fact]
        public void PageIsValidAgainOnceTheItemWithErrorsIsRemoved()
        {
            var page = new Page();
            var items = new ObservableCollection<DistancePropertyDoubleViewModel>();
            // The collection is registered while empty, so the item added afterwards must still be
            // tracked.
            page.RegisterCollection(items);
            var bad = new DistancePropertyDoubleViewModel("Buffer");
            items.Add(bad);
            // The value is set after the item is in the collection, so the page has to see an
            // error that appears later.
            bad.Value = "-2";
            Assert.False(page.IsValid);
            items.Remove(bad);
            Assert.True(page.IsValid);
        }
    }
}
