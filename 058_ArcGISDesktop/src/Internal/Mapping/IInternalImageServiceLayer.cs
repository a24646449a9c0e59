/*
 * Extends the basic raster layer contract with image service details: service cache, tiles-only
 * and rendering-rule flags, service info as native property sets, the mosaic rule, compression,
 * and the catalog table with its selection by ids. Implementers must also supply every
 * IInternalBasicRasterLayer member.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalImageServiceLayer : IInternalBasicRasterLayer
	{
		bool Selectable { get; }

		bool SourceServiceHasCache { get; }

		bool SourceServiceIsTilesOnly { get; }

		bool IsRenderingRuleApplied { get; }

		bool DownloadEnabled { get; }

		INativePropertySet GetServiceInfo();

		Task<INativePropertySet> GetImageServiceInfoAsync();

		Task<CIMMosaicRule> GetMosaicRuleAsync();

		Task SetMosaicRuleAsync(CIMMosaicRule mosaicRule);

		/// <summary>
		/// The tuple mirrors the compression string and quality int that SetCompressionAsync takes.
		/// </summary>
		Task<Tuple<string, int>> GetCompressionInfoAsync();

		Task SetCompressionAsync(string compression, int quality);

		Task UseServiceCacheAsync(bool yes);

		Task<long[]> GetCatalogSelectionAsync();

		Task SetCatalogSelectionAsync(long[] oids);

		Task<FieldDescription[]> GetCatalogFieldInfosAsync();

		Task<ArcGIS.Core.Data.Table> GetCatalogAsync();
	}
}
