using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Annotation.Wizards;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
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
    private bool _isEditing;
    private LabelFeatureType _featureType;

    public AnnoClassViewModel(IAnnotationApply annotationApply)
    {
      _annotationApply = annotationApply;
    }

    /// <summary>The class this page edits a copy of; null for a new class.</summary>
    public AnnoClassViewModel OriginalVM { get; private set; }

    /// <summary>The data connection of the linked feature class; null when the annotation is not feature-linked.</summary>
    public CIMDataConnection DataConnection { get; private set; }

    public bool IsFeatureLinked => DataConnection != null;

    /// <summary>The class's name (the label class's).</summary>
    public string Name
    {
      get => LabelClass?.Name;
      set
      {
        if (LabelClass != null)
          LabelClass.Name = value;
        NotifyPropertyChanged(() => Name);
      }
    }

    /// <summary>The class's ID (the label class's).</summary>
    public int ID
    {
      get => LabelClass?.ID ?? 0;
      set
      {
        if (LabelClass != null)
          LabelClass.ID = value;
        NotifyPropertyChanged(() => ID);
      }
    }

    /// <summary>Whether the class's name is being edited in the list of classes.</summary>
    public bool IsEditing
    {
      get => _isEditing;
      set => SetProperty(ref _isEditing, value, () => IsEditing);
    }

    /// <summary>The kind of features the class labels.</summary>
    public LabelFeatureType FeatureType
    {
      get => _featureType;
      set => SetProperty(ref _featureType, value, () => FeatureType);
    }

    /// <summary>The class's label expression on the linked feature class (null when not feature-linked).</summary>
    public TextExpressionViewModel ExpressionVM { get; private set; }

    /// <summary>The class's SQL query on the linked feature class (null when not feature-linked).</summary>
    public QueryBuilderExpression QueryBuilderExpression { get; private set; }

    public async Task InitializeAsync(CIMLabelClass labelClass, CIMDataConnection dataConnection)
    {
      LabelClass = labelClass;
      DataConnection = dataConnection;
      TextSymbols = labelClass?.TextSymbol != null ? new List<CIMSymbolReference> { labelClass.TextSymbol } : null;
      if (dataConnection == null || labelClass == null)
        return;

      ExpressionVM = new TextExpressionViewModel(dataConnection, labelClass.Expression) { LabelExpressionEngine = labelClass.ExpressionEngine };
      QueryBuilderExpression = new QueryBuilderExpression();
      await QueryBuilderExpression.InitializeAsync(new object[] { dataConnection }, labelClass.WhereClause);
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

    protected override void ShowPage(PropertyChangedBase page)
    {
      if (_annotationApply is AnnotationClassesViewModel wizardPage)
        wizardPage.AnnoPageViewModel.AddPage(page);
      else
        AnnotationFeatureClassDockPaneViewModel.GetInstance?.AddPage(page);
    }
  }
}
