/*
 * Drives AnnoClassViewModel's apply path against a stub owner. The stub records only what
 * ModifyAnnotationClass receives, and its other members do nothing. One view model is initialized
 * from a label class, and a second one is initialized from that first view model. Applying the
 * second view model then hands both objects to the owner.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Mapping.Annotation;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class AnnoClassViewModelTests
  {
    private class Owner : IAnnotationApply
    {
      /// <summary>
      /// These fields are set only by ModifyAnnotationClass, so the assertions can check exactly
      /// which view models reached the owner.
      /// </summary>
      public AnnoClassViewModel Original, Modified;
      public Task ApplyAnnotationClass(AnnoClassViewModel vm) => Task.CompletedTask;
      public Task ModifyAnnotationClass(AnnoClassViewModel original, AnnoClassViewModel modified)
      {
        (Original, Modified) = (original, modified);
        return Task.CompletedTask;
      }
      public void CancelAnnotationClassEdit() { }
      /// <summary>
      /// This always accepts, so no name or ID is rejected by the owner.
      /// </summary>
      public bool IsValidAnnotationClass(string name, int annoClassID) => true;
      public DEFeatureClass FeatureClass => null;
      public bool IsModified { get; set; }
      public ICommand RemoveAnnotationClassCmd => null;
    }

    // Job: applying an annotation class page edited from an existing class: the picked text symbol goes into the
    // edited copy of the class (the original keeps its own) and the owner takes the copy in place of the original.
    [Fact]
    public async Task AppliedEditReplacesTheOriginalClassWithThePickedTextSymbol()
    {
      var owner = new Owner();
      var oldSymbol = new CIMSymbolReference { SymbolName = "old" };
      var newSymbol = new CIMSymbolReference { SymbolName = "new" };
      var original = new AnnoClassViewModel(owner);
      await original.InitializeAsync(new CIMLabelClass { Name = "Default", TextSymbol = oldSymbol }, null);
      var page = new AnnoClassViewModel(owner);
      // The page is initialized from the existing view model rather than from a label class, which
      // makes it an edit of that class.
      await page.InitalizeAsync(original, null);
      page.ModifiedTextSymbols = new List<CIMSymbolReference> { newSymbol };
      page.IsModified = true;

      await page.Apply();

      Assert.Same(original, owner.Original);
      Assert.Same(page, owner.Modified);
      Assert.Same(newSymbol, page.LabelClass.TextSymbol);
      Assert.Equal("Default", page.LabelClass.Name);
      // The original still holds its old symbol, so the page's LabelClass is a separate copy.
      Assert.Same(oldSymbol, original.LabelClass.TextSymbol);
      // Apply clears the modified flag that was set just before it.
      Assert.False(page.IsModified);
      Assert.False(page.IsFeatureLinked);
    }
  }
}
