using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// Base class for Property Pages that need to be aware of the schema that is selected on the General page
  /// </summary>
  internal abstract class SchemaAwareLasDatasetPropertyPage : LasDatasetItemPropertyPage
  {
    #region Fields
    private Item _projectItem;
    #endregion Fields

    #region Properties
    private GeneralViewModel generalViewModel;
    /// <summary>
    /// The General page. If null, the page orders has some other sequence. It might be late or not even appear.
    /// </summary>
    internal GeneralViewModel GeneralViewModel
    {
      get => generalViewModel;
      private set
      {
        SetProperty(ref generalViewModel, value);
      }
    }
    #endregion Properties

    #region Overrides
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // Assumes at least one project item; an empty list throws here before the null check below
      // runs.
      _projectItem = ProjectItemManager.ProjectItems[0];

      if (_projectItem == null)
      {
        Trace.WriteLine("--------> SchemaAwareLasDatasetPropertyPage : Initialize failed, selected item is null");
      }

      // Subscribe to the general page if it exists
      GeneralViewModel generalVM = PropertySheetData.PropertySheetPages.OfType<GeneralViewModel>().FirstOrDefault();
      if (generalVM != null)
      {
        AttachToGeneralViewModel(generalVM);
      }
    }
    protected override void Uninitialize()
    {
      // Unhooking the event keeps the General page from holding this page alive or calling it
      // after it is torn down.
      if (GeneralViewModel != null)
      {
        GeneralViewModel.SelectedSchemaChanged -= OnGeneralViewSelectedSchemaChanged;
        GeneralViewModel = null;
      }
      base.Uninitialize();
    }

    protected override void OnNeighboringPropertyPageAdded(LasDatasetItemPropertyPage lasDatasetPropertyPage)
    {
      if (lasDatasetPropertyPage is GeneralViewModel generalViewModel)
      {
        AttachToGeneralViewModel(generalViewModel);
      }
    }
    #endregion Overrides

    #region GeneralView Management
    private void AttachToGeneralViewModel(GeneralViewModel generalViewModel)
    {
      if (GeneralViewModel != null)
      {
        // Detaches from any earlier General page first, so attaching twice never leaves a double
        // subscription.
        GeneralViewModel.SelectedSchemaChanged -= OnGeneralViewSelectedSchemaChanged;
      }
      GeneralViewModel = generalViewModel;
      GeneralViewModel.SelectedSchemaChanged += OnGeneralViewSelectedSchemaChanged;
    }

    /// <summary>
    /// This is an async void event handler, so any exception must be caught here. Otherwise it
    /// would escape to the synchronization context rather than to the caller.
    /// </summary>
    private async void OnGeneralViewSelectedSchemaChanged(object sender, LasSchema newSchema)
    {
      try
      {
        await OnSelectedLasSchemaChanged(newSchema);
      }
      catch (Exception ex)
      {
        ExceptionLoggingUtility.LogExceptionToTrace(ex, nameof(SchemaAwareLasDatasetPropertyPage), nameof(OnGeneralViewSelectedSchemaChanged));
      }
    }
    #endregion GeneralView Management

    /// <summary>
    /// Update the page to the altered schema. Note that this may run when the page is not visible. Just always update the UI.
    /// </summary>
    protected virtual Task OnSelectedLasSchemaChanged(LasSchema updatedSchema)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Retrieve the effective schema currently associated with the LAS Dataset
    /// </summary>
    /// <returns>LasSchema that is currently selected. Or null if nothing is selected on the General page.</returns>
    public async Task<LasSchema> GetLasSchemaForDatasetPropertyPage()
    {
      // The General page's selection takes priority, and can be null if nothing is selected there.
      // Only when the General page is absent is the schema loaded from the item's path.
      if (GeneralViewModel is not null)
        return GeneralViewModel.SelectedSchema;
      if (_projectItem is null)
        return null;

      var schemaProvider = LasSchemaService.Manager.GetSchemaProvider(_projectItem.Path);
      return await schemaProvider.LoadSchemaAsync(false);
    }
  }
}
