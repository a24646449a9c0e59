using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Labeling;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// An annotation class page: a label class of an annotation feature class, edited on a copy when it stands for an
  /// existing class (<see cref="OriginalVM"/>), applied through its owner (the feature class or the wizard page).
  /// </summary>
  internal class AnnoClassViewModel : LabelClassViewModelBase
  {
    private readonly IAnnotationApply _annotationApply;

    public AnnoClassViewModel(IAnnotationApply annotationApply)
    {
      _annotationApply = annotationApply;
    }

    /// <summary>The class this page edits a copy of; null for a new class.</summary>
    public AnnoClassViewModel OriginalVM { get; private set; }

    /// <summary>The data connection of the linked feature class; null when the annotation is not feature-linked.</summary>
    public CIMDataConnection DataConnection { get; private set; }

    public bool IsFeatureLinked => DataConnection != null;

    public Task InitializeAsync(CIMLabelClass labelClass, CIMDataConnection dataConnection)
    {
      LabelClass = labelClass;
      DataConnection = dataConnection;
      TextSymbols = labelClass?.TextSymbol != null ? new List<CIMSymbolReference> { labelClass.TextSymbol } : null;
      return Task.CompletedTask;
    }

    /// <summary>Starts the page on a copy of an existing class.</summary>
    public Task InitalizeAsync(AnnoClassViewModel original, CIMDataConnection dataConnection)
    {
      OriginalVM = original;
      return InitializeAsync(original.LabelClass?.Clone(), dataConnection);
    }

    /// <summary>Applies the page's edits: the picked text symbols go into the class, which its owner takes as new or in place of the original.</summary>
    public async Task Apply()
    {
      if (ModifiedTextSymbols != null)
        TextSymbols = ModifiedTextSymbols;

      if (OriginalVM != null)
        await _annotationApply.ModifyAnnotationClass(OriginalVM, this);
      else
        await _annotationApply.ApplyAnnotationClass(this);

      IsModified = false;
    }

    protected override void ShowPage(PropertyChangedBase page) => AnnotationFeatureClassDockPaneViewModel.GetInstance?.AddPage(page);
  }
}
