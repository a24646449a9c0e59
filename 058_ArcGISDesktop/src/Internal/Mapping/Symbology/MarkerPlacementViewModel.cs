/*
 * Presents the settings of one CIM marker placement as a list of editable generic properties,
 * choosing the list by the placement's exact runtime type. The constructor stores the parent layer
 * view model and the placement, then BuildProperties creates one GenericProperty per placement
 * member, names that member by string, and adds enable rules between properties. Each property
 * then receives this view model as its read-only parent. Once the list exists, a
 * LayerOverrideHelper is created and handed to every property. Unit changes are passed down to
 * each property, and real-world size queries go up to the parent layer view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Models.Utilities;
using LocalRes = ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    /// <summary>
    /// Acts as the unit handler for its properties: it relays unit changes downward and answers the
    /// real-world sizing question by asking the parent layer view model.
    /// </summary>
    public class MarkerPlacementViewModel : ReadOnlyViewModelBase, IUnitHandler
    {
        /// <summary>
        /// The order of steps matters: the parent and placement are stored first because
        /// BuildProperties reads both. The override helper is created only after the list exists,
        /// so the loop below can hand it to each property. A null placement leaves Properties null,
        /// but the helper is still created, with a null placement.
        /// </summary>
        public MarkerPlacementViewModel(CIMMarkerPlacement placement, SymbolLayerViewModel parentLayerVM, SymbolOverrideHelper symbolOverrideHelper)
        {
            // Assigned before BuildProperties because the Is3DContext enable rules built there
            // capture this field in their lambdas.
            _parentLayerVM = parentLayerVM;
            // Must be set before BuildProperties runs, since its runtime type picks which property
            // list is built.
            Placement = placement;

            BuildProperties();
            // Built from the caller's SymbolOverrideHelper together with this placement and the
            // parent layer, so that overrides apply to the same object the properties edit.
            LayerOverrideHelper = new LayerOverrideHelper(symbolOverrideHelper, placement, parentLayerVM);

            // give the override helper to the list of properties
            if (Properties != null)
            {
                // Every property gets the same helper instance. The null check above covers a null
                // placement and any placement type that BuildProperties does not match.
                foreach (IGenericProperty item in Properties)
                {
                    item.SetOverrideHelper(LayerOverrideHelper);
                }
            }
        }

        #region Properties
        /// <summary>
        /// Parent symbol layer view model. It supplies Is3DContext for the enable rules, answers
        /// UseRealWorldForSizes, and receives UpdateSymbolLayer calls.
        /// </summary>
        private SymbolLayerViewModel _parentLayerVM;

        /// <summary>
        /// Backing field for LayerOverrideHelper, which is assigned once in the constructor through
        /// its private setter.
        /// </summary>
        private LayerOverrideHelper _layerOverrideHelper;
        /// <summary>
        /// Override helper shared by all properties in Properties. Its setter goes through
        /// SetProperty, which is passed a lambda that names this property.
        /// </summary>
        public LayerOverrideHelper LayerOverrideHelper
        {
            get => _layerOverrideHelper;
            private set => SetProperty(ref _layerOverrideHelper, value, () => LayerOverrideHelper);
        }

        /// <summary>
        /// Passes the update flag to the parent layer's UpdateSymbolLayer. It does nothing when
        /// there is no parent.
        /// </summary>
        protected void UpdateParent(bool update)
        {
            _parentLayerVM?.UpdateSymbolLayer(update);
        }

        /// <summary>
        /// The CIM placement that every property reads and writes by member name, except the two
        /// inside-polygon entries that bind to this view model.
        /// </summary>
        public CIMMarkerPlacement Placement { get; protected set; }
        /// <summary>
        /// Stays null when the placement is null or its type matches none of the branches in
        /// BuildProperties. Every loop over it checks for null first.
        /// </summary>
        public List<IGenericProperty> Properties { get; protected set; }
        #endregion

        #region Private

        /// <summary>
        /// Uses exact type checks (GetType() == typeof(...)), so a subclass of a listed placement
        /// type matches no branch and leaves Properties null. Each GenericProperty gets this view
        /// model as owner, an editor kind, a localized label, the object to bind to, and the member
        /// name as a string. That string has to match a member of the bound object exactly, because
        /// nothing else links them.
        /// </summary>
        private void BuildProperties()
        {
            // With no placement there is nothing to bind, so Properties stays null and the later
            // SetReadOnlyParent loop is skipped.
            if (Placement is null)
            {
                return;
            }

            // test for specialized placement types
            if (Placement.GetType() == typeof(CIMMarkerPlacementAlongLineSameSize))
            {
                // Same-size markers along a line. The list has seven entries and is created with a
                // capacity of seven. Endings offers the items in Util.PlacementEndingsItems.
                Properties = new(7)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<double[]>(this, PropertyType.Dash, LocalRes.SymbolRes.PlacementTemplate, Placement, "PlacementTemplate"),
                    new GenericProperty<PlacementEndings>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Endings, Placement, "Endings")
                        { Values = Util.PlacementEndingsItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.CustomOffset, Placement, "CustomEndingOffset"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.Offset, Placement, "OffsetAlongLine")
                };

                // KeepUpright is enabled only while AngleToLine is true. The lambda receives
                // AngleToLine's current value as an object and casts it to bool.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // A second enable rule on KeepUpright, this time driven by the parent layer's
                // Is3DContext. It yields false whenever the layer is in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
                // For example, Endings = Custom enables both OffsetAlongLine and
                // CustomEndingOffset, and Endings = NoConstraint enables only OffsetAlongLine. Any
                // other value disables both. The comparison uses Equals on the boxed enum value.
                GenericProperty<double>.GetProperty(Properties, Placement, "OffsetAlongLine")
                    .SetIsEnabledProperty(Placement, "Endings", o => o.Equals(PlacementEndings.Custom) || o.Equals(PlacementEndings.NoConstraint));
                GenericProperty<double>.GetProperty(Properties, Placement, "CustomEndingOffset")
                    .SetIsEnabledProperty(Placement, "Endings", o => o.Equals(PlacementEndings.Custom));
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAlongLineRandomSize))
            {
                // Random-size markers along a line. The list matches the same-size case plus
                // Randomization and Seed, giving nine entries. Seed cannot go below zero. The
                // enable rules are the same as in the same-size case.
                Properties = new(9)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<PlacementRandomlyAlongLineRandomization>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Randomization, Placement, "Randomization")
                        { Values = Util.AlongLineRandomizationItems },
                    new GenericProperty<double[]>(this, PropertyType.Dash, LocalRes.SymbolRes.PlacementTemplate, Placement, "PlacementTemplate"),
                    new GenericProperty<PlacementEndings>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Endings, Placement, "Endings")
                        { Values = Util.PlacementEndingsItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.CustomOffset, Placement, "CustomEndingOffset"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.Offset, Placement, "OffsetAlongLine"),
                    new GenericProperty<int>(this, PropertyType.Seed, LocalRes.SymbolRes.SeedValue, Placement, "Seed") { MinValue = 0 }
                };

                // As in the same-size case, KeepUpright depends on AngleToLine being true.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // In a 3D context, KeepUpright is disabled.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
                // OffsetAlongLine is enabled under Custom or NoConstraint endings. Only Custom
                // enables CustomEndingOffset.
                GenericProperty<double>.GetProperty(Properties, Placement, "OffsetAlongLine")
                    .SetIsEnabledProperty(Placement, "Endings", o => o.Equals(PlacementEndings.Custom) || o.Equals(PlacementEndings.NoConstraint));
                GenericProperty<double>.GetProperty(Properties, Placement, "CustomEndingOffset")
                    .SetIsEnabledProperty(Placement, "Endings", o => o.Equals(PlacementEndings.Custom));
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAlongLineVariableSize))
            {
                // Variable-size markers along a line, with thirteen entries. Both zoom values are
                // limited to 10 and change in steps of 0.1. NumberOfSizes must be at least 1.
                // Endings and ControlPointPlacement both offer the variable-endings item list
                // instead of the general endings list.
                Properties = new(13)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<double[]>(this, PropertyType.Dash, LocalRes.SymbolRes.PlacementTemplate, Placement, "PlacementTemplate"),
                    new GenericProperty<double>(this, PropertyType.PositiveDouble, LocalRes.SymbolRes.MinimumZoom, Placement, "MinZoom"){ MaxValue = 10, StepValue = .1},
                    new GenericProperty<double>(this, PropertyType.PositiveDouble, LocalRes.SymbolRes.MaximumZoom, Placement, "MaxZoom"){ MaxValue = 10, StepValue = .1},
                    new GenericProperty<int>(this, PropertyType.Integer, LocalRes.SymbolRes.SizeCount, Placement, "NumberOfSizes") { MinValue = 1},
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.MaxRandomOffset, Placement, "MaxRandomOffset"),
                    new GenericProperty<SizeVariationMethod>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Method, Placement, "VariationMethod")
                        { Values = Util.SizeVariationMethodItems },
                    new GenericProperty<PlacementEndings>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Endings, Placement, "Endings")
                        { Values = Util.PlacementVariableEndingsItems },
                    new GenericProperty<PlacementEndings>(this, PropertyType.Enumerator, LocalRes.SymbolRes.ControlPoints, Placement, "ControlPointPlacement")
                        { Values = Util.PlacementVariableEndingsItems },
                    new GenericProperty<int>(this, PropertyType.Seed, LocalRes.SymbolRes.SeedValue, Placement, "Seed") { MinValue = 0 }
                    };

                // As in the other line placements, KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled when the parent layer is in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
                // Seed is enabled only when VariationMethod is Random. Any other method value
                // disables it, because the random seed has no effect then.
                GenericProperty<int>.GetProperty(Properties, Placement, "Seed")
                    .SetIsEnabledProperty(Placement, "VariationMethod", o => o.Equals(SizeVariationMethod.Random));
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAroundPolygon))
            {
                // Markers around a polygon, with three entries and no enable rules. Here Offset is
                // labelled as the offset from the edge, not a perpendicular offset.
                Properties = new(3)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<PlacementAroundPolygonPosition>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Position, Placement, "Position")
                        { Values = Util.PlacementAroundPolygonPositionItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.OffsetFromEdge, Placement, "Offset")
                };
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAtExtremities))
            {
                // Markers at line extremities, with six entries. ExtremityPlacement offers its own
                // enum item list. Only the two KeepUpright rules are added.
                Properties = new(6)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<ExtremityPlacement>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Extremities, Placement, "ExtremityPlacement")
                        { Values = Util.ExtremityPlacementItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.Offset, Placement, "OffsetAlongLine")
                    };

                // KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementOnLine))
            {
                // Markers at one position on a line, with six entries. StartPointOffset uses the
                // generic Offset label, and RelativeTo sets what that offset is measured from.
                Properties = new(6)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<PlacementOnLineRelativeTo>(this, PropertyType.Enumerator, LocalRes.SymbolRes.RelativeTo, Placement, "RelativeTo")
                        { Values = Util.PlacementOnLineRelativeToItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.Offset, Placement, "StartPointOffset")             
                    };

                // KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementOnVertices))
            {
                // Markers on vertices, with seven entries. Three independent booleans select
                // control points, end points and regular vertices. No rule links those three to
                // each other.
                Properties = new(7)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.OnControlPoints, Placement, "PlaceOnControlPoints"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.OnExtremities, Placement, "PlaceOnEndPoints"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.OnRegularVertices, Placement, "PlaceOnRegularVertices") 
                };

                // KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAtRatioPositions))
            {
                // Markers at ratio positions, with eight entries. PositionArray is a double array
                // shown with the Dash editor, the same editor used for placement templates.
                Properties = new(8)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.BeginPosition, Placement, "BeginPosition"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.EndPosition, Placement, "EndPosition"),
                    new GenericProperty<double[]>(this, PropertyType.Dash, LocalRes.SymbolRes.Positions, Placement , "PositionArray"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.FlipFirst, Placement, "FlipFirst")
                };

                // KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementAtMeasuredUnits))
            {
                // Markers at measured units, with seven entries. Interval uses the positive-double
                // editor. SkipMarkerRate is a plain integer with no minimum set here.
                Properties = new(7)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.AngleToLine, Placement, "AngleToLine"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.KeepUpright, Placement, "KeepUpright"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.PerpendicularOffset, Placement, "Offset"),
                    new GenericProperty<double>(this, PropertyType.PositiveDouble, LocalRes.SymbolRes.Interval, Placement, "Interval"),
                    new GenericProperty<int>(this, PropertyType.Integer, LocalRes.SymbolRes.SkipMarkerRate, Placement, "SkipMarkerRate"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlaceAtExtremities, Placement, "PlaceAtExtremities")
                };

                // KeepUpright depends on AngleToLine.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(Placement, "AngleToLine", o => (bool)o);
                // KeepUpright is disabled in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "KeepUpright")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementPolygonCenter))
            {
                // A single marker at a polygon center, with five entries. It has no angle or
                // upright settings, so only the clipping rule below applies.
                Properties = new(5)
                {
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.PlacePerPart, Placement, "PlacePerPart"),
                    new GenericProperty<PlacementPolygonCenterMethod>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Method, Placement, "Method")
                        { Values =Util.PlacementPolygonCenterMethodItems },
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.OffsetX, Placement, "OffsetX"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.OffsetY, Placement, "OffsetY"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.ClipMarkerToBoundary, Placement, "ClipAtBoundary")
                };

                // ClipAtBoundary is disabled whenever the parent layer is in a 3D context.
                GenericProperty<bool>.GetProperty(Properties, Placement, "ClipAtBoundary")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }
            else if (Placement.GetType() == typeof(CIMMarkerPlacementInsidePolygon))
            {
                // Markers filling a polygon interior, with ten entries. Unlike every other entry,
                // GridType and Randomness are bound to this view model and not to Placement, so
                // their member names are looked up on this class. Randomness uses the Percent
                // editor and Seed has a minimum of zero.
                Properties = new(10)
                {
                    new GenericProperty<PlacementGridType>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Position, this, "GridType")
                        { Values = Util.MakerPatternFillPlacementItems },
                    new GenericProperty<double>(this, PropertyType.Percent, LocalRes.SymbolRes.Randomness, this, "Randomness"),
                    new GenericProperty<PlacementClip>(this, PropertyType.Enumerator, LocalRes.SymbolRes.Clipping, Placement, "Clipping")
                        { Values = Util.MarkerPatternFillClipItems },
                    new GenericProperty<double>(this, PropertyType.PositiveDoubleWithUnits, LocalRes.SymbolRes.XStep, Placement, "StepX"),
                    new GenericProperty<double>(this, PropertyType.PositiveDoubleWithUnits, LocalRes.SymbolRes.YStep, Placement, "StepY"),
                    new GenericProperty<double>(this, PropertyType.Angle, LocalRes.SymbolRes.GridAngle, Placement, "GridAngle"),
                    new GenericProperty<bool>(this, PropertyType.Boolean, LocalRes.SymbolRes.ShiftOddRows, Placement, "ShiftOddRows"),
                    new GenericProperty<int>(this, PropertyType.Seed, LocalRes.SymbolRes.SeedValue, Placement, "Seed"){ MinValue = 0},
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.OffsetX, Placement, "OffsetX"),
                    new GenericProperty<double>(this, PropertyType.SignedDoubleWithUnits, LocalRes.SymbolRes.OffsetY, Placement, "OffsetY"),
                };

                // Clipping is disabled in a 3D context. Both the generic type and the member name
                // must match the Clipping entry above for the lookup to find it.
                GenericProperty<PlacementClip>.GetProperty(Properties, Placement, "Clipping")
                    .SetIsEnabledProperty(_parentLayerVM, "Is3DContext", o => !_parentLayerVM.Is3DContext);
            }

            // Runs only when one of the branches built a list. Every property gets this view model
            // as its read-only parent.
            if (Properties != null)
            {
                foreach (IGenericProperty item in Properties)
                {
                    item.SetReadOnlyParent(this);
                }
            }
        }

        #endregion

        #region IUnitHandler
        /// <summary>
        /// Sends a unit change to every property, so any value that carries units can refresh. Each
        /// item is cast to IUnitHandler before the call.
        /// </summary>
        public void UnitChanged()
        {
            if (Properties != null)
            {
                foreach (IGenericProperty item in Properties)
                {
                    (item as IUnitHandler).UnitChanged();
                }
            }
        }

        /// <summary>
        /// Returns null when there is no parent layer view model. Otherwise it returns the parent's
        /// answer unchanged, so every property asking through this view model gets the layer's
        /// setting.
        /// </summary>
        public bool? UseRealWorldForSizes()
        {
            return _parentLayerVM?.UseRealWorldForSizes();
        }
        #endregion
    }
}
