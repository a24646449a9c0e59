/*
 * Four color-picker view models serve the low, medium, high and highest bands of an elevation
 * guide bar. They differ only in the band key each passes to the shared base together with
 * SubStyle.Color. Each one joins the "Fill/Line" size group in its constructor. Each enables its
 * picker with the same test: the element must allow the Color sub style, and the license check
 * against the TopographicMapping and Defense codes must pass.
 */
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Passes the band key "low" to the base. The medium, high and highest classes below repeat
    /// this body with their own keys, so a change to the enable rule has to be made in all four.
    /// </summary>
    internal class ElevationGuideBarLowBandColorPickerViewModel : ElevationGuideBarLayoutColorPickerViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElevationGuideBarLowBandColorPickerViewModel"/> class.
        /// </summary>
        public ElevationGuideBarLowBandColorPickerViewModel() : base(SubStyle.Color, "low")
        {
            // All four band pickers use this same group name, so they share one size group.
            SharedSizeGroup = "Fill/Line";
        }

        public override bool IsColorEnable()
        {
            // The && short-circuits, so the license is only checked once the element allows the
            // Color sub style; both must be true for the picker to be enabled.
            return Element.IsSubStyleEnabled(SubStyle.Color) && LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense);
        }
    }

    internal class ElevationGuideBarMediumBandColorPickerViewModel : ElevationGuideBarLayoutColorPickerViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElevationGuideBarMediumBandColorPickerViewModel"/> class.
        /// </summary>
        public ElevationGuideBarMediumBandColorPickerViewModel() : base(SubStyle.Color, "medium")
        {
            SharedSizeGroup = "Fill/Line";
        }

        public override bool IsColorEnable()
        {
            return Element.IsSubStyleEnabled(SubStyle.Color) && LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense);
        }
    }

    internal class ElevationGuideBarHighBandColorPickerViewModel : ElevationGuideBarLayoutColorPickerViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElevationGuideBarHighBandColorPickerViewModel"/> class.
        /// </summary>
        public ElevationGuideBarHighBandColorPickerViewModel() : base(SubStyle.Color, "high")
        {
            SharedSizeGroup = "Fill/Line";
        }

        public override bool IsColorEnable()
        {
            return Element.IsSubStyleEnabled(SubStyle.Color) && LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense);
        }
    }

    internal class ElevationGuideBarHighestBandColorPickerViewModel : ElevationGuideBarLayoutColorPickerViewModelBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ElevationGuideBarHighestBandColorPickerViewModel"/> class.
        /// </summary>
        public ElevationGuideBarHighestBandColorPickerViewModel() : base(SubStyle.Color, "highest")
        {
            SharedSizeGroup = "Fill/Line";
        }

        public override bool IsColorEnable()
        {
            return Element.IsSubStyleEnabled(SubStyle.Color) && LicenseUtil.IsLicensed(LicenseCode.TopographicMapping, LicenseCode.Defense);
        }
    }
}
