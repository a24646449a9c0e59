/*
 * Declares a COM interface for territory design solutions, each named by a solution path string.
 * It covers levels and their options, territory properties and variables, and creating, deleting,
 * locking, reassigning, solving and validating territories. Options and settings travel as JSON
 * strings. Territory records travel as TerritoryProperties arrays, with a separate count and an
 * int named propsToGet, propsToSet or propsToUse. Solving and validating take an
 * ITerritoryDesignServiceSync, which the native side can call during the operation.
 */
using ArcGIS.Desktop.TerritoryDesign;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComImport, Guid("19E3FE02-FF1D-4625-8555-212ECCF37693"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface ITerritoryDesignService
    {
        /// <summary>
        /// The bool result is marshaled explicitly as VARIANT_BOOL to match the native return type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool UpdateSolutionLayer(int projectID, string mapPath, string layerURI);

        void FeatureServiceToOnlineSolution(string featureServiceURL,
            string layerToServiceMapJSON);

        void ResetCache(string solutionLocation);

        /// <summary>
        /// The levels come back as a SAFEARRAY of 32-bit integers, which is converted to an int
        /// array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] GetLevels(string solutionPath);

        string GetLevelName(string solutionPath, int levelID);

        string GetLevelBasicOptions(
            string solutionPath,
            int levelID);

        void SetLevelBasicOptions(
            string solutionPath,
            int levelID,
            string levelOptionsJSON);

        string GetLevelDistanceSolverSettings(
            string solutionPath,
            int levelID);

        void SetLevelDistanceSolverSettings(
            string solutionPath,
            int levelID,
            string optionsJSON);

        string GetLevelVariables(
            string solutionPath,
            int levelID);

        void DeleteLevelVariables(
            string solutionPath,
            int levelID, string[] variableFieldNames);

        void DeleteLevelClass(string solutionPath,
    int levelID, ETDTerritoryLayerType classType);

        string GetLevelLayerDatasource(
            string solutionPath,
            ETDTerritoryLayerType layerType,
            int levelID);

        /// <summary>
        /// This method returns nothing, so all four results come back as out values: two strings
        /// and two string arrays.
        /// </summary>
        void GetLevelChartFields(
            string solutionPath,
            int levelID,
            [Out] out string keyField,
            [Out] out string labelField,
            [Out] out string[] names,
            [Out] out string[] aliases);

        /// <summary>
        /// terrOIDs defaults to null, so callers may leave it out. The returned array is marshaled
        /// as a SAFEARRAY.
        /// </summary>
        TerritoryProperties[] GetLevelTerritoryProperties(
            string solutionPath,
            int levelID,
            int propsToGet,
            int[] terrOIDs = null);

        /// <summary>
        /// LPArray passes a C-style array instead of a SAFEARRAY. Because such an array carries no
        /// length of its own, tiCnt carries the element count separately.
        /// </summary>
        void SetLevelTerritoryProperties(
            string solutionPath,
            int levelID,
            [MarshalAs(UnmanagedType.LPArray)] TerritoryProperties[] territoryProperties,
            int tiCnt,
            int propsToSet);

        TerritoryProperties[] GetAdjacentTerritoryProperties(
            string solutionPath,
            int levelID,
            int[] terrOIDs);

        /// <summary>
        /// Territory IDs are typed as object and marshaled as VARIANT, while terrOIDs are plain
        /// ints. Five calc flags go in, five out value arrays come back, and inCnt and outCnt come
        /// back alongside them.
        /// </summary>
        void GetTerritoryVariableValues(
            string solutionPath,
            object terrID,
            int terrLevelID,
            int[] terrOIDs,
            string[] variableFieldNames,
            bool calcCurrentValues, bool calcTransferIn, bool calcTransferOut, bool calcAssign, bool calcUnassign,
            [Out] out double[] currentValues,
            [Out] out double[] transferInValues,
            [Out] out double[] transferOutValues,
            [Out] out double[] assignValues,
            [Out] out double[] unassignValues,
            [Out] out int inCnt,
            [Out] out int outCnt);

        /// <summary>
        /// Three TerritoryProperties arrays are sent as C-style arrays, each followed by its count
        /// and a props int. terrIDsToDelete goes as a SAFEARRAY of VARIANT.
        /// </summary>
        void RestoreLevelSolution(
            string solutionPath,
            int baseLevelID,
            int terrLevelID,
            [MarshalAs(UnmanagedType.LPArray)] TerritoryProperties[] baseTerrProps, int baseTPropsCnt, int basePropsToSet,
            [MarshalAs(UnmanagedType.LPArray)] TerritoryProperties[] terrPropsToUpdate, int terrPropsToUpdateCnt, int terrPropsToUpdateToUse,
            [MarshalAs(UnmanagedType.LPArray)] TerritoryProperties[] terrPropsToCreate, int terrPropsToCreateCnt, int terrPropsToCreateToUse,
            object[] terrIDsToDelete);

        /// <summary>
        /// CreateTerritory returns its new ID as an object, marshaled as a VARIANT, while
        /// CreateTerritories returns an int array.
        /// </summary>
        object CreateTerritory(
            string solutionPath,
            int[] terrOIDs, int terrLevelID,
            ETDTerritoryLayerType terrLayerType,
            TerritoryProperties properties, int propsToUse);

        int[] CreateTerritories(
            string solutionPath, int terrLevelID,
            [MarshalAs(UnmanagedType.LPArray)] TerritoryProperties[] territoryProperties, int tiCnt, int propsToUse);

        void DeleteTerritories(
            string solutionPath,
            object[] terrIDs, int terrLevelID);

        void DeleteParentTerritories(
            string solutionPath,
            int[] terrOIDs, int terrLevelID, ETDTerritoryLayerType terrLayerType);

        void RenameTerritory(
            string solutionPath,
            object terrID, int terrLevelID,
            string newTerritoryName);

        void SetTerritoryLocked(
            string solutionPath,
            object[] terrIDs, int terrLevelID,
            bool applyToCenter, bool locked);

        void SetTerritoryLockedWithOIDs(
            string solutionPath,
            int[] terrOIDs, int terrLevelID,
            ETDTerritoryLayerType terrLayerType,
            bool applyToCenter, bool locked);

        void SetParentTerritoryLocked(
            string solutionPath,
            int[] terrOIDs, int terrLevelID,
            ETDTerritoryLayerType terrLayerType,
            bool applyToCenter, bool locked);

        void ReassignTerritories(
            string solutionPath,
            int[] terrOIDs, int terrLevelID,
            ETDTerritoryLayerType terrLayerType,
            object destParentTerrID);

        /// <summary>
        /// The progressor is passed as a COM interface pointer, so the native side can call its
        /// methods while the solve is running.
        /// </summary>
        void SolveTerritories(
            string solutionPath,
            int terrLevelID,
            string parametersJSON,
            ITerritoryDesignServiceSync progressor);

        void ValidateTerritories(
            string solutionPath,
            int terrLevelID,
            string parametersJSON,
            ITerritoryDesignServiceSync progressor);
    }
}
