/*
 * Declares a COM contract to count, read, replace and remove a suitability layer's criteria and to
 * get or set its final-score filter range; its methods bind to native vtable slots in declaration
 * order.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
    [ComImport]
    [Guid("3C6B2303-8F31-4AE5-A193-AAF5A7D36D29")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    interface ISuitabilityLayer
    {
        int GetCriteriaCount();

        CriterionInfo GetCriterion(int idx);
        
        void SetCriteriaProperties([MarshalAs(UnmanagedType.LPArray)]CriterionInfo[] criteriaInfos, int criteriaInfosSize);

        ValuesRange GetFinalScoreFilterRange();

        void SetFinalScoreFilterRange(ValuesRange valuesRange);

        bool IsFinalScoreFieldExist();

        void RemoveCriterion(string valueFieldName);
    }
}
