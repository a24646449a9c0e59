/*
 * Immutable records that carry a terrain wizard's choices: name, optional feature dataset,
 * creation settings, pyramid levels and source feature classes, bundled by the last record.
 */
using System.Collections.Immutable;
using ArcGIS.Core.Data.Analyst3D;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard;

internal record TerrainPyramidLevelDefinition(double PyramidLevelResolution, ulong ReferenceScale);

internal record TerrainFeatureRow(string InFeature, string HeightField, TerrainSurfaceFeatureType SfType, int Group, double MinResolution, double MaxResolution, bool IsOverview, bool ShouldEmbed, string EmbedName, string EmbedFields, bool IsAnchor);

/// <summary>
/// Only AveragePointSpacing must be given; without other arguments it uses window-size pyramids and
/// Delaunay triangulation.
/// </summary>
internal record CreateTerrainParameters(double AveragePointSpacing, long? MaxOverviewSize = null, TerrainPyramidType PyramidType = TerrainPyramidType.WindowSize, TerrainWindowSizeMethod WindowSizeMethod = default, TerrainZThresholdStrategy? SecondaryThinningMethod = null, double? SecondaryThinningThreshold = null, TriangulationMethod TriangulationMethod = TriangulationMethod.Delaunay);

/// <summary>
/// Record equality compares the ImmutableList members by reference, so equal contents in separate
/// lists don't make two parameter sets equal.
/// </summary>
internal record TerrainWizardParameters(string TerrainDatasetName, string? ContainingFeatureDataset, CreateTerrainParameters TerrainProperties, ImmutableList<TerrainPyramidLevelDefinition> PyramidLevels, ImmutableList<TerrainFeatureRow> TerrainFeatureClasses);
