/*
 * Provides an attribute-pane control that edits the front and back sign message fields of a single
 * airport sign feature and shows a preview of its procedural symbol. Applies offers the control
 * only to layers that have the sign type, front message and back message fields. OpenAsync creates
 * the two SignsViewModel panels, and LoadFromFeaturesAsync fills them from the selected feature
 * through UpdateSignPanels, which also loads the sign type code list and builds the preview. When
 * a panel raises UpdatedSignText, SignPanelUpdated writes that side's text into the Inspector and
 * pushes it into the cached procedural symbol layer's CGA attributes. The isLoading flag makes
 * SignPanelUpdated ignore notifications while text is being loaded from the feature.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Utilities;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using Domain = ArcGIS.Core.Data.Domain;
using CodedValueDomain = ArcGIS.Core.Data.CodedValueDomain;

using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
    internal class ManageSignsVM : AttributeTabEmbeddableControl
    {
        #region Private Members

        /// <summary>
        /// ObjectID of the feature currently shown; -1 means none, which makes the next
        /// LoadFromFeaturesAsync call reload.
        /// </summary>
        private long _oid = -1;

        private bool _IsUpdating = false;
        /// <summary>
        /// Procedural layer found inside the renderer's multilayer symbol; it is set in the same
        /// step as _SymbolRef, so UpdatePreview can use it whenever _SymbolRef is non-null.
        /// </summary>
        private CIMProceduralSymbolLayer _ProceduralSymbolLayer;
        /// <summary>
        /// Renderer symbol cached on the first successful lookup and reused for later features;
        /// InitializeAsync does not clear it.
        /// </summary>
        private CIMSymbolReference _SymbolRef;

        /// <summary>
        /// True while LoadFromFeaturesAsync runs, including the time spent awaiting;
        /// SignPanelUpdated returns early while it is set.
        /// </summary>
        private bool isLoading = false;

        private SignsViewModel _signsFront;
        private SignsViewModel _signsBack;
        private bool _signsGridVisible;

        private bool _signPreviewDispalyed;
        private SymbolPreviewViewModel _symbolPreviewVM;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Options and the flag are passed to the base class unchanged.
        /// </summary>
        public ManageSignsVM(XElement options, bool canChangeOptions) : base(options, canChangeOptions)
        {
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Loads only the layer's schema into a new Inspector and returns true only when all three
        /// sign fields are present; names are compared with ==, so matching is case-sensitive.
        /// </summary>
        public override bool Applies(MapMember mapMember)
        {
            Inspector insp = new Inspector();
            insp.LoadSchema(mapMember);

            if(insp.Any(a => a.FieldName == "AIRPORTSIGNTYPECODE"))
            {
                if (insp.Any(a => a.FieldName == "AIRPORTSIGNMSGFRONT"))
                {
                    if (insp.Any(a => a.FieldName == "AIRPORTSIGNMSGBACK"))
                    {
                        return true;
                    }
                }
            }
            return false;

        }
        /// <summary>
        /// The control is not the pane's default tab, and it handles one feature at a time, which
        /// the OIDSet check in LoadFromFeaturesAsync also enforces.
        /// </summary>
        public override bool IsDefault => false;
        public override bool SupportsMultiples => false;

        /// <summary>
        /// With several or no features selected, nothing is loaded. The same feature is reloaded
        /// only when the Inspector holds unsaved edits; a different ObjectID always reloads.
        /// </summary>
        public override async Task LoadFromFeaturesAsync()
        {
            if (Inspector.OIDSet.Count != 1)
                return;

            if (Inspector.IsDirty == false)
            {
                if (Inspector.ObjectID == _oid)
                    return;
            }

            isLoading = true;

            // UpdateSignPanels already sets both panels' text, so the comparisons below measure
            // against that text unless the ObjectID changed.
            await UpdateSignPanels();

            //Initialize interface
            try
            {
                bool objectIDChanged = false;

                // Switching features resets both panels and records the new ObjectID, so a later
                // call for the same clean feature returns early at the check above.
                if (Inspector.ObjectID != _oid)
                {
                    _signsFront.ClearInvalidDictionary();
                    _signsBack.ClearInvalidDictionary();
                    _signsBack.SignText = "";
                    _signsFront.SignText = "";

                    _oid = Inspector.ObjectID;
                    objectIDChanged = true;
                }

                // A null field value is read as an empty string, so a missing message compares
                // equal to a blank panel.
                string strBackData = Inspector["AIRPORTSIGNMSGBACK"]?.ToString() ?? "";
                string strFrontData = Inspector["AIRPORTSIGNMSGFRONT"]?.ToString() ?? "";

                // A new feature forces both sides to be treated as changed, even when the stored
                // text matches what the panels held before the reset.
                bool blnFrontChanged = (_signsFront.SignText != strFrontData) || objectIDChanged;
                bool blnBackChanged = (_signsBack.SignText != strBackData) || objectIDChanged;

                if (blnFrontChanged)
                {
                    _signsFront.SignText = strFrontData;
                }

                if (blnBackChanged)
                {
                    _signsBack.SignText = strBackData;
                }

                // The preview is rebuilt only for the sides whose text changed, for example only
                // the front when just the front message differs.
                if(blnFrontChanged || blnBackChanged)
                {
                    //Update Preview
                    await UpdatePreview(blnFrontChanged, blnBackChanged);
                }

            }
            catch(Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                // Resetting _oid means the next call reloads this feature instead of returning
                // early.
                _oid = -1;
            }
            finally
            {
                // isLoading is cleared on every path; if it stayed set, panel edits would never be
                // written back.
                isLoading = false;
            }
        }
        /// <summary>
        /// The panels must exist before the base class opens the control, because
        /// LoadFromFeaturesAsync uses them without null checks.
        /// </summary>
        public override async Task OpenAsync()
        {
            await InitializeAsync();

            await base.OpenAsync();
        }
        /// <summary>
        /// Detaching the handlers stops write-back while closed; the panels themselves are disposed
        /// in Dispose or replaced by the next OpenAsync.
        /// </summary>
        public override Task CloseAsync()
        {
            if (_signsFront != null)
                _signsFront.PropertyChanged -= _signsFront_PropertyChanged;
            if (_signsBack != null)
                _signsBack.PropertyChanged -= _signsBack_PropertyChanged;

            return base.CloseAsync();
        }
        public override void Dispose()
        {
            if(SymbolPreviewVM != null)
                SymbolPreviewVM.Dispose();

            if (_signsFront != null)
                _signsFront.Dispose();
            if (_signsBack != null)
                _signsBack.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Resets _oid so the first load after opening is not skipped, then replaces any earlier
        /// panels. Each old panel is unsubscribed before it is disposed, so it cannot call
        /// SignPanelUpdated afterwards.
        /// </summary>
        public async Task InitializeAsync()
        {
            _oid = -1;

            if (_signsFront != null)
            {
                _signsFront.PropertyChanged -= _signsFront_PropertyChanged;
                _signsFront.Dispose();
            }
            if (_signsBack != null)
            {
                _signsBack.PropertyChanged -= _signsBack_PropertyChanged;
                _signsBack.Dispose();
            }

            _signsFront = new SignsViewModel("Front");
            _signsFront.PropertyChanged += _signsFront_PropertyChanged;

            _signsBack = new SignsViewModel("Back");
            _signsBack.PropertyChanged += _signsBack_PropertyChanged;
        }
        /// <summary>
        /// Only UpdatedSignText notifications are forwarded; false selects the back message field.
        /// </summary>
        private void _signsBack_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SignsViewModel.UpdatedSignText))
            {
                SignPanelUpdated(false);
            }
        }
        /// <summary>
        /// true selects the front message field.
        /// </summary>
        private void _signsFront_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SignsViewModel.UpdatedSignText))
            {
                SignPanelUpdated(true);
            }
        }
        /// <summary>
        /// Writes the edited side back to the feature, then updates only that side of the preview.
        /// For example, an edit in the front panel sets AIRPORTSIGNMSGFRONT to
        /// _signsFront.ToString() and calls UpdatePreview(true, false).
        /// </summary>
        private async void SignPanelUpdated(bool bfront)
        {
            if (isLoading == true)
                return;

            _IsUpdating = true;

            // Without loaded attributes, neither the field nor the preview is touched.
            if (Inspector.HasAttributes == true)
            {
                // The Inspector is written inside QueuedTask.Run, which ArcGIS Pro uses to run
                // work on its main CIM thread.
                await QueuedTask.Run(() =>
                {
                    if(bfront == true)
                    {
                        Inspector["AIRPORTSIGNMSGFRONT"] = _signsFront.ToString();
                    }
                    else
                    {
                        Inspector["AIRPORTSIGNMSGBACK"] = _signsBack.ToString();
                    }
                });

                await UpdatePreview(bfront, !bfront);
            }
            _IsUpdating = false;
        }

        /// <summary>
        /// Returns the domain of the named field, matching the name case-insensitively, or null
        /// when the field is not found. When the Inspector has a subtype attribute, the subtype
        /// with the same name is passed to GetDomain; otherwise null is passed.
        /// </summary>
        private async Task<Domain> GetFieldDomainAsync(string fieldName)
        {
            Domain myDomain = null;
            Subtype mySubtype = null;

            await QueuedTask.Run(() =>
            {
                // The map member is cast with as, so a member that is not a FeatureLayer throws
                // here; in UpdateSignPanels that lands in its catch and hides both panels.
                FeatureClass insFC = (Inspector.MapMember as FeatureLayer).GetFeatureClass();
                FeatureClassDefinition myDef = insFC.GetDefinition();

                if(Inspector.SubtypeAttribute != null)
                {
                    var strSubtypeName = Inspector.SubtypeAttribute.CurrentSubtype.Name;
                    // First throws if no subtype in the definition matches the current subtype
                    // name.
                    mySubtype = myDef.GetSubtypes().First(st => st.GetName().Equals(strSubtypeName));
                }

                var field = myDef.GetFields().Where(f => f.Name.Equals(fieldName, StringComparison.CurrentCultureIgnoreCase)).FirstOrDefault();

                if (field != null)
                {
                    myDomain = field.GetDomain(mySubtype);
                }
            });

            return myDomain;
        }
        /// <summary>
        /// Loads the sign type codes and the feature's messages into the panels and builds the
        /// preview. Both display flags are cleared when the Inspector is null, has no attributes or
        /// does not hold exactly one feature, or when an exception is thrown. If no usable code is
        /// found, the method returns without changing either flag.
        /// </summary>
        private async Task UpdateSignPanels()
        {
            try
            {
                if (Inspector != null)
                {
                    if (Inspector.HasAttributes == true)
                    {
                        if (Inspector?.OIDSet?.Count == 1)
                        {
                            ObservableCollection<SignTypeCVDomain> oCVCollection = new ObservableCollection<SignTypeCVDomain>();

                            Domain ipCVDomain = await GetFieldDomainAsync("AIRPORTSIGNTYPECODE");

                            // A null domain or one that is not coded-value leaves the collection
                            // empty, so the panels are not refreshed.
                            if(ipCVDomain is CodedValueDomain)
                            {
                                try
                                {
                                    CodedValueDomain cvd = ipCVDomain as CodedValueDomain;

                                    SortedList<object, string> ipCodedValueSortedList = null;

                                    // Keys and Values of the SortedList share indexes, so the loop
                                    // below pairs each code with its name in key order.
                                    await QueuedTask.Run(() =>
                                    {
                                        ipCodedValueSortedList = cvd.GetCodedValuePairs();
                                    });

                                    if (ipCodedValueSortedList != null)
                                    {
                                        for (int nIndex = 0; nIndex < ipCodedValueSortedList.Count; nIndex++)
                                        {
                                            // The domain's names become the first argument and its
                                            // codes, converted to string, the second; entries whose
                                            // Code is negative are left out.
                                            SignTypeCVDomain sc = new SignTypeCVDomain(ipCodedValueSortedList.Values[nIndex], Convert.ToString(ipCodedValueSortedList.Keys[nIndex]));
                                            if (sc.Code >= 0)
                                            {
                                                oCVCollection.Add(sc);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }

                            // A read failure in the try above is swallowed; any entries added
                            // before it are still used here.
                            if (oCVCollection.Count > 0)
                            {
                                object strVal = Inspector["AIRPORTSIGNMSGBACK"];
                                object FrontVal = Inspector["AIRPORTSIGNMSGFRONT"];

                                // A code list is assigned only while a panel's list is empty, so
                                // later features keep the first list; both panels receive the same
                                // collection instance.
                                if (_signsFront.SignPaneCodeList.Count == 0)
                                {
                                    _signsFront.SignPaneCodeList = oCVCollection;
                                }
                                // As in LoadFromFeaturesAsync, a null message becomes an empty
                                // string.
                                _signsFront.SignText = FrontVal?.ToString() ?? "";

                                if (_signsBack.SignPaneCodeList.Count == 0)
                                {
                                    _signsBack.SignPaneCodeList = oCVCollection;
                                }
                                _signsBack.SignText = strVal?.ToString() ?? "";

                                // The grid is shown before the preview is built, so the panels
                                // appear even when no procedural symbol is found.
                                SignsGridDisplayed = true;

                                // After the first success, this call returns at once and
                                // _SymbolRef stays cached.
                                await InitializeSymbolPreview();

                                // The preview VM is created whenever _SymbolRef is set, which
                                // UpdatePreview relies on when it calls SymbolPreviewVM without a
                                // null check.
                                if (_SymbolRef != null)
                                {
                                    if (SymbolPreviewVM == null)
                                        SymbolPreviewVM = new SymbolPreviewViewModel();

                                    // The preview is built from one symbol reference in global
                                    // scene mode; InitializeAsync is then started through
                                    // Utils.NonAwaitCall rather than awaited.
                                    await SymbolPreviewVM.InitAsync(null, StyleItemType.ProceduralSymbol, ArcGIS.Core.CIM.MapViewingMode.SceneGlobal, new List<CIMSymbolReference> { _SymbolRef });

                                    Utilities.Utils.NonAwaitCall(() => SymbolPreviewVM.InitializeAsync());

                                    SignPreviewDisplayed = true;
                                }
                           }
                           return;
                        }
                    }
                }

                // Reached when no single feature with attributes is loaded.
                SignsGridDisplayed = false;
                SignPreviewDisplayed = false;
            }
            catch(Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                SignsGridDisplayed = false;
                SignPreviewDisplayed = false;
            }
        }
        /// <summary>
        /// Copies the panels' ToString() text into the cached procedural layer's matching CGA
        /// attributes, only for the flagged sides, then rebuilds the preview from _SymbolRef. The
        /// layer is part of _SymbolRef's symbol, so the rebuilt preview shows the new values.
        /// Nothing happens until InitializeSymbolPreview has cached a symbol.
        /// </summary>
        private async Task UpdatePreview(bool blnUpdateFront, bool blnUpdateBack)
        {
            if (_SymbolRef != null)
            {
                if (_ProceduralSymbolLayer.Attributes != null)
                {
                    foreach (CIMCGAAttribute at in _ProceduralSymbolLayer.Attributes)
                    {
                        // & evaluates both operands; the outcome is the same as && here.
                        if ((at.Name == "AIRPORTSIGNMSGFRONT") & blnUpdateFront)
                        {
                            at.Value = _signsFront.ToString();
                        }
                        if ((at.Name == "AIRPORTSIGNMSGBACK") & blnUpdateBack)
                        {
                            at.Value = _signsBack.ToString();
                        }
                    }
                }
                await SymbolPreviewVM.InitAsync(null, StyleItemType.ProceduralSymbol, ArcGIS.Core.CIM.MapViewingMode.SceneGlobal, new List<CIMSymbolReference> { _SymbolRef });

                Utilities.Utils.NonAwaitCall(() => SymbolPreviewVM.InitializeAsync());

                SignPreviewDisplayed = true;
            }
        }
        /// <summary>
        /// Looks for a procedural layer only when the layer uses a simple renderer whose symbol is
        /// a multilayer symbol. Any other renderer leaves _SymbolRef null, so the lookup runs again
        /// on the next load. Each procedural layer found overwrites the cached one, so the last one
        /// in SymbolLayers is kept.
        /// </summary>
        private async Task InitializeSymbolPreview()
        {
            if (_SymbolRef == null)
            {
                //Get the procedural symbol layer of the feature layer's renderer

                FeatureLayer ipFLayer = Inspector.MapMember as FeatureLayer;

                CIMRenderer ipRenderer = null;

                if (ipFLayer != null)
                {
                    ipRenderer = await ipFLayer.GetRendererAsync();
                }

                if (ipRenderer != null)
                {
                    CIMSimpleRenderer cs = ipRenderer as CIMSimpleRenderer;

                    CIMSymbolReference symbolRef = null;

                    if (cs != null)
                    {
                        symbolRef = cs.Symbol;
                    }

                    IRulePackageAttribute ipFrontRPA = null;
                    IRulePackageAttribute ipBackRPA = null;

                    //Check if cs reference has a multilayer symbol.
                    if (symbolRef != null)
                    {
                        CIMMultiLayerSymbol cmls = symbolRef.Symbol as CIMMultiLayerSymbol;

                        //If multilayer break down each symbol layer in the multilayer checking for procedural symbols
                        if (cmls != null)
                        {
                            foreach (CIMSymbolLayer cml in cmls.SymbolLayers)
                            {
                                //If procedural symbol get more details.
                                CIMProceduralSymbolLayer cpsl = cml as CIMProceduralSymbolLayer;
                                if (cpsl != null)
                                {
                                    //Check if the layer in question has the attributes we are interested in
                                    CIMCGAAttribute[] symbolAttrs = cpsl.Attributes;
                                    // Only string-typed attributes with these exact names count as
                                    // found.
                                    bool blnBackFound = false;
                                    bool blnFrontFound = false;

                                    if (symbolAttrs != null)
                                    {
                                        foreach (CIMCGAAttribute cgaAttr in symbolAttrs)
                                        {
                                            if (cgaAttr.Name == "AIRPORTSIGNMSGFRONT" && cgaAttr.CGAAttributeType == CGAAttributeType.String)
                                            {
                                                blnFrontFound = true;
                                            }
                                            if (cgaAttr.Name == "AIRPORTSIGNMSGBACK" && cgaAttr.CGAAttributeType == CGAAttributeType.String)
                                            {
                                                blnBackFound = true;
                                            }
                                        }
                                    }
                                    //If neither is found add in attributes for these from the rule package
                                    if (!blnBackFound && !blnFrontFound)
                                    {
                                        var attr = await SymbolUtil.GetUIPropsFromProcSymLayerAsync(cpsl);

                                        if (attr != null && attr.Item2 != null)
                                        {
                                            foreach (IRulePackageAttribute ipRPA in attr.Item2)
                                            {
                                                if (ipRPA.GetIsHidden() == false)
                                                {
                                                    string strName = ipRPA.GetName();
                                                    // Rule package names are upper-cased before
                                                    // comparing, and hidden attributes are skipped.
                                                    if (strName.ToUpper() == "AIRPORTSIGNMSGFRONT")
                                                    {
                                                        ipFrontRPA = ipRPA;
                                                    }
                                                    else if (strName.ToUpper() == "AIRPORTSIGNMSGBACK")
                                                    {
                                                        ipBackRPA = ipRPA;
                                                    }
                                                }
                                            }
                                        }
                                        CIMCGAAttribute tmpcCgaAttr = null;
                                        // Added attributes start from the panels' SignText, while
                                        // UpdatePreview later writes ToString(). Example: with two
                                        // unrelated attributes and both names in the rule package,
                                        // the array grows to three with the front attribute, then
                                        // to four with the back attribute last.
                                        if (!blnFrontFound && (ipFrontRPA != null))
                                        {
                                            // When the layer has no attributes, a one-element
                                            // array is created and assigned directly, so the back
                                            // branch below appends to it instead of creating
                                            // another.
                                            if (symbolAttrs == null)
                                            {
                                                cpsl.Attributes = new CIMCGAAttribute[]
                                                {
                                                        new CIMCGAAttribute() { Name = ipFrontRPA.GetName(), CGAAttributeType = (CGAAttributeType)ipFrontRPA.GetType(), Value=_signsFront.SignText },
                                                };

                                                symbolAttrs = cpsl.Attributes;
                                            }
                                            else
                                            {
                                                // Array.Resize allocates a new array and copies the
                                                // old entries, so cpsl.Attributes still refers to
                                                // the old array until it is assigned below.
                                                Array.Resize(ref symbolAttrs, symbolAttrs.GetLength(0) + 1);
                                                tmpcCgaAttr = new CIMCGAAttribute() { Name = ipFrontRPA.GetName(), CGAAttributeType = (CGAAttributeType)ipFrontRPA.GetType(), Value = _signsFront.SignText };

                                                symbolAttrs.SetValue(tmpcCgaAttr, symbolAttrs.GetUpperBound(0));
                                            }
                                        }
                                        if (!blnBackFound && (ipBackRPA != null))
                                        {
                                            if (symbolAttrs == null)
                                            {
                                                cpsl.Attributes = new CIMCGAAttribute[]
                                                {
                                                    new CIMCGAAttribute() { Name = ipBackRPA.GetName(), CGAAttributeType = (CGAAttributeType)ipBackRPA.GetType(), Value = _signsBack.SignText },
                                                };
                                                symbolAttrs = cpsl.Attributes;
                                            }
                                            else
                                            {
                                                Array.Resize(ref symbolAttrs, symbolAttrs.GetLength(0) + 1);
                                                tmpcCgaAttr = new CIMCGAAttribute() { Name = ipBackRPA.GetName(), CGAAttributeType = (CGAAttributeType)ipBackRPA.GetType(), Value = _signsBack.SignText };

                                                symbolAttrs.SetValue(tmpcCgaAttr, symbolAttrs.GetUpperBound(0));
                                            }
                                        }
                                    }
                                    // This assignment is what makes appended attributes reach the
                                    // symbol layer after the local array was resized.
                                    cpsl.Attributes = symbolAttrs;
                                    _ProceduralSymbolLayer = cpsl;
                                    // symbolRef contains cpsl itself, so later edits to
                                    // _ProceduralSymbolLayer.Attributes show in previews built
                                    // from _SymbolRef.
                                    _SymbolRef = symbolRef;

                                    SignPreviewDisplayed = true;
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Both panel properties are null until OpenAsync has run InitializeAsync.
        /// </summary>
        public SignsViewModel FrontSign => _signsFront;
        public SignsViewModel BackSign => _signsBack;
        /// <summary>
        /// SetProperty raises change notification so bound views can show or hide the grid.
        /// </summary>
        public bool SignsGridDisplayed 
        {
            get => _signsGridVisible;
            set => SetProperty(ref _signsGridVisible, value);
        }
        public bool SignPreviewDisplayed
        {
            get => _signPreviewDispalyed;
            set => SetProperty(ref _signPreviewDispalyed, value);
        }

        /// <summary>
        /// Created lazily in UpdateSignPanels and disposed in Dispose.
        /// </summary>
        public SymbolPreviewViewModel SymbolPreviewVM
        {
            get => _symbolPreviewVM;
            set => SetProperty(ref _symbolPreviewVM, value);
        }

        #endregion Public Properties
    }
}
