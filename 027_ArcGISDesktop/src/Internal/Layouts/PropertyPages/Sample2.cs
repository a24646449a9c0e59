using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using UnitType = ArcGIS.Core.Geometry.UnitType;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
internal class SpatialSeriesViewModelBase : MapSeriesViewModelBase
{
    //Base class for spatial series view model.
    protected bool _isBestFitEnabled = true;
    /// <summary>
    /// Protected so a derived class can reset the fit option without marking the page modified or
    /// running validation.
    /// </summary>
    protected ExtentFitType _extentOptions;

    MultiUnitValue _margin = null;
    double _scaleRounding;

    #region Base Class property and method overrides

	internal override async Task InitAsync()
    {
        //Get values for SpatialSeriesViewModelBase
        await base.InitAsync();

	    // BestFit when no value is stored.
	    _extentOptions = InitialValue("ExtentOptions", ExtentFitType.BestFit);
	    NotifyPropertyChanged("ExtentOptions");

	    await InitMargin();

	    // 1000.0 when no value is stored.
	    _scaleRounding = InitialValue("ScaleRounding", 1000.0);
	    NotifyPropertyChanged("ScaleRounding");
	}

	internal override async Task CommitAsync()
    {
        //Write values for SpatialSeriesViewModelBase
        await base.CommitAsync();

		WriteValue("ExtentOptions", _extentOptions);

		await WriteMargin();

		WriteValue("ScaleRounding", _scaleRounding);
	}

    //Place for any validation of selected map series options
    protected virtual void ValidateExtentOptions()
    {
    }
    #endregion

    #region Other spatial series options

    //True if the best fit extent option is available
    public bool IsBestFitEnabled
    {
        get { return _isBestFitEnabled; }
        set { SetProperty(ref _isBestFitEnabled, value, () => IsBestFitEnabled); }
    }

    /// <summary>
    /// Fit option radio buttons - best fit, center and maintain scale, data driven scale.
    /// </summary>
    public ExtentFitType ExtentOptions
    {
        get { return _extentOptions; }
        set
        {
			// SetModified and ValidateExtentOptions run only on a real change, and validation sees
			// the new value.
			if (SetProperty(ref _extentOptions, value, () => ExtentOptions))
			{
				SetModified();
				ValidateExtentOptions();
			}
        }
    }

    #region Margin Properties
    /// <summary>
    /// MultiUnitValue for margin. MultiUnitValue has properties for the value amount, LinearDisplayUnit and UnitType.
    /// </summary>
    public MultiUnitValue Margin
    {
        get { return _margin; }
        set
        {
            if (SetProperty(ref _margin, value, () => Margin))
            {
                SetModified();
            }
        }
    }

    /// <summary>
    /// Write the multivalue margin instance on the class to the XML.
    /// </summary>
    private async Task WriteMargin()
    {
        // Copied to a local so the queued write uses the margin present when CommitAsync ran, even
        // if Margin is replaced meanwhile.
        var margin = _margin;
        // With no margin, none of the margin keys are written.
        if (margin == null)
            return;
        await QueuedTask.Run(() =>
        {
            WriteValue("MarginType", margin.UnitType);
            var linearUnit = margin.LinearDisplayUnit?.LinearUnit;
            WriteValue("MarginUnits", linearUnit == null ? null : ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreUnit(linearUnit));
            WriteValue("Margin", margin.Value);
            return;
        });
    }

    /// <summary>
    /// Initialize the Margin multivalue class instance from the XML.
    /// Returns Task. This runs on a QueuedTask.
    /// Since the multivalue class can't be instantiated before displayunit loads.
    /// </summary>
    private async Task InitMargin()
    {
        await QueuedTask.Run(() =>
        {
            var value = InitialValue("Margin", 0.0);
            var unitType = InitialValue("MarginType", default(UnitType));
            var unit = InitialValue("MarginUnits", (ArcGIS.Core.Geometry.LinearUnit)null);
            // Stays 0 when no unit is stored or no display unit matches it.
            int pecode = 0;
            if (unit != null)
            {
                var displayUnit = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCIMUnit(unit));
                if (displayUnit != null)
                    pecode = displayUnit.PECode;
            }

            // The field is set directly rather than through Margin, so loading a stored margin
            // never calls SetModified.
            _margin = new MultiUnitValue(null)
            {
                Value = value,
                UnitType = unitType,
                PECode = pecode
            };
            return;
        });
        // Raised only after the queued task finishes, so the view reads the new Margin instance
        // rather than null.
        NotifyPropertyChanged("Margin");
    }
    #endregion

    public double ScaleRounding
    {
        get { return _scaleRounding; }
        set
        {
            if (SetProperty(ref _scaleRounding, value, () => ScaleRounding))

                SetModified();
        }
    }
    #endregion
}

internal class TemporalSeriesViewModel : MapSeriesViewModelBase
{
    #region Base Class property overrides
    internal override Task InitAsync()
    {
        return base.InitAsync();
    }

    internal override Task CommitAsync()
    {
        return base.CommitAsync();
    }
    #endregion
}
}
