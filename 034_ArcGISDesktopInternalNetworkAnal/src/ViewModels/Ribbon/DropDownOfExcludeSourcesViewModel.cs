/*
 * Offers the active network dataset's edge sources as toggle items for excluding sources from
 * service-area polygons. RefillItems asks QueryCandidateSources for the edge sources, turns each
 * one into an item view model through its factory, and sorts the items by name, ignoring case.
 * QueryAnalysisEncodedNames returns the stored encoded setting, or an empty array when the setting
 * is null or empty. CanShowItems needs the support flag, and with few edge sources it also looks
 * at the decoded setting. OnUpdate copies CanShowItems into Enabled unless solver properties are
 * being refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

public sealed class DropDownOfExcludeSourcesViewModel : DropDownOfNamedToggleItemViewModelBase<ExcludeFromPolygonsEdgeSourceItemViewModel>
{
    #region Constructor

    public DropDownOfExcludeSourcesViewModel() : base(NAPropertyType.ServiceArea_PolygonExcludeEdgeSourcesEncodedNames)
    { }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // While solver properties are being refreshed, Enabled keeps its previous value instead of
        // being recomputed from half-updated state.
        if (NetworkAnalysisTransportationModule.AnalysisContext.RefreshingSolverProps)
        {
            return;
        }

        Enabled = CanShowItems;
    }

    protected internal override void RefillItems()
    {
        // The list is cleared first so that repeated refills replace the items rather than append
        // duplicates.
        Items.Clear();

        NDXBasicSource[] ndxSources = QueryCandidateSources();

        var list = new List<ExcludeFromPolygonsEdgeSourceItemViewModel>();
        foreach (var ndxSrc in ndxSources)
        {
            // The factory returns null for unnamed or non-edge sources. The query keeps edges
            // only; an edge with an empty name gives null and is skipped.
            var vm = ExcludeFromPolygonsEdgeSourceItemViewModel.ExcludeFromPolygonsEdgeSourceItemViewModelFactory(ndxSrc, null, false);
            if (vm != null)
                list.Add(vm);
        }

        //alphabetical sort names
        list.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.InvariantCultureIgnoreCase));

        Items.AddRange(list);
    }

    protected internal override string[] QueryAnalysisEncodedNames()
    {
        string[] al = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties.PolygonExcludeEdgeSourcesEncodedNames;
        if (al == null || al.Length == 0)
        {
            return Array.Empty<string>();
        }
        return al;
    }

    public override bool CanShowItems
    {
        get
        {
            NDXSchemaProperties props = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties;
            NAServiceAreaProperties context = NetworkAnalysisTransportationModule.AnalysisContext.NAServiceAreaProperties;

            bool show = context.SupportsPolygonExcludeEdgeSourcesEncodedNames;
            if (show)
            {
                // With zero or one edge source there is nothing to choose, so the drop-down shows
                // only when the stored setting already records additions or removals; for example,
                // one source and no added or removed ids hides it.
                if (QueryCandidateSources().Length <= 1)
                {
                    NAStringExtensions.ToggleItemStateFlagUtility.Decode(context.PolygonExcludeEdgeSourcesEncodedNames, out _, out var addedIds, out var removedIds, out _);
                    show = addedIds.Length > 0 || removedIds.Length > 0;
                }
            }

            return show;
        }
    }
    #endregion

    #region private helper functions

    private NDXBasicSource[] QueryCandidateSources()
    {
        // If the schema has no Sources collection, el is null and the method returns an empty
        // array, so callers can always read Length.
        var el = NetworkAnalysisTransportationModule.AnalysisContext.ActiveNDXSchemaProperties.Sources?
            .Where(s => s.ElementType == NDElementType.Edge).ToArray();
        return el ?? Array.Empty<NDXBasicSource>();
    }

    #endregion
}
