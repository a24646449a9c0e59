/*
 * Turns an integer lifecycle status code into its localized description text for WPF bindings.
 * Codes 0 through 12 each map to their own resource string, any other integer falls back to the
 * Unknown text, and a value that is not an int yields null.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System;
using System.Globalization;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    class LifecycleStatusDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed int passes this test; a long, a short, an enum or a numeric string
            // skips the switch and the method returns null.
            if(value is int)
            {
                switch ((int)value)
                {
                    case 0:
                        return DataReviewerRes.LCS_Code_0_Unknown;
                    case 1:
                        return DataReviewerRes.LCS_Code_1_Reviewed;
                    case 2:
                        return DataReviewerRes.LCS_Code_2_Resolved;
                    case 3:
                        return DataReviewerRes.LCS_Code_3_Unresolved;
                    case 4:
                        return DataReviewerRes.LCS_Code_4_Resolved_Acceptable;
                    case 5:
                        return DataReviewerRes.LCS_Code_5_Unresolved_Exception;
                    case 6:
                        return DataReviewerRes.LCS_Code_6_Resolved_Unacceptable;
                    case 7:
                        return DataReviewerRes.LCS_Code_7_Unresolved_Unacceptable;
                    case 8:
                        return DataReviewerRes.LCS_Code_8_Unresolved_Acceptable;
                    case 9:
                        return DataReviewerRes.LCS_Code_9_Resolved_Exception;
                    case 10:
                        return DataReviewerRes.LCS_Code_10_New;
                    case 11:
                        return DataReviewerRes.LCS_Code_11_Passed;
                    case 12:
                        return DataReviewerRes.LCS_Code_12_Failed;
                    // Out-of-range codes such as -1 or 13 get the same text as code 0 rather than
                    // an empty result, so every integer produces a description.
                    default:
                        return DataReviewerRes.LCS_Code_0_Unknown;
                }
            }
            
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
