/*
 * Declares the COM interface for editing a suitability group layer. Criteria are read by index,
 * then updated in bulk, removed or moved. Scoring, filtering and renderer properties each have a
 * getter paired with a setter or update call.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("39C022E3-D6B6-40E7-8625-9478E862013F"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ISuitabilityGroupLayer
	{
		void ReloadMetadata();
		int GetCriteriaCount();
		CriterionInfo GetCriterion(int idx);
		/// <summary>
		/// LPArray marshals the array as a C-style pointer that carries no length, so
		/// criteriaInfosSize must give the element count.
		/// </summary>
		void SetCriteriaProperties([MarshalAs(UnmanagedType.LPArray)] CriterionInfo[] criteriaInfos, int criteriaInfosSize);

		void RemoveCriterion(string criterionID);

		bool IsTargetSiteExist();

		SAScoringProperties GetScoringProperties();
		void SetScoringProperties(SAScoringProperties props);

		SAFilteringType GetFilteringType();
		ValuesRange GetFinalScoreFilterRange();
		void SetFilterByFinalScore(ValuesRange valuesRange);
		SARankFilter GetFilterByRank();
		void SetFilterByRank(SARankFilter filter);
		bool CanFiltering();

		void ClearFilters();
		void DisableActiveFilter();

		SARendererProperties GetRendererProperties();
		void UpdateSymbology(SARendererProperties props);

		void MoveCriterion(int oldIndex, int newIndex);

		SAPointLayerBasedCriterionParametersInfo GetPointBasedCriterionParameters(string criterionID);
	}
}
