/*
 * A view model that lets a property page edit a turn category penalty evaluator and keeps its
 * bindable values in step with the evaluator model. Each editable setter writes the new value
 * straight into the model and marks the page modified, while ApplyModelProperties runs the other
 * way and reloads every value, and the turn category items, from the model. The items live in one
 * observable collection guarded by a lock that WPF binding shares. They are rebuilt from the
 * model's XML nodes and split into two validated arrays: one for datasets with road classification
 * and one for datasets without it. PostDialogEdit writes edited items back to XML nodes, and the
 * commands reset the model to the default JSON configuration, load one from a file, or save the
 * current values to a file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  public sealed class TurnCategoryPenaltyEvaluatorViewModel : EvaluatorViewModelBase
  {
    #region Member vars

    // Instance related

    private double _defaultSeconds;

    /// <summary>
    /// View-side azimuth bounds. The minimum maps to the model's MaxStraightTurnDeflectionAngle as
    /// is, while the maximum is stored in the model only through ComplementAzimuth.
    /// </summary>
    private int _minAzimuthValue = AzimuthRangeConfiguration.DefaultMinAzimuth;
    private int _maxAzimuthValue = AzimuthRangeConfiguration.DefaultMaxAzimuth;

    // Road Class and Subset related

    private bool _supportsRoadClassification;

    /// <summary>
    /// Mirrors the model's UseCustomRoadCategoryRanges, but ApplyModelProperties forces it to false
    /// whenever road classification is not supported.
    /// </summary>
    private bool _useCustomRoadClassRanges;

    private int _customPrimaryRoadClassMaxValue = RoadClassificationConfiguration.DefaultCustomPrimaryRoadsMaxValue;
    private int _customSecondaryRoadClassMaxValue = RoadClassificationConfiguration.DefaultCustomSecondaryRoadsMaxValue;

    // Turn Category Items

    private readonly object _turnCategoryItemsLock = new object();
    /// <summary>
    /// Created in the constructor and read or replaced only under _turnCategoryItemsLock, the same
    /// lock handed to WPF for collection synchronization.
    /// </summary>
    private ObservableCollection<TurnCategoryItemViewModel> _turnCategoryItems;

    /// <summary>
    /// Both arrays are filled by UpdateTurnCategoryCollections from the same input. This one keeps
    /// every valid, non-overlapping item, and TurnCategoriesBasic keeps the valid items limited to
    /// the Any, None and Local road classes.
    /// </summary>
    private TurnCategoryItemViewModel[] _turnCategoriesByRoadClass;
    private TurnCategoryItemViewModel[] _turnCategoriesBasic;

    // Commands

    private readonly RelayCommand _helpCmd;
    private readonly RelayCommand _resetToDefaultCmd;
    private readonly RelayCommand _loadFromFileCmd;
    private readonly RelayCommand _saveToFileCmd;

    #endregion

    #region Constructor

    /// <summary>
    /// Returns at once when the base model is not a TurnCategoryPenaltyEvaluator, which leaves the
    /// collection, the commands and IsInitialized unset.
    /// </summary>
    internal TurnCategoryPenaltyEvaluatorViewModel(TurnCategoryPenaltyEvaluator evaluatorModel, EvaluatorAssignmentViewModel parent)
      : base(evaluatorModel, parent, false, null)
    {
      if (TurnCategoryPenaltyEvaluatorModel == null)
      {
        return;
      }

      _turnCategoryItems = new ObservableCollection<TurnCategoryItemViewModel>();
      // Lets WPF bindings reach the collection from other threads by taking the same lock object
      // that the property and the update methods use.
      BindingOperations.EnableCollectionSynchronization(_turnCategoryItems, _turnCategoryItemsLock);

      // Subscribed before ApplyModelProperties fills the collection, so items added there reach
      // the handler that hooks their PropertyChanged.
      TurnCategoryItems.CollectionChanged += TurnCategoryItems_CollectionChanged;

      // Commands.
      _helpCmd = new RelayCommand(() => NetworkDatasetPropertySheetHelpTopicsManager.ShowContextualHelp(this.GetType(), false));
      _resetToDefaultCmd = new RelayCommand(ResetToDefault);
      _loadFromFileCmd = new RelayCommand(LoadFromFile);
      _saveToFileCmd = new RelayCommand(SaveToFile);

      // EvaluatorViewModelBase virtuals.
      HasEvaluatorDialog = true;

      // Loads every value from the model while IsInitialized is still false, then IsInitialized is
      // raised last.
      ApplyModelProperties();

      IsInitialized = true;
    }

    ~TurnCategoryPenaltyEvaluatorViewModel()
    {
      TurnCategoryItems.CollectionChanged -= TurnCategoryItems_CollectionChanged;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Null when the base model has another type, and in that case the constructor and
    /// ApplyModelProperties return early.
    /// </summary>
    private TurnCategoryPenaltyEvaluator TurnCategoryPenaltyEvaluatorModel => base.Model as TurnCategoryPenaltyEvaluator;

    public override string LocalizedTypeName => TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_TypeName;

    internal override bool DelayPropagateDialogEdits => true;

    public double DefaultSeconds
    {
      get => _defaultSeconds;
      set
      {
        // The model is updated and the page marked modified only when SetProperty returns true.
        // The other editable setters below follow the same pattern.
        if (SetProperty(ref _defaultSeconds, value, nameof(DefaultSeconds)))
        {
          TurnCategoryPenaltyEvaluatorModel.DefaultSeconds = value;
          SetModified();
        }
      }
    }

    public int MinAzimuthValue
    {
      get => _minAzimuthValue;
      set
      {
        if (SetProperty(ref _minAzimuthValue, value, nameof(MinAzimuthValue)))
        {
          TurnCategoryPenaltyEvaluatorModel.MaxStraightTurnDeflectionAngle = value;
          SetModified();
        }
      }
    }

    public int MaxAzimuthValue
    {
      get => _maxAzimuthValue;
      set
      {
        if (SetProperty(ref _maxAzimuthValue, value, nameof(MaxAzimuthValue)))
        {
          // ApplyModelProperties also passes the model value through ComplementAzimuth, so the
          // model keeps the reverse-turn angle while this property keeps the complemented form.
          TurnCategoryPenaltyEvaluatorModel.MaxReverseTurnDeflectionAngle = AzimuthRangeConfiguration.ComplementAzimuth(value);
          SetModified();
        }
      }
    }

    public bool SupportsRoadClassification
    {
      get => _supportsRoadClassification;
      // Not stored in the model. PrepareDialogData and ApplyModelProperties both set it, but
      // PrepareDialogData also requires at least two hierarchy max values.
      set => SetProperty(ref _supportsRoadClassification, value, nameof(SupportsRoadClassification));
    }

    public bool UseCustomRoadClassRanges
    {
      get => _useCustomRoadClassRanges;
      set
      {
        if (SetProperty(ref _useCustomRoadClassRanges, value, nameof(UseCustomRoadClassRanges)))
        {
          TurnCategoryPenaltyEvaluatorModel.UseCustomRoadCategoryRanges = value;
          SetModified();
        }
      }
    }

    public int MinHierarchyMaxValue => AuxiliaryNetworkAttributesSchemaProps.MinHierarchyMaxValue;

    /// <summary>
    /// Plain auto-property with no change notification. PrepareDialogData fills it from the first
    /// hierarchy max value or from the default.
    /// </summary>
    public int PrimaryRoadClassMaxValue { get; set; }

    public int CustomPrimaryRoadClassMaxValue
    {
      get => _customPrimaryRoadClassMaxValue;
      set
      {
        if (SetProperty(ref _customPrimaryRoadClassMaxValue, value, nameof(CustomPrimaryRoadClassMaxValue)))
        {
          TurnCategoryPenaltyEvaluatorModel.CustomPrimaryRoadCategoryMaxValue = value;
          SetModified();
        }
      }
    }

    /// <summary>
    /// Filled by PrepareDialogData from the second hierarchy max value, or from the default when
    /// road classification is unsupported.
    /// </summary>
    public int SecondaryRoadClassMaxValue { get; set; }

    public int CustomSecondaryRoadClassMaxValue
    {
      get => _customSecondaryRoadClassMaxValue;
      set
      {
        if (SetProperty(ref _customSecondaryRoadClassMaxValue, value, nameof(CustomSecondaryRoadClassMaxValue)))
        {
          TurnCategoryPenaltyEvaluatorModel.CustomSecondaryRoadCategoryMaxValue = value;
          SetModified();
        }
      }
    }

    public ObservableCollection<TurnCategoryItemViewModel> TurnCategoryItems
    {
      get
      {
        lock (_turnCategoryItemsLock)
        {
          return _turnCategoryItems;
        }
      }
      // SetModified runs on every assignment, even when SetProperty finds the same reference.
      set
      {
        lock (_turnCategoryItemsLock)
        {
          SetProperty(ref _turnCategoryItems, value, nameof(TurnCategoryItems));
          SetModified();
        }
      }
    }

    public TurnCategoryItemViewModel[] TurnCategoriesByRoadClass
    {
      get => _turnCategoriesByRoadClass;
      set => SetProperty(ref _turnCategoriesByRoadClass, value, nameof(TurnCategoriesByRoadClass));
    }

    public TurnCategoryItemViewModel[] TurnCategoriesBasic
    {
      get => _turnCategoriesBasic;
      set => SetProperty(ref _turnCategoriesBasic, value, nameof(TurnCategoriesBasic));
    }

    /// <summary>
    /// Hooks items arriving in NewItems and unhooks those in OldItems. A Reset event carries
    /// neither list, so UpdateTurnCategoryCollections unhooks old items by hand. Any exception,
    /// such as an item of another type failing the cast, is logged rather than thrown.
    /// </summary>
    private void TurnCategoryItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs eargs)
    {
      try
      {
        if (eargs.NewItems != null)
        {
          foreach (TurnCategoryItemViewModel tciVM in eargs.NewItems)
          {
            tciVM.PropertyChanged += TurnCategoryItem_PropertyChanged;
          }
        }

        if (eargs.OldItems != null)
        {
          foreach (TurnCategoryItemViewModel tciVM in eargs.OldItems)
          {
            tciVM.PropertyChanged -= TurnCategoryItem_PropertyChanged;
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionLogger.Log(ex);
      }
    }

    private void TurnCategoryItem_PropertyChanged(object sender, PropertyChangedEventArgs eargs)
    {
      // Notify collection change, since many need to respond.
      SetModified();
      // The collection reference does not change here, so this notification is what makes bindings
      // on the whole collection re-evaluate after one item is edited.
      NotifyPropertyChanged(nameof(TurnCategoryItems));
    }

    #endregion

    #region Commands

    public ICommand HelpCmd => _helpCmd;

    public ICommand ResetToDefaultCmd => _resetToDefaultCmd;

    public ICommand LoadFromFileCmd => _loadFromFileCmd;

    public ICommand SaveToFileCmd => _saveToFileCmd;

    #endregion Commands

    #region Command Handlers

    /// <summary>
    /// Exits when the parent has no attribute sub-model, because its DataType is needed to apply a
    /// configuration. The parsed default JSON replaces the model's configuration, and
    /// ApplyModelProperties then reloads every view value and item from the model.
    /// </summary>
    internal void ResetToDefault()
    {
      if (Parent.AttributeSubModel is not { } turnCategoryPenaltyEvaluatorModel)
      {
        return;
      }

      string defaultJSON = TurnCategoryPenaltyEvaluatorConfiguration.DefaultJSON();
      var config = TurnCategoryPenaltyEvaluatorConfiguration.FromJSON(defaultJSON);

      esriNetworkAttributeDataType dataType = turnCategoryPenaltyEvaluatorModel.DataType;
      TurnCategoryPenaltyEvaluatorModel.SetConfiguration(dataType, config);

      ApplyModelProperties();
    }

    internal void LoadFromFile()
    {
      if (Parent.AttributeSubModel is not { } turnCategoryPenaltyEvaluatorModel)
      {
        return;
      }

      var fileDialog = new OpenFileDialog()
      {
        Title = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_BrowsePath_Title_Load,
        InitialDirectory = InitialBrowseConfigurationFolderPath(),
        FileName = string.Empty,
        DefaultExt = ".json",
        Filter = BrowseConfigurationFilter(),
        Multiselect = false,
        CheckFileExists = true,
        CheckPathExists = true,
        AddExtension = true,
        ValidateNames = true
      };

      var fileDialogResult = DialogManager.ShowFileDialog(fileDialog, Application.Current.MainWindow);

      string filePath = fileDialog.FileName;
      // A cancelled dialog either returns false or leaves FileName at the blank value set above,
      // and either way the method exits.
      if (fileDialogResult == false || string.IsNullOrWhiteSpace(filePath))
      {
        return;
      }

      // The chosen path goes through ToJSON, and the result goes through FromJSON. Then, as in
      // ResetToDefault, the configuration is set with the attribute's data type and the view is
      // reloaded from the model.
      var config = TurnCategoryPenaltyEvaluatorConfiguration.FromJSON(TurnCategoryPenaltyEvaluatorConfiguration.ToJSON(filePath));

      esriNetworkAttributeDataType dataType = turnCategoryPenaltyEvaluatorModel.DataType;
      TurnCategoryPenaltyEvaluatorModel.SetConfiguration(dataType, config);

      ApplyModelProperties();
    }

    internal void SaveToFile()
    {
      var fileDialog = new SaveFileDialog()
      {
        Title = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_BrowsePath_Title_Save,
        InitialDirectory = InitialBrowseConfigurationFolderPath(),
        FileName = string.Empty,
        DefaultExt = ".json",
        Filter = BrowseConfigurationFilter(),
        OverwritePrompt = true,
        CheckFileExists = false,
        CheckPathExists = true,
        AddExtension = true,
        ValidateNames = true
      };

      var fileDialogResult = DialogManager.ShowFileDialog(fileDialog, Application.Current.MainWindow);

      string filePath = fileDialog.FileName;
      if (fileDialogResult == false || string.IsNullOrWhiteSpace(filePath))
      {
        return;
      }

      // Checked after the dialog closes, so choosing the default data file shows an error and
      // writes nothing.
      bool isFilePathDefaultConfigDataFile =
        TurnCategoryPenaltyEvaluatorConfiguration.IsDefaultConfigurationDataFilePath(filePath);

      if (isFilePathDefaultConfigDataFile)
      {
        // Cannot allow overwriting the delivered default configuration data file.
        DialogManager.ShowMessageBox(
          TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_BrowsePath_CannotOverwriteDefaultDataFilePath,
          fileDialog.Title,
          MessageBoxButton.OK,
          MessageBoxImage.Error);

        return;
      }

      // The saved configuration is built from the current view properties, not read back from the
      // model.
      RoadClassificationConfiguration roadClassificationConfiguration =
        new RoadClassificationConfiguration(
          UseCustomRoadClassRanges,
          CustomPrimaryRoadClassMaxValue,
          CustomSecondaryRoadClassMaxValue);

      AzimuthRangeConfiguration azimuthRangeConfiguration = new AzimuthRangeConfiguration(
        MinAzimuthValue, MaxAzimuthValue);

      // The drive side is not edited on this page. It is always taken from the default
      // configuration, and the same flag is passed to each item's CreateRelativeTurnCategory so
      // that the items and the rule agree.
      var remainingConfig = TurnCategoryPenaltyEvaluatorConfiguration.FromJSON(TurnCategoryPenaltyEvaluatorConfiguration.DefaultJSON());
      bool isDriveSideOfRoadOnRight = remainingConfig.IsDriveSideOfRoadOnRight;
      DriveSideOfRoadRule driveSideOfRoadRule =
        isDriveSideOfRoadOnRight ? DriveSideOfRoadRule.Right : DriveSideOfRoadRule.Left;
      // Uses the full item collection, not the validated TurnCategoriesByRoadClass or
      // TurnCategoriesBasic subsets.
      RelativeTurnCategory[] turnCategories = TurnCategoryItems
        .Select(tci => tci.CreateRelativeTurnCategory(isDriveSideOfRoadOnRight))
        .ToArray();

      TurnCategoryPenaltyEvaluatorConfiguration config = new(
        azimuthRangeConfiguration,
        roadClassificationConfiguration,
        DefaultSeconds,
        driveSideOfRoadRule,
        turnCategories);
      string jsonConfig = TurnCategoryPenaltyEvaluatorConfiguration.ToJSON(config);
      // Write failures are not thrown. They show the exception message in an error box titled like
      // the save dialog.
      try
      {
        System.IO.File.WriteAllText(filePath, jsonConfig);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(
          ex.Message,
          fileDialog.Title,
          MessageBoxButton.OK,
          MessageBoxImage.Error);
      }
    }

    #endregion Command Handlers

    #region EvaluatorViewModelBase Overrides

    /// <summary>
    /// Works out road classification support from the dataset schema before the dialog opens. The
    /// base preparation runs first, and nothing more happens when the evaluator has no dialog.
    /// </summary>
    internal override void PrepareDialogData()
    {
      base.PrepareDialogData();

      // Leave because no dialog.
      if (!HasEvaluatorDialog)
      {
        return;
      }

      var networkDatasetSchemaProps = Parent.Attribute.NetworkDatasetSchemaProps;
      var auxiliaryUsageTypesFlag = networkDatasetSchemaProps?.AuxiliaryUsageTypesFlag ?? AuxiliaryUsageTypesFlag.None;
      bool hasHierarchyAuxiliaryUsageType = auxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Hierarchy);

      // Missing schema props give an empty array, which turns road classification support off.
      var hierarchyMaxValues = networkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps?.HierarchyMaxValues ?? new int[0];

      // Both a Hierarchy usage flag and at least two max values are needed, because indexes 0 and
      // 1 are read below. For example, values {3, 7} with the flag give primary 3 and secondary 7,
      // while {3} alone falls back to both defaults.
      SupportsRoadClassification = hierarchyMaxValues.Length >= 2
        && hasHierarchyAuxiliaryUsageType;

      PrimaryRoadClassMaxValue = SupportsRoadClassification ?
        hierarchyMaxValues[0] :
        RoadClassificationConfiguration.DefaultCustomPrimaryRoadsMaxValue;

      SecondaryRoadClassMaxValue = SupportsRoadClassification ?
        hierarchyMaxValues[1] :
        RoadClassificationConfiguration.DefaultCustomSecondaryRoadsMaxValue;
    }

    /// <summary>
    /// Edited items are written back into the model's XML nodes only when the dialog reports
    /// changes, and always before the base post-edit step runs.
    /// </summary>
    internal override bool PostDialogEdit()
    {
      if (DialogModified)
      {
        RefreshTurnCategoryXmlNodesFromItems();
      }

      return base.PostDialogEdit();
    }

    /// <summary>
    /// Builds a one-line header and a multi-line description from whichever validated subset
    /// matches road classification support. So the count shown leaves out items the validation
    /// dropped.
    /// </summary>
    public override void UpdateDisplayValue()
    {
      TurnCategoryItemViewModel[] turnCategoryItemViewModelsToUse = null;

      if (SupportsRoadClassification)
      {
        turnCategoryItemViewModelsToUse = TurnCategoriesByRoadClass.ToArray();
      }
      else
      {
        turnCategoryItemViewModelsToUse = TurnCategoriesBasic.ToArray();
      }

      string nounAndValue =
        StringUtility.AdornBidirectionalPunctuation(
          string.Format(
            TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_ValueHeader_DefaultSecondsAndCategoryItemCountFormat2Arg,
            DefaultSeconds,
            turnCategoryItemViewModelsToUse.Length));

      DisplayValue = nounAndValue;

      string details = string.Empty;
      // Details are built only when the chosen subset has items; otherwise the description is just
      // the header.
      if (turnCategoryItemViewModelsToUse.Any())
      {
        var sb = new System.Text.StringBuilder();

        const string indentFormat = "  {0}";

        string commonLocalizedDefaultSeconds = string.Format(TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_Seconds_DescriptionFormat1Arg, DefaultSeconds);

        // Fixed heading order. Every turn type gets a heading, even one with no items.
        TurnType[] turnTypes =
        {
          TurnType.Right,
          TurnType.Left,
          TurnType.StraightAhead,
          TurnType.Reverse
        };
        // Groups items by turn type so that each heading lists only its own items.
        var turnTypeLookup = turnCategoryItemViewModelsToUse.ToLookup(c => c.TurnType, c => c);
        foreach (TurnType turnType in turnTypes)
        {
          string localizedTurnTypeName = TurnTypeEnumValueToLocalizedNameConverter.QueryTurnTypeDescription(turnType);

          sb.AppendLine($"{localizedTurnTypeName}:");

          if (turnTypeLookup.Contains(turnType))
          {
            // Within one turn type, items are listed by From, then To, then Across road class, in
            // RoadClass enum order.
            var orderedItems = turnTypeLookup[turnType]
              .OrderBy(c => c.FromRoadClass)
              .ThenBy(c => c.ToRoadClass)
              .ThenBy(c => c.AcrossRoadClass);

            foreach (var item in orderedItems)
            {
              string localizedFrom = RoadClassEnumValueToLocalizedNameConverter.QueryRoadClassDescription(item.FromRoadClass);
              string localizedTo = RoadClassEnumValueToLocalizedNameConverter.QueryRoadClassDescription(item.ToRoadClass);

              string strA = string.Format(TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClass_General_FromAndToDescriptionFormat2Arg,
                localizedFrom, localizedTo);

              string strB = string.Empty;
              // Across None gets its own fixed text, Across Any adds nothing, and any other class
              // is named through the across format.
              if (item.AcrossRoadClass == RoadClass.None)
              {
                strB = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClass_None_AcrossDescription;
              }
              else if (item.AcrossRoadClass != RoadClass.Any)
              {
                string localizedAcross = RoadClassEnumValueToLocalizedNameConverter.QueryRoadClassDescription(item.AcrossRoadClass);
                strB = string.Format(TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_RoadClass_AcrossDescriptionFormat1Arg,
                  localizedAcross);
              }

              string strC = string.Empty;
              // Joins the From/To text with the across text only when the across text is not
              // blank, so Any leaves no trailing space.
              if (string.IsNullOrWhiteSpace(strB))
              {
                strC = strA;
              }
              else
              {
                strC = strA + AppConstants.SPACE_CHARACTER + strB;
              }

              // Each line reads as the item's delay seconds, then the road class text, indented
              // two spaces by indentFormat.
              string strD = string.Format(TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_Seconds_DescriptionFormat1Arg, item.DelaySeconds);
              string localizedCategoryDescription = strD + AppConstants.SPACE_CHARACTER + strC;
              sb.AppendLine(string.Format(indentFormat, localizedCategoryDescription));
            }
          }
          else
          {
            // A turn type with no items gets one line made of the default seconds text and the
            // "none" text for that type.
            string strDetails = string.Format(TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_CategoryItems_NoneDescriptionFormat1Arg,
              TurnTypeEnumValueToLocalizedNameConverter.QueryTurnTypeDescription(turnType));
            string localizedNoneForTurnTypeMessage = commonLocalizedDefaultSeconds + AppConstants.SPACE_CHARACTER + strDetails;
            sb.AppendLine(string.Format(indentFormat, localizedNoneForTurnTypeMessage));
          }
        }

        details = sb.ToString();
      }

      DisplayDescription = string.IsNullOrWhiteSpace(details) ? nounAndValue : nounAndValue + Environment.NewLine + details;
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public override string GetErrorMessage()
    {
      string errorMessage = string.Empty;
      _ = Parent.Attribute.NetworkDatasetSchemaProps;

      return errorMessage;
    }

    /// <summary>
    /// Only one warning is returned. Missing road classification comes before the parent's
    /// RefDefault warning.
    /// </summary>
    public override string GetWarningMessage()
    {
      string warningMessage = string.Empty;

      var @this = Parent;
      var networkDatasetSchemaProps = @this.Attribute.NetworkDatasetSchemaProps;

      if (!SupportsRoadClassification)
      {
        warningMessage = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_Warning_NoHierarchy;
      }
      else if (@this.RefDefault)
      {
        warningMessage = TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_Warning_RefDefault;
      }

      return warningMessage;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reloads every bindable value from the model, and does nothing when the model cast is null.
    /// Each assignment goes through its setter, so changed values are also written back to the
    /// model and marked modified.
    /// </summary>
    internal void ApplyModelProperties()
    {
      var evaluatorModel = TurnCategoryPenaltyEvaluatorModel;
      if (evaluatorModel == null)
      {
        return;
      }

      var networkDatasetSchemaProps = Parent.Attribute.NetworkDatasetSchemaProps;

      DefaultSeconds = evaluatorModel.DefaultSeconds;
      MinAzimuthValue = evaluatorModel.MaxStraightTurnDeflectionAngle;
      MaxAzimuthValue = AzimuthRangeConfiguration.ComplementAzimuth(evaluatorModel.MaxReverseTurnDeflectionAngle);

      // Only the Hierarchy flag is checked here. PrepareDialogData later also requires two
      // hierarchy max values.
      SupportsRoadClassification = (networkDatasetSchemaProps?.AuxiliaryUsageTypesFlag ?? AuxiliaryUsageTypesFlag.None).HasFlag(AuxiliaryUsageTypesFlag.Hierarchy);
      // When road classification is unsupported this sets the value to false, and the setter then
      // writes false into the model.
      UseCustomRoadClassRanges = SupportsRoadClassification && evaluatorModel.UseCustomRoadCategoryRanges;
      CustomPrimaryRoadClassMaxValue = evaluatorModel.CustomPrimaryRoadCategoryMaxValue;
      CustomSecondaryRoadClassMaxValue = evaluatorModel.CustomSecondaryRoadCategoryMaxValue;

      // Items are rebuilt last, after the scalar values are in place.
      RefreshTurnCategoryItemsFromXmlNodes();
    }

    /// <summary>
    /// Turns the model's turn delay XML nodes into item models, wraps each one in a view model, and
    /// swaps them into the collections.
    /// </summary>
    public void RefreshTurnCategoryItemsFromXmlNodes()
    {
      var itemModelArray = TurnCategoryPenaltyEvaluator.CreateTurnCategoryItemModelsFromXmlNodes(
        TurnCategoryPenaltyEvaluatorModel.NetworkGlobalTurnDelayCategories)
        .Select(model => new TurnCategoryItemViewModel(model)).ToArray();

      UpdateTurnCategoryCollections(itemModelArray);
    }

    /// <summary>
    /// Does the reverse of RefreshTurnCategoryItemsFromXmlNodes. It serializes the full collection,
    /// including items that validation would drop, under the collection lock and replaces the
    /// model's node array.
    /// </summary>
    public void RefreshTurnCategoryXmlNodesFromItems()
    {
      lock (_turnCategoryItemsLock)
      {
        var xmlNodes =
          TurnCategoryPenaltyEvaluator.CreateTurnDelayCategoryXmlNodesFromItemModels(
            _turnCategoryItems.Select(vm => vm.CategoryModel));
        TurnCategoryPenaltyEvaluatorModel.NetworkGlobalTurnDelayCategories = xmlNodes.ToArray();
      }

      SetModified();
    }

    private void UpdateTurnCategoryCollections(IEnumerable<TurnCategoryItemViewModel> newTurnCategoryItems)
    {
      lock (_turnCategoryItemsLock)
      {
        // Clear raises Reset with no OldItems, so the removed items are unhooked here first.
        foreach (var oldItem in _turnCategoryItems)
          oldItem.PropertyChanged -= TurnCategoryItem_PropertyChanged;
        _turnCategoryItems.Clear();
        // Both passes run on the same input. The first pass keeps every valid, non-overlapping
        // item, and the second narrows the same input to the Any, None and Local subset.
        _turnCategoryItems.AddRange(newTurnCategoryItems);

        // The input is materialized once so both validation passes see the same items. A null
        // input still reaches validation, which treats it as empty.
        var candidateSubsetCategories =
          newTurnCategoryItems != null ? newTurnCategoryItems.ToArray() : null;
        // The boolean results are discarded. Only the filtered output arrays are kept.
        ValidateTurnCategoryArray(candidateSubsetCategories, true,
          out TurnCategoryItemViewModel[] validTurnCategories);

        ValidateTurnCategoryArray(candidateSubsetCategories, false,
          out TurnCategoryItemViewModel[] nonRoadClassValidTurnCategories);

        TurnCategoriesByRoadClass = validTurnCategories;
        TurnCategoriesBasic = nonRoadClassValidTurnCategories;
      }

      SetModified();
    }

    /// <summary>
    /// Returns true only when no item was rejected. The out array holds the kept items in input
    /// order, and a null input counts as empty and returns true.
    /// </summary>
    internal static bool ValidateTurnCategoryArray(TurnCategoryItemViewModel[] inTurnCategoryArray,
                                                   bool supportsRoadClassification,
                                                   out TurnCategoryItemViewModel[] outValidTurnCategories)
    {
      var validTurnCategories = new List<TurnCategoryItemViewModel>();

      // Returns true when the entire collection has no issues and is suitable for evaluator configuration with all items being viable and unique. 
      inTurnCategoryArray ??= new TurnCategoryItemViewModel[0];

      if (!supportsRoadClassification)
      {
        // Consider only the subset that applies to ONLY a network dataset that does NOT support road class.
        inTurnCategoryArray = QueryNonRoadClassSupportedSubsetCategoryItems(inTurnCategoryArray);
      }

      bool hasNoIssues = true;
      // Component keys claimed by items already kept, used to detect overlap between items.
      var preexisting = new HashSet<uint>();

      foreach (TurnCategoryItemViewModel tci in inTurnCategoryArray)
      {
        // Rejects null items, enum values outside their defined members, and a From or To class of
        // None. Across may be None.
        if (tci == null
            || !Enum.IsDefined(typeof(TurnType), tci.TurnType)
            || !Enum.IsDefined(typeof(RoadClass), tci.FromRoadClass)
            || !Enum.IsDefined(typeof(RoadClass), tci.ToRoadClass)
            || !Enum.IsDefined(typeof(RoadClass), tci.AcrossRoadClass)
            || tci.FromRoadClass == RoadClass.None
            || tci.ToRoadClass == RoadClass.None)
        {
          hasNoIssues = false;
          continue;
        }

        // An item that expands to no component keys covers nothing and is rejected.
        uint[] componentKeys = tci.ExplodeToComponentKeys().ToArray();
        if (!componentKeys.Any())
        {
          hasNoIssues = false;
          continue;
        }

        // The first item to claim a key wins. For example, if A expands to {1, 2} and B to {2, 3},
        // A is kept, B is dropped, and the method returns false.
        if (preexisting.Intersect(componentKeys).Any())
        {
          hasNoIssues = false;
          continue;
        }

        preexisting.UnionWith(componentKeys);
        validTurnCategories.Add(tci);
      }

      outValidTurnCategories = validTurnCategories.ToArray();
      return hasNoIssues;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Starts browsing in the folder holding the current project file, or in My Documents when no
    /// project path is available.
    /// </summary>
    internal static string InitialBrowseConfigurationFolderPath()
    {
      string folderPath = string.Empty;

      string projectAbsoluteFilePath = Project.Current == null ? string.Empty : Project.Current.PhysicalPath;
      if (!string.IsNullOrWhiteSpace(projectAbsoluteFilePath))
      {
        folderPath = System.IO.Directory.GetParent(projectAbsoluteFilePath).ToString();
      }

      if (string.IsNullOrWhiteSpace(folderPath))
      {
        folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      }

      return folderPath;
    }

    internal static string BrowseConfigurationFilter()
    {
      // Joins the localized header and the *.json pattern with AppConstants.PIPE, matching the
      // description-then-pattern layout of file dialog filters.
      return TravelAttributesPropertyPageViewRes.Evaluator_TurnCategoryPenalty_BrowsePath_Filter_HeaderPart + AppConstants.PIPE + "*.json";
    }

    /// <summary>
    /// Keeps an item only when its From, To and Across classes all lie in {Any, None, Local}. Any
    /// other RoadClass in any of the three drops it, and a null array gives an empty result.
    /// </summary>
    internal static TurnCategoryItemViewModel[] QueryNonRoadClassSupportedSubsetCategoryItems(TurnCategoryItemViewModel[] inTurnCategoryArray)
    {
      var outTurnCategories = new List<TurnCategoryItemViewModel>();

      var nonRoadClassSupportedSubset = new HashSet<RoadClass>(new[]
      {
        RoadClass.Any,
        RoadClass.None,
        RoadClass.Local
      });

      inTurnCategoryArray = inTurnCategoryArray ?? new TurnCategoryItemViewModel[0];
      foreach (var tci in inTurnCategoryArray)
      {
        if (nonRoadClassSupportedSubset.Contains(tci.FromRoadClass)
          && nonRoadClassSupportedSubset.Contains(tci.ToRoadClass)
          && nonRoadClassSupportedSubset.Contains(tci.AcrossRoadClass))
        {
          outTurnCategories.Add(tci);
        }
      }

      return outTurnCategories.ToArray();
    }

    #endregion
  }
}
