/*
 * Describes one table for SQL generation by its name, alias, fields, indexes and optional geometry
 * storage. Alias defaults to an empty string and Indexes to an empty array, so neither starts out
 * null.
 */
using System;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes;

namespace ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.SqlGeneration;

public sealed class Table
{
    public required string Name { get; set; }

    public string Alias { get; set; } = string.Empty;

    public mitaDorStorage? GeometryStorage { get; set; }

    public FieldIndex[] Indexes { get; set; } = Array.Empty<FieldIndex>();

    public required Field[] Fields { get; set; }
}
