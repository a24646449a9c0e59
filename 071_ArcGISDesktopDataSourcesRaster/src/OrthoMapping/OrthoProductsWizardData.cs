/*
 * Holds what the products wizard's pages share for one session. The constructor fixes the
 * processing parameter set and the collection's context: mode, cell size and unit, and the reality
 * mapping and remote flags. IsObliqueCollection is the only value a page can change later. Each
 * product parameters property looks up its set by its own name through GetParameters.
 * GetParameters keeps the wrapper it makes in the base wizard data's value store, so every page
 * gets the same instance. NotifyPropertyChanged() lets a caller refresh all bindings at once.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>
  /// The products wizard's data: the session's product processing parameters, each product's set
  /// (stored under the key of its property's name) shown to the wizard's pages as an observable
  /// wrapper that writes its changes back into that set.
  /// </summary>
  internal class OrthoProductsWizardData : BasicWizardData, IOrthoProductsWizardData
  {
    /// <summary>
    /// A null processingParameters is accepted; every parameters property then returns null,
    /// because OrthoUtils.GetValue gives its default for a null set.
    /// </summary>
    public OrthoProductsWizardData(INativePropertySet processingParameters, esriOrthoProductsWizardMode wizardMode,
      double imageCollectionCellsize, string imageCollectionCellsizeUnit, bool isRealityMapping, bool isRemoteProcessingMode)
      : base("OrthoProductsWizardData", 1)
    {
      ProcessingParameters = processingParameters;
      WizardMode = wizardMode;
      ImageCollectionCellsize = imageCollectionCellsize;
      ImageCollectionCellsizeUnit = imageCollectionCellsizeUnit;
      IsRealityMapping = isRealityMapping;
      IsRemoteProcessingMode = isRemoteProcessingMode;
    }

    /// <summary>The whole product processing parameter set the session runs the products with.</summary>
    public INativePropertySet ProcessingParameters { get; }

    public esriOrthoProductsWizardMode WizardMode { get; }

    public double ImageCollectionCellsize { get; }

    public string ImageCollectionCellsizeUnit { get; }

    public bool IsObliqueCollection { get; set; }

    public bool IsRealityMapping { get; }

    public bool IsRemoteProcessingMode { get; }

    /// <summary>
    /// Each property's name is its key in ProcessingParameters, so renaming any of these properties
    /// changes which set it reads.
    /// </summary>
    public ObservableNativePSWrapper CustomizationParameters => GetParameters(nameof(CustomizationParameters));
    public ObservableNativePSWrapper PointCloudGenerationParameters => GetParameters(nameof(PointCloudGenerationParameters));
    public ObservableNativePSWrapper DEMGenerationParameters => GetParameters(nameof(DEMGenerationParameters));
    public ObservableNativePSWrapper DSMGenerationParameters => GetParameters(nameof(DSMGenerationParameters));
    public ObservableNativePSWrapper DTMGenerationParameters => GetParameters(nameof(DTMGenerationParameters));
    public ObservableNativePSWrapper MosaicCandidateSelectionParameters => GetParameters(nameof(MosaicCandidateSelectionParameters));
    public ObservableNativePSWrapper SeamlineGenerationParameters => GetParameters(nameof(SeamlineGenerationParameters));
    public ObservableNativePSWrapper ColorBalancingParameters => GetParameters(nameof(ColorBalancingParameters));
    public ObservableNativePSWrapper OrthomosaicGenerationParameters => GetParameters(nameof(OrthomosaicGenerationParameters));
    public ObservableNativePSWrapper DSMOrthomosaicGenerationParameters => GetParameters(nameof(DSMOrthomosaicGenerationParameters));
    public ObservableNativePSWrapper DSMMeshGenerationParameters => GetParameters(nameof(DSMMeshGenerationParameters));
    public ObservableNativePSWrapper ThreeDPointCloudGenerationParameters => GetParameters(nameof(ThreeDPointCloudGenerationParameters));
    public ObservableNativePSWrapper ThreeDMeshGenerationParameters => GetParameters(nameof(ThreeDMeshGenerationParameters));
    public ObservableNativePSWrapper GaussianSplatsGenerationParameters => GetParameters(nameof(GaussianSplatsGenerationParameters));
    public ObservableNativePSWrapper AdditionalDerivedProductsParameters => GetParameters(nameof(AdditionalDerivedProductsParameters));

    /// <summary>
    /// An empty property name, by the INotifyPropertyChanged convention, tells bindings that all
    /// properties changed.
    /// </summary>
    public void NotifyPropertyChanged() => NotifyPropertyChanged(string.Empty);

    // One wrapper a set, made the first time a page asks for it; null where the parameters hold no such set.
    private ObservableNativePSWrapper GetParameters(string key)
    {
      // A missing set is not cached, so a set added to ProcessingParameters later is found on the
      // next request.
      if (GetValue(key) is ObservableNativePSWrapper wrapper)
        return wrapper;
      // This is null both when the key is absent and when its value is not a property set.
      var propertySet = OrthoUtils.GetValue<INativePropertySet>(ProcessingParameters, key, null);
      if (propertySet == null)
        return null;
      wrapper = propertySet.MakeObservable();
      SetValue(key, wrapper);
      return wrapper;
    }
  }
}
