/*
 * Static helpers let the create-feature-class wizard decide, from its model, whether the chosen
 * type is annotation or dimension by matching the model's type string against resource names. For
 * annotation, an async check resolves the linked feature class's item info to a data connection,
 * opens that table and reports whether it has a GlobalID; any missing step or exception yields
 * false.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil
{
    /// <summary>
    /// Specific annotation workflow for / logic associated with 
    /// hosting wizards
    /// </summary>
    public class AnnoUtil
    {
        public static String AnnotationFeatureClass = CreateFeatureClassWizardRes.Annotation;

        internal static bool IsAnnotationFeatureClass(CreateFeatureClassWizardModel vm)
        {
            if (vm == null)
                return false;
            // Case is ignored, and a null FeatureClassType simply fails to match.
            return CreateFeatureClassWizardRes.Annotation.Equals(
                vm.FeatureClassType, StringComparison.InvariantCultureIgnoreCase);
        }

        internal static async Task<bool> IsAnnotationLinkedWithGlobalID(CreateFeatureClassWizardModel vm)
        {
            if (vm == null)
                return false;

            // Failures from either lookup are turned into false rather than passed to the wizard.
            try
            {
                if (!vm.IsFeatureLinked || vm.LinkedFeatureClass == null)
                {
                    return false;
                }

                var path = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(vm.LinkedFeatureClass.ItemInfoValue);
                if (String.IsNullOrEmpty(path))
                {
                    return false;
                }
                // The as-cast gives null when the connection opens a table that is not a feature
                // class.
                var inFCDE = await ItemInfoHelper.GetTableFromDataConnectionAsync(path) as DEFeatureClass;
                if (inFCDE == null)
                {
                    return false;
                }

                return inFCDE.HasGlobalID;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Specific dimenson workflow for / logic associated with 
    /// hosting wizards
    /// </summary>
    public class DimsUtil
    {
        public static String DimensionFeatureClass = CreateFeatureClassWizardRes.Dimension;

        internal static bool IsDimensionFeatureClass(CreateFeatureClassWizardModel vm)
        {
            if (vm == null)
                return false;
            // Same test as the annotation check, against the dimension resource name.
            return CreateFeatureClassWizardRes.Dimension.Equals(
                vm.FeatureClassType, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
