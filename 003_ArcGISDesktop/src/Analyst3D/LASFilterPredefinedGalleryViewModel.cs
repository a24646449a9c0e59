using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Analyst3D
{
	class LASFilterPredefinedGalleryItem : GalleryItem
	{
		public LASFilterPredefinedGalleryItem(LasPointFilterChoice predefinedType) :
			base(SurfaceLayerUtils.LASFilterPredefinedString(predefinedType, false),
				 SurfaceLayerUtils.LASFilterPredefinedIcon(predefinedType),
				 SurfaceLayerUtils.LASFilterPredefinedString(predefinedType, true), "")
		{
			PredefinedType = predefinedType;

		}
		public LasPointFilterChoice PredefinedType { get; protected set; }
	}

	class LASFilterPredefinedGalleryViewModel : Gallery
	{
		public LASFilterPredefinedGalleryViewModel() : base()
		{
			// SelectedIndex is set by casting the matched choice, so these items must be added in
			// the enum's numeric order.
			Add(new LASFilterPredefinedGalleryItem(LasPointFilterChoice.allPoints));
			Add(new LASFilterPredefinedGalleryItem(LasPointFilterChoice.ground));
			Add(new LASFilterPredefinedGalleryItem(LasPointFilterChoice.nonGround));
			Add(new LASFilterPredefinedGalleryItem(LasPointFilterChoice.firstReturnPoints));
		}

		/// <summary>
		/// figure out which predefined filter has been selected from the user-specified filter
		/// </summary>
		private async Task<LasPointFilterChoice> GetActivePredefinedFilterIndex()
		{
			LasPointFilterChoice activePredefinedFilterIndex = LasPointFilterChoice.none;
			LasFilter lasFilter = await SurfaceLayerUtils.CurrentLasPointFilter();
			if (lasFilter == null)
				return LasPointFilterChoice.none;

			// A null code or return list counts as empty.
			var classCodesInFilter = lasFilter.ClassCodes?.ToList() ?? new List<int>();
			var returnsInFilter = lasFilter.Returns?.ToList() ?? new List<int>();
			// Only a ClassFlags value of 23, with the sign bit masked off, can match a preset; any
			// other value means a custom filter.
			if ((lasFilter.ClassFlags & int.MaxValue) != 23)
				return LasPointFilterChoice.none;	 // some other non-predefined filter selection has been made


			// with 23 set for the classflags this may be one of the 4 predefined filters
			int cClassCodesInFilter = classCodesInFilter.Count();
			int cReturnsInFilter = returnsInFilter.Count();
			// values for LAS 1.0 for lasFileVersion and lasFilePointDataRecordFormat
			// get info about what distinct class codes and filters are in the active LAS dataset if possible
			int lasFileVersion = 10;
			int lasFilePointDataRecordFormat = 0;
			bool hasUpToDateStatistics = false;
			int[] aClassCodesInLAS = null;
			// Dataset statistics are read only when class codes alone decide the match.
			if (cReturnsInFilter == 0 && cClassCodesInFilter > 0) // no return filter so possible one of the 3 filters based on class code, but need to check
			{
				MapViewInternal mapView = Analyst3DModule.MappingInternal.ActiveMapView;
				if (mapView?.Map is { URI.Length: >= 1 } &&
					Analyst3DModule.MappingInternal.ActiveTOC.MostRecentlySelectedLayer?.URI is { } uri)
				{
					try
					{
						var lasStatsAndFilter = await Analyst3DModule.Analyst3DService.GetLASStatsAndFilter(uri);
						aClassCodesInLAS = lasStatsAndFilter.Item1;
						var aInfo = lasStatsAndFilter.Item6;
						if (aInfo != null)
						{
							int major = aInfo[0];
							int minor = aInfo[1];
							int lasPointFormat = aInfo[2];
							if (major > 0)
								lasFileVersion = major * 10 + minor;
							lasFilePointDataRecordFormat = lasPointFormat;
							bool hasUpToDate = aInfo[3] != 0;
							hasUpToDateStatistics = hasUpToDate; 
						}
					}
					catch (COMException ex)
					{
						throw Analyst3DModule.Translate(ex);
					}
				}
			}

			// A return filter can only match firstReturnPoints, and only with the single return
			// value 1 and no class codes.
			if (cReturnsInFilter == 0) // no return filter so possible one of the 3 filters based on class code, but need to check
			{
				bool setHasGroundClass = classCodesInFilter.Contains(2);
				bool setHasWaterClass = classCodesInFilter.Contains(8);
				bool lasiHasGroundClass = false;
				bool lasiHasWaterClass = false;
				// Statistics that are not up to date are ignored, as if the dataset had none.
				List<int> classCodesInLAS = hasUpToDateStatistics && aClassCodesInLAS != null ? aClassCodesInLAS.ToList() : new List<int>();
				if (hasUpToDateStatistics)
				{
					lasiHasGroundClass = classCodesInLAS.Contains(2);
					lasiHasWaterClass = classCodesInLAS.Contains(8);
				}
				// figure out the test for ground
				bool onClassTest = false;
				if (hasUpToDateStatistics)
				{
					// With statistics, ground matches when the filter holds exactly those of codes
					// 2 and 8 that the dataset contains.
					int cFilterCodes = (lasiHasGroundClass ? 1 : 0) + (lasiHasWaterClass ? 1 : 0);
					if (cClassCodesInFilter == cFilterCodes)
					{
						onClassTest = true;
						if (lasiHasGroundClass && !setHasGroundClass)
							onClassTest = false;
						if (lasiHasWaterClass && !setHasWaterClass)
							onClassTest = false;
					}
				}
				// no stats so just check against both class codes
				else
					onClassTest = (cClassCodesInFilter == 2) && setHasGroundClass && setHasWaterClass;


				// The empty class-code check must come first, because onClassTest can also be true
				// when the filter is empty.
				if (cClassCodesInFilter == 0)
					activePredefinedFilterIndex = LasPointFilterChoice.allPoints;
				else if (onClassTest)
					activePredefinedFilterIndex = LasPointFilterChoice.ground;
				else
				{
					int twoPow5minus1 = 31;
					// Version 1.0, and 1.4 with point formats 6 to 10, allow 255 class codes;
					// other versions allow 31.
					if (lasFileVersion == 10 || (lasFileVersion == 14 && (lasFilePointDataRecordFormat >= 6 && lasFilePointDataRecordFormat <= 10)))
						twoPow5minus1 = 255; // 2^8-1
					// Without statistics, non-ground needs a filter holding every code but one,
					// e.g. 255-1 = 254 codes.
					int notGroundCount = twoPow5minus1 - 1; // one full set of codes minus ground
					if (hasUpToDateStatistics)
					{
						if (aClassCodesInLAS == null)
							notGroundCount = 0;
						else
						{
							// With statistics, non-ground needs every code the dataset holds
							// except 2 and 8, e.g. {1,2,6,8} gives 2.
							notGroundCount = classCodesInLAS.Count();
							if (lasiHasGroundClass) // not count ground class
								notGroundCount--;
							if (lasiHasWaterClass)
								notGroundCount--;
						}
					}
					if (cClassCodesInFilter == notGroundCount && !setHasGroundClass && !setHasWaterClass) 
						activePredefinedFilterIndex = LasPointFilterChoice.nonGround;
				}
			}
			else if (cReturnsInFilter == 1 && cClassCodesInFilter == 0 && returnsInFilter.ElementAt(0) == 1)
				activePredefinedFilterIndex = LasPointFilterChoice.firstReturnPoints;
			return activePredefinedFilterIndex;
		}

		public virtual bool IsEnabled() => true;

		protected override async void OnDropDownOpened()
		{
			base.OnDropDownOpened();

			// get the current filter
			LasPointFilterChoice currentFilterIndex = await GetActivePredefinedFilterIndex();
			// pre-select 
			SelectedIndex = (int)currentFilterIndex;

		}

		protected override async void OnClick(GalleryItem item)
		{
			if (item is not LASFilterPredefinedGalleryItem preDefinedItem)
				return;

			// just set the active point filter as the new filter to use
			await SurfaceLayerUtils.UpdateLasFilter(preDefinedItem.PredefinedType);
		}

		protected override void OnUpdate() => Enabled = IsEnabled();

		private void AllPoints() { }
		private void Ground() { }
		private void NonGround() { }
		private void FirstReturnPoints() { }
	}
}
