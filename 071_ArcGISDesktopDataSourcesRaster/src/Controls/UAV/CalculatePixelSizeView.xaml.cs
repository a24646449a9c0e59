/*
 * A window and its view model that turn one of three sensor specifications entered by the user
 * into a pixel size, using the three numbers passed to the view model's constructor. SelectedIndex
 * picks the specification, in the order listed by SensorSpecifications, and Value1 and Value2 hold
 * the entered figures. OnOK runs the calculation and then sets DialogResult to true. OnCancel sets
 * it to false and leaves PixelSize untouched.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    /// <summary>
    /// Interaction logic for CalculatePixelSizeView.xaml
    /// </summary>
    internal partial class CalculatePixelSizeView : MetroWindow
    {
        public CalculatePixelSizeView()
        {
            InitializeComponent();
        }
    }

    internal class CalculatePixelSizeViewModel : ViewModelBase
    {
        #region Fields

        private bool? _dialogResult;
        private int _selectedIndex;
        private double _w, _h, _fl;

        public double PixelSize;

        #endregion

        #region Constructors

        public CalculatePixelSizeViewModel(double w,double h, double fl)
        {
            this._w = w;
            this._h = h;
            this._fl = fl;
        }

        #endregion

        #region Destructor

        ~CalculatePixelSizeViewModel()
        {
            Uninitialize();
        }

        #endregion

        #region Properties

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetProperty(ref _selectedIndex, value, () => SelectedIndex);

                // IsCCD is true only for the third entry. Value1 is cleared on every switch so a
                // figure typed for one specification is not reused by another, but Value2 keeps
                // its value.
                IsCCD = SelectedIndex == 2;
                NotifyPropertyChanged("IsCCD");

                Value1 = 0;
                NotifyPropertyChanged("Value1");
            }
        }

        public double Value1 { get; set; }
        public double Value2 { get; set; }

        public bool IsCCD { get; private set; }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        public string[] SensorSpecifications => new string[]
            {OrthoMappingResources.FieldOfView,
            OrthoMappingResources.FocalLength35,
            OrthoMappingResources.CCD};
     
        #endregion

        public void Uninitialize()
        { }

        public void OnOK()
        {
            Calculate();

            DialogResult = true;
        }

        public void OnCancel()
        {
            DialogResult = false;
        }

        private void Calculate()
        {
            // On this early return PixelSize keeps its previous value (0 if never set), yet OnOK
            // still reports true. A zero _w or _h is rejected even though the diagonal would only
            // be zero if both were zero.
            if (Value1 <= 0 || _w == 0 || _h == 0)
                return;

            double diagonal = System.Math.Sqrt(this._w * this._w + this._h * this._h);

            // Index 0 treats Value1 as an angle in degrees and halves it before taking the
            // tangent. With Value1 = 90, _w = 3 and _h = 4, tan(45°) is 1, the diagonal is 5, and
            // PixelSize is 2 * _fl / 5.
            if (SelectedIndex == 0)
                PixelSize = this._fl * System.Math.Tan(Value1 * System.Math.PI / 360.0) *2 / diagonal;
            else if (SelectedIndex == 1)
                PixelSize = 43.3 * this._fl / Value1 / diagonal;
            else if (SelectedIndex == 2)
                PixelSize = System.Math.Sqrt(Value1 * Value1 + Value2 * Value2) / diagonal;
        }
    }
}
