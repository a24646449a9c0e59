/*
 * Backs the wizard page that lists the annotation classes of a new annotation feature class. A
 * private bulk collection of AnnoClassViewModel items is shown through a read-only wrapper. After
 * every add, replace or delete, each item's LabelClass is copied into
 * FeatureClassWizardContent.AnnoClasses and the list is revalidated. Adding or editing a class
 * pushes a separate edit page onto AnnoPageViewModel, and applying, modifying or cancelling pops
 * it. Once the wizard content is set, the page listens to it, shows itself only for the annotation
 * feature class type, and rebuilds one default class when the linked feature class or the label
 * engine changes.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.Pages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Labeling;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FrameworkDialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using AnnoAndDimsUtil = ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation.Wizards
{
    using LabelEngine = ArcGIS.Desktop.Mapping.LabelEngine;

    /// <summary>
    /// Also implements IAnnotationApply, the callbacks that edit pages use to commit or discard
    /// their changes through ApplyAnnotationClass, ModifyAnnotationClass and
    /// CancelAnnotationClassEdit.
    /// </summary>
    internal class AnnotationClassesViewModel : CreateTableWizardPageViewModelBase, IAnnotationApply
    {
        #region Fields

        /// <summary>
        /// Working list of committed classes. All changes go through this field, and the read-only
        /// wrapper mirrors it to the view.
        /// </summary>
        private BulkObservableCollection<AnnoClassViewModel> _annoClasses = new BulkObservableCollection<AnnoClassViewModel>();

        /// <summary>
        /// Created once in the constructor over _annoClasses, so bindings keep seeing the same
        /// object while the list below it changes.
        /// </summary>
        private ReadOnlyObservableCollection<AnnoClassViewModel> _annoClassesReadonly;

        /// <summary>
        /// Definition of the linked feature class. Only SetFeatureClass assigns it, and
        /// CreateDefaultAnnoClass reads it to pick the label feature type.
        /// </summary>
        private DEFeatureClass _linkedFeatureClass;

        /// <summary>
        /// Stack of pages. An AnnoClassViewModel as CurrentPage means a class edit is open.
        /// </summary>
        private AnnoPageViewModel _annoPageViewModel;

        private RelayCommand _addAnnoClassCmd;

        private RelayCommand _editAnnoClassCmd;

        private RelayCommand _deleteAnnoClassCmd;

        private RelayCommand _renameAnnoClassCmd;

        private RelayCommand _backCmd;

        private RelayCommand _unappliedEditsCmd;

        private RelayCommand _saveToStyleCmd;

        private RelayCommand _chooseTextSymbolCmd;

        /// <summary>
        /// Highest class ID handed out so far. ResetAnnoClasses sets it to 0 for the default class,
        /// and ApplyAnnotationClass gives each new class this value plus one, so IDs 1, 2, 3 follow
        /// in order.
        /// </summary>
        private int _uniqueClassCount;

        /// <summary>
        /// Starts true so the page is valid until the first validation runs.
        /// </summary>
        private bool _isValid = true;
        /// <summary>
        /// Makes sure the wizard content PropertyChanged handler is attached only once, however
        /// many times the trigger properties change.
        /// </summary>
        private bool _wizardContentChangedSet = false;

        /// <summary>
        /// Sort key and direction of the class list. Each setter resorts the list at once.
        /// </summary>
        private bool _classListSortByID = true;
        private bool _classListSortAscending = true;

        #endregion Fields

        #region Constructors

        public AnnotationClassesViewModel()
        {
            // Hidden until the wizard content reports the annotation feature class type.
            IsVisible = false;

            _annoClassesReadonly = new ReadOnlyObservableCollection<AnnoClassViewModel>(_annoClasses);

            _annoPageViewModel = new AnnoPageViewModel(this, "");

            _addAnnoClassCmd = new RelayCommand(() => AddAnnoClass());

            // Enabled only when the command parameter is an AnnoClassViewModel. EditAnnoClass
            // ignores any other argument.
            _editAnnoClassCmd = new RelayCommand(async (x) => await EditAnnoClass(x), (x) => x is AnnoClassViewModel);

            // Enabled only while more than one class exists, matching the guard in
            // DeleteAnnoClass, so the list never drops below the one class that
            // ValidateAnnoClasses requires.
            _deleteAnnoClassCmd = new RelayCommand((x) => DeleteAnnoClass(x), () => _annoClasses.Count > 1);

            _renameAnnoClassCmd = new RelayCommand((x) => RenameAnnoClass(x), (x) => x is AnnoClassViewModel);

            // This command and the three after it act on the open edit page, so each is enabled
            // only while an AnnoClassViewModel is the current page.
            _backCmd = new RelayCommand(() => BackNavigation(),
                () => _annoPageViewModel.CurrentPage is AnnoClassViewModel);

            _unappliedEditsCmd = new RelayCommand(() => UnappliedEdits(),
                () => _annoPageViewModel.CurrentPage is AnnoClassViewModel);

            _saveToStyleCmd = new RelayCommand(() => SaveToStyle(),
                () => _annoPageViewModel.CurrentPage is AnnoClassViewModel);

            _chooseTextSymbolCmd = new RelayCommand(() => ChooseTextSymbol(),
                () => _annoPageViewModel.CurrentPage is AnnoClassViewModel);

            // Listening to its own property changes lets the page attach to the wizard content
            // when it arrives and build a default class when it becomes visible.
            PropertyChanged += OnAnnotationClassesViewModelPropertyChanged;
        }

        #endregion Constructors

        #region Methods

        protected override void Dispose()
        {
            // Commands are disconnected and the wizard subscription removed before the base class
            // disposes.
            Disposing(false);
            base.Dispose();
        }

        /// <summary>
        /// All work is done only on the explicit path, where gc is false.
        /// </summary>
        private void Disposing(bool gc)
        {
            if (!gc)
            {
                _addAnnoClassCmd.Disconnect();
                _editAnnoClassCmd.Disconnect();
                _deleteAnnoClassCmd.Disconnect();
                _renameAnnoClassCmd.Disconnect();
                _backCmd.Disconnect();
                _saveToStyleCmd.Disconnect();
                _chooseTextSymbolCmd.Disconnect();

                // Removes the handler that OnAnnotationClassesViewModelPropertyChanged attached,
                // so the wizard content no longer holds this page.
                if (FeatureClassWizardContent != null)
                    FeatureClassWizardContent.PropertyChanged -= OnCreateFeatureClassWizardPropertyChanged;
            }
        }

        protected override void OnInitialize()
        {
            Tooltip = AnnotationFeatureClassRes.AnnoWizard_AnnoClassesTooltip;

            base.OnInitialize();
        }

        /// <summary>
        /// Returns true to let the wizard move on and false to stay. When the page is hidden or no
        /// edit page is open, it returns true at once. In test mode, or when the open page is
        /// unmodified, the answer stays No, so the edit is dropped without a prompt. Yes commits
        /// the edit and No drops it, and both return true. Only Cancel keeps the user on the page.
        /// </summary>
        public override async Task<bool> OnFinish()
        {
            if ((FeatureClassWizardContent?.WizardContent == null) || !FeatureClassWizardContent.WizardContent.IsVisible)
                return true;

            var currentPage = _annoPageViewModel.CurrentPage as AnnoClassViewModel;
            if (currentPage == null)
                return true;

            MessageBoxResult answer = MessageBoxResult.No;
            if (currentPage.IsModified && !FrameworkApplication.TestMode)   // if in production mode, check for unapplied edits
            {
                answer = FrameworkDialogManager.ShowMessageBox(CreateAnnotationFeatureClass.UnappliedEditsMessage,
                    CreateAnnotationFeatureClass.UnappliedEditsHeader, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
            }

            if (answer == MessageBoxResult.Yes)
            {
                // The edited symbols are copied into TextSymbols first, so the class that is
                // stored carries them.
                currentPage.TextSymbols = currentPage.ModifiedTextSymbols;

                // apply changes (setting IsModified to false)
                if (currentPage.OriginalVM != null)
                    await ModifyAnnotationClass(currentPage.OriginalVM, currentPage);
                else
                    await ApplyAnnotationClass(currentPage);

                // clear page's 'unapplied edit' status
                CancelAnnotationClassEdit();

                return true;
            }
            
            if (answer == MessageBoxResult.No)
            {
                CancelAnnotationClassEdit();
                return true;
            }

            // 'cancel' Message Box Button
            return false;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// A hidden page always reports valid, so it cannot block the wizard when a non-annotation
        /// class type is chosen.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!IsVisible)
                    return true;
                return _isValid;
            }
            // SetProperty raises the change notification that the wizard uses to re-check this
            // page.
            set => SetProperty(ref _isValid, value);
        }

        public bool ClassListSortByID
        {
            get
            {
                return _classListSortByID;
            }

            set
            {
                // The list is resorted even when the value is unchanged. With ByID true it sorts
                // by ID, otherwise by Name, in the current direction.
                SetProperty(ref _classListSortByID, value);

                // The sort runs inside an AutoSuspendNotification scope on the collection, which
                // ends with the using block.
                using (new AutoSuspendNotification(_annoClasses))
                {
                    if (ClassListSortByID)
                        AnnoUtils.SortCollection(_annoClasses, x => x.ID, ClassListSortAscending);
                    else
                        AnnoUtils.SortCollection(_annoClasses, x => x.Name, ClassListSortAscending);
                }
            }
        }

        public bool ClassListSortAscending
        {
            get
            {
                return _classListSortAscending;
            }

            set
            {
                // Uses the same sort as ClassListSortByID, with the new direction and the current
                // key.
                SetProperty(ref _classListSortAscending, value);

                using (new AutoSuspendNotification(_annoClasses))
                {
                    if (ClassListSortByID)
                        AnnoUtils.SortCollection(_annoClasses, x => x.ID, ClassListSortAscending);
                    else
                        AnnoUtils.SortCollection(_annoClasses, x => x.Name, ClassListSortAscending);
                }
            }
        }

        /// <summary>
        /// The only public view of the classes. Changes go through the command and apply methods so
        /// the wizard array stays in sync.
        /// </summary>
        public ReadOnlyObservableCollection<AnnoClassViewModel> AnnoClasses
        {
            get { return _annoClassesReadonly; }
        }

        public AnnoPageViewModel AnnoPageViewModel => _annoPageViewModel;

        #endregion Properties

        #region Commands

        #endregion Commands

        #region Implementations

        /// <summary>
        /// Create default annotation class from a linked feature class.
        /// </summary>
        private async Task<AnnoClassViewModel> CreateDefaultAnnoClass()
        {
            // Exceptions are traced and null is returned. Every caller treats null as nothing to
            // add.
            try
            {
                if (FeatureClassWizardContent == null)
                    return null;

                CIMDataConnection dataConnection = null;
                string dataConnectionXml = null;
                string defaultExpression = null;
                var labelFeatureType = LabelFeatureType.Unspecified;

                // Only a linked feature class supplies an expression, a data connection and a
                // feature type. Otherwise they stay null and Unspecified.
                if (FeatureClassWizardContent.IsFeatureLinked &&
                    FeatureClassWizardContent.LinkedFeatureClass != null)
                {
                    // The data connection XML is read from the item info of the linked item. An
                    // empty result skips the expression and the connection.
                    dataConnectionXml = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(((IItemInternal)FeatureClassWizardContent.LinkedFeatureClass).ItemInfoValue);

                    if (!String.IsNullOrEmpty(dataConnectionXml))
                    {
                        // The default expression query and the XML deserialization both run on the
                        // QueuedTask worker.
                        await QueuedTask.Run(() =>
                        {
                            defaultExpression = MappingModule.Current.QueryDefaultLabelExpression(dataConnectionXml);
                            dataConnection = XmlUtil.DeserializeXML<CIMDataConnection>(dataConnectionXml);
                        });
                    }

                    // FeatureClass is filled by SetFeatureClass. If it is still null, the feature
                    // type stays Unspecified.
                    if (FeatureClass != null)
                        labelFeatureType = Labeling.Util.GetFeatureType(FeatureClass.ShapeType);
                }

                // Maplex is chosen only for CIMMaplexGeneralPlacementProperties. Any other value,
                // including null, gives Standard.
                var labelEngine = FeatureClassWizardContent.GeneralplacementProperties is CIMMaplexGeneralPlacementProperties ? LabelEngine.Maplex : LabelEngine.Standard;

                // The default label class is built on the QueuedTask worker. Its name comes from a
                // resource, and it is made visible.
                var defaultClass = await QueuedTask.Run(() => Labeling.Util.CreateDefaultLabelClass(defaultExpression, labelEngine, labelFeatureType));
                defaultClass.Name = CreateAnnotationFeatureClass.DefaultClassName;
                defaultClass.Visibility = true;

                var annoClassVM = new AnnoClassViewModel(this)
                {
                    LabelEngine = labelEngine,
                    FeatureType = labelFeatureType
                };

                await annoClassVM.InitializeAsync(defaultClass,dataConnection);
                // Marked modified so that leaving its edit page prompts about unapplied edits.
                annoClassVM.IsModified = true;

                return annoClassVM;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : end ---");
            }

            return null;
        }

        /// <summary>
        /// Copies each LabelClass into a new array in the list's current order (the display sort,
        /// or the order of insertion) and hands it to the wizard. It then returns the validation
        /// task. Without wizard content it returns a completed task.
        /// </summary>
        private Task UpdateAnnoClasses()
        {
            // update wizard
            if (FeatureClassWizardContent is null)
                return Task.FromResult(0);

            var arr = new CIMLabelClass[_annoClasses.Count];
            for (int i = 0; i < _annoClasses.Count; i++)
            {
                arr[i] = _annoClasses[i].LabelClass;
            }

            FeatureClassWizardContent.AnnoClasses = arr;
            return ValidateAnnoClasses();
        }

        /// <summary>
        /// Passes the work to the open edit page. Without one it does nothing.
        /// </summary>
        private Task ChooseTextSymbol()
        {
            if (_annoPageViewModel.CurrentPage is not AnnoClassViewModel currentPage)
                return Task.FromResult(0);

            return currentPage.ChooseTextSymbol();
        }

        private Task SaveToStyle()
        {
            if (_annoPageViewModel.CurrentPage is not AnnoClassViewModel currentPage)
                return Task.FromResult(0);

            // The open edit page is handed to AnnoUtils.SaveToStyle.
            return AnnoUtils.SaveToStyle(currentPage);
        }

        /// <summary>
        /// Checks run in order, and the first failure sets IsValid to false and stops. The list
        /// must not be empty, and every class must use the engine of the current placement
        /// properties. Only for a linked feature class must each expression and each query pass. If
        /// an exception is thrown, it is traced and IsValid keeps its last value.
        /// </summary>
        private async Task ValidateAnnoClasses()
        {
            try
            {
                if (FeatureClassWizardContent is null)
                    return;

                // check number of annotation classes
                if (_annoClasses.Count < 1)
                {
                    IsValid = false;
                    return;
                }

                // check if label engines are correct
                var engine = Labeling.Util.GetLabelEngine(FeatureClassWizardContent?.GeneralplacementProperties);
                if (!IsLabelEngineCorrect(engine))
                {
                    IsValid = false;
                    return;
                }

                // check expressions
                var valid = true;
                // An unlinked class has no fields to check against, so its expressions are skipped
                // and the page stays valid.
                if (FeatureClassWizardContent.IsFeatureLinked)
                {
                    foreach (var annoClass in _annoClasses)
                    {
                        // A class without an ExpressionVM counts as invalid, because expValid
                        // starts as false.
                        var expValid = false;

                        if (annoClass?.ExpressionVM is not null)
                            expValid = await annoClass.ExpressionVM.VerifyExpression();

                        if (!expValid)
                            valid = false;

                        // A missing query expression makes the page invalid. The loop moves on to
                        // check the remaining classes.
                        if (annoClass?.QueryBuilderExpression is null)
                        {
                            valid = false;
                            continue;
                        }

                        // A syntax-only check runs first. The full verification runs only when the
                        // syntax check fails, and its result decides.
                        var queryValid = await annoClass.QueryBuilderExpression.ValidateExpressionAsync(VerifyAction.eVerifyActionSyntax, Progressor.None);
                        if (!queryValid)
                            queryValid = await annoClass.QueryBuilderExpression.ValidateExpressionAsync(VerifyAction.eVerifyActionAll, Progressor.None);

                        if (!queryValid)
                            valid = false;
                    }

                }

                IsValid = valid;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : end ---");
            }
        }

        /// <summary>
        /// Drops every class and replaces them with one new default class that has ID 0. If the
        /// default cannot be created, the list stays empty, the counter is not reset and the wizard
        /// array is not updated.
        /// </summary>
        private async Task ResetAnnoClasses()
        {
            using (new AutoSuspendNotification(_annoClasses))
            {
                _annoClasses.Clear();
                var defaultClass = await CreateDefaultAnnoClass();
                if (defaultClass == null)
                    return;

                // Resetting the counter here makes the next applied class get ID 1.
                _uniqueClassCount = 0;
                defaultClass.ID = _uniqueClassCount;
                _annoClasses.Add(defaultClass);
                await UpdateAnnoClasses();
            }
        }

        /// <summary>
        /// Works like OnFinish but offers only Yes and No. Yes commits the open edit, and every
        /// other case, including an unmodified page or test mode, drops it. When the page is
        /// hidden, or no edit is open, nothing happens.
        /// </summary>
        private Task UnappliedEdits()
        {
            // don't check for unapplied edits when this page is hidden or the step is disabled
            if ((FeatureClassWizardContent?.WizardContent == null) || !FeatureClassWizardContent.WizardContent.IsVisible)
                return Task.FromResult(0);

            if (_annoPageViewModel.CurrentPage is not AnnoClassViewModel currentPage)
                return Task.FromResult(0);

            MessageBoxResult answer = MessageBoxResult.No;
            if (currentPage.IsModified && !FrameworkApplication.TestMode)   // if in production mode, check for unapplied edits
            {
                answer = FrameworkDialogManager.ShowMessageBox(CreateAnnotationFeatureClass.UnappliedEditsMessage,
                    CreateAnnotationFeatureClass.UnappliedEditsHeader, MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            if (answer == MessageBoxResult.Yes)
            {
                currentPage.TextSymbols = currentPage.ModifiedTextSymbols;

                if (currentPage.OriginalVM != null)
                    return ModifyAnnotationClass(currentPage.OriginalVM, currentPage);

                return ApplyAnnotationClass(currentPage);
            }

            // 'no' button
            CancelAnnotationClassEdit();
            return Task.FromResult(0);
        }

        /// <summary>
        /// The result of OnFinish is ignored, so Cancel leaves the edit page open.
        /// </summary>
        private async Task BackNavigation()
        {
            await OnFinish();
        }

        /// <summary>
        /// Loads the table definition for the given item. A null item or item info returns early,
        /// and so does an empty data connection, and in these cases FeatureClass keeps its previous
        /// value. A definition that is not a DEFeatureClass sets FeatureClass to null.
        /// </summary>
        private async Task SetFeatureClass(Item item)
        {
            try
            {
                var itemInfo = ((IItemInternal)item)?.ItemInfoValue;
                if (!itemInfo.HasValue)
                    return;

                var dataConnection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfo);
                if (!String.IsNullOrEmpty(dataConnection))
                {
                    var definition = await ItemInfoHelper.GetTableFromDataConnectionAsync(dataConnection);
                    FeatureClass = definition as DEFeatureClass;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
            }
        }

        /// <summary>
        /// True when every class uses the given engine. An empty list gives true.
        /// </summary>
        private bool IsLabelEngineCorrect(LabelEngine engine)
        {
            foreach (var annoClass in _annoClasses)
            {
                if (annoClass.LabelEngine != engine)
                    return false;
            }
            return true;
        }

        #endregion Implementations

        #region Commands implementations

        /// <summary>
        /// Only opens an edit page for a new default class. The class joins the list later, when
        /// ApplyAnnotationClass runs from that page.
        /// </summary>
        internal async Task AddAnnoClass()
        {
            var annoClassVM = await CreateDefaultAnnoClass();
            if (annoClassVM == null)
                return;

            annoClassVM.IsModified = true;
            _annoPageViewModel.AddPage(annoClassVM);
        }

        internal async Task EditAnnoClass(object original)
        {
            if (original is not AnnoClassViewModel annoClassVM)
                return;
            
            // The edit runs on a new view model built from the original, so the listed class stays
            // unchanged until ModifyAnnotationClass swaps in the copy. The engine comes from the
            // current placement properties, not from the original.
            var newAnnoClassVM = new AnnoClassViewModel(this)
            {
                LabelEngine = Labeling.Util.GetLabelEngine(FeatureClassWizardContent?.GeneralplacementProperties)
            };
            await newAnnoClassVM.InitalizeAsync(annoClassVM, annoClassVM.DataConnection);
            // The feature type is copied from the original after initialization.
            newAnnoClassVM.FeatureType = annoClassVM.FeatureType;
            _annoPageViewModel.AddPage(newAnnoClassVM);
        }

        internal Task DeleteAnnoClass(object annoClass)
        {
            // Refuses to delete the last remaining class.
            if (_annoClasses.Count < 2)
                return Task.FromResult(0);

            // A class that is not in the list leaves it unchanged, but the wizard array is still
            // rebuilt and revalidated.
            var index = _annoClasses.IndexOf(annoClass as AnnoClassViewModel);
            if (index >= 0)
                _annoClasses.RemoveAt(index);

            return UpdateAnnoClasses();
        }

        internal void RenameAnnoClass(object obj)
        {
            if (_annoClasses.Count == 0)
                return;

            // Toggles inline name editing on the given class. A second call ends it.
            if (obj is AnnoClassViewModel annoClassVM)
                annoClassVM.IsEditing = !annoClassVM.IsEditing;
        }

        #endregion Commands implementations

        #region Command properties

        public RelayCommand AddAnnoClassCmd
        {
            get { return _addAnnoClassCmd; }
        }

        public RelayCommand EditAnnoClassCmd
        {
            get { return _editAnnoClassCmd; }
        }

        public RelayCommand DeleteAnnoClassCmd
        {
            get { return _deleteAnnoClassCmd; }
        }

        public RelayCommand RenameAnnoClassCmd
        {
            get { return _renameAnnoClassCmd; }
        }

        public RelayCommand BackCmd
        {
            get { return _backCmd; }
        }

        public RelayCommand UnappliedEditsCmd
        {
            get { return _unappliedEditsCmd; }
        }

        public RelayCommand SaveToStyleCmd
        {
            get { return _saveToStyleCmd; }
        }

        public RelayCommand ChooseTextSymbolCmd
        {
            get { return _chooseTextSymbolCmd; }
        }

        #endregion Command properties

        private async void OnAnnotationClassesViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The page attaches to the wizard content once, when either
                // FeatureClassWizardContent or Data changes and content is present.
                if ((e.PropertyName == "FeatureClassWizardContent") ||
                    (e.PropertyName == "Data"))
                {
                    if ((FeatureClassWizardContent != null) && !_wizardContentChangedSet)
                    {
                        _wizardContentChangedSet = true;
                        FeatureClassWizardContent.PropertyChanged += OnCreateFeatureClassWizardPropertyChanged;
                    }
                }

                if (e.PropertyName == "IsVisible")
                {
                    if (IsVisible)
                    {
                        // A default class is built only when the page becomes visible with an
                        // empty list, so existing classes survive hiding and showing the page.
                        if ((_annoClasses.Count < 1) && (_annoClasses.Count < 1))
                            await ResetAnnoClasses();
                    }
                }
            }
            catch (Exception ex)
            {   
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : end ---");
            }
        }

        private async void OnCreateFeatureClassWizardPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (FeatureClassWizardContent == null)
                    return;

                // Visibility follows the class type: the page is shown only for the annotation
                // feature class type.
                if (e.PropertyName == "FeatureClassType")
                    IsVisible = FeatureClassWizardContent.FeatureClassType == AnnoAndDimsUtil.AnnoUtil.AnnotationFeatureClass;

                // While hidden, the page ignores every other wizard change.
                if (!IsVisible)
                    return;

                if ((e.PropertyName == "LinkedFeatureClass") ||
                    (e.PropertyName == "IsFeatureLinked"))
                {
                    // The definition must be loaded before the reset, because
                    // CreateDefaultAnnoClass reads FeatureClass to set the feature type. Changing
                    // the link throws away all user classes.
                    await SetFeatureClass(FeatureClassWizardContent.LinkedFeatureClass);
                    await ResetAnnoClasses();
                }
                else if (e.PropertyName == "GeneralplacementProperties")
                {
                    // Here only CIMStandardGeneralPlacementProperties gives Standard, and any
                    // other value gives Maplex. Classes are reset only when one of them uses a
                    // different engine.
                    var engine = FeatureClassWizardContent.GeneralplacementProperties is CIMStandardGeneralPlacementProperties ? LabelEngine.Standard : LabelEngine.Maplex;
                    if (!IsLabelEngineCorrect(engine))
                        await ResetAnnoClasses();
                }
            }
            catch (Exception ex)
            {   
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : begin ---");
                System.Diagnostics.Trace.WriteLine(ex);
                System.Diagnostics.Trace.WriteLine(@"--- AnnotationClassesViewModel : end ---");
            }
        }

        /// <summary>
        /// Prompt user for unique name and ID of new annotation class.
        /// </summary>
        public Task ApplyAnnotationClass(AnnoClassViewModel vm)
        {
            // if there is no wizard content or no view model, there's nothing to do
            if ((FeatureClassWizardContent == null) || (vm == null))
                return Task.FromResult(0);

            // check this new vm for valid name by finding duplicates
            var newId = _uniqueClassCount + 1;

            var validName = false;
            // The loop repeats the prompt until the name and ID are accepted. Cancelling the
            // dialog returns without adding the class and leaves the edit page open.
            while (!validName)
            {
                var inputBox = new InputBoxViewModel()
                {
                    TitleText = AnnotationFeatureClassRes.AddAnnotationClassTitle,
                    MessageText = AnnotationFeatureClassRes.AddAnnotationClassMessage,
                    InputText = string.Format(AnnotationFeatureClassRes.DefaultNewAnnotationClass, newId + 1)
                };

                // Test mode skips the dialog and accepts the suggested text as if OK had been
                // pressed.
                if (FrameworkApplication.TestMode)
                {
                    // for testing purposes just want to continue building it up
                    inputBox.DialogResult = true;
                }
                else
                {
                    // show 'Add New Annotation Class' dialog
                    FrameworkDialogManager.ShowDialog(inputBox);
                }

                if (!inputBox.DialogResult.GetValueOrDefault())
                    return Task.FromResult(0);
                
                // A rejected name shows a warning outside test mode, then the prompt is shown
                // again.
                if (!IsValidAnnotationClass(inputBox.InputText, newId))
                {
                    if (!FrameworkApplication.TestMode)
                    {
                        FrameworkDialogManager.ShowMessageBox(AnnotationFeatureClassRes.DuplicateAnnotationClassMessage,
                            AnnotationFeatureClassRes.DuplicateAnnotationClassNameHeader, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    continue;
                }

                validName = true;
                vm.Name = inputBox.InputText;
                vm.ID = newId;
            }

            // The counter moves forward only after a class is accepted, so cancelled attempts use
            // up no IDs.
            _uniqueClassCount = newId;

            // The class is appended at the end, whatever the current sort settings are.
            _annoClasses.Add(vm);

            // ok, done with this modal page, remove and return to first page
            _annoPageViewModel.RemoveCurrentPage();

            return UpdateAnnoClasses();
        }

        /// <summary>
        /// Replaces the original at its own index, so the class keeps its place in the list. If the
        /// original is not in the list, nothing changes and the edit page stays open.
        /// </summary>
        public Task ModifyAnnotationClass(AnnoClassViewModel originalAnnoClassVM, AnnoClassViewModel newAnnoClassVM)
        {
            // remove, insert at same location
            var index = _annoClasses.IndexOf(originalAnnoClassVM);
            if (index == -1)
                return Task.FromResult(0);

            _annoClasses.RemoveAt(index);
            _annoClasses.Insert(index, newAnnoClassVM);

            // ok, done with this modal page, remove and return to first page
            _annoPageViewModel.RemoveCurrentPage();

            return UpdateAnnoClasses();
        }

        /// <summary>
        /// Pops the open edit page and leaves the class list unchanged.
        /// </summary>
        public void CancelAnnotationClassEdit()
        {
            _annoPageViewModel.RemoveCurrentPage();
        }

        /// <summary>
        /// Passes the current list, the name and the ID to AnnoUtils.IsValidAnnotationClass.
        /// </summary>
        public bool IsValidAnnotationClass(string name, int annoClassID)
        {
            return AnnoUtils.IsValidAnnotationClass(_annoClasses, name, annoClassID);
        }

        #region IAnnotationApply

        public DEFeatureClass FeatureClass
        {
            get { return _linkedFeatureClass; }
            // Private setter: only SetFeatureClass assigns it, and SetProperty raises the change
            // notification.
            private set { SetProperty(ref _linkedFeatureClass, value); }
        }

        public bool IsModified { get; set; }

        public ICommand RemoveAnnotationClassCmd { get; }
        #endregion IAnnotationApply
    }
}
