using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Process-wide compilation scale band that new S-100 rows take. A row spans its minimum
    /// compilation scale up to its compilation scale, so the minimum never exceeds the scale:
    /// moving one past the other moves the other with it.
    /// </summary>
    internal class S100CompilationScaleBand
    {
        private static S100CompilationScaleBand _instance;
        private int _compilationScale;
        private int _minimumCompilationScale;

        public static S100CompilationScaleBand GetInstance()
        {
            return _instance ??= new S100CompilationScaleBand();
        }

        public List<int> ValidCompilationScales { get; } = new List<int> { 1000, 2000, 3000, 4000, 8000, 12000, 22000, 45000, 90000, 180000, 350000, 700000, 1500000, 3500000, 10000000 };

        public int CompilationScale
        {
            get { return _compilationScale; }
            set
            {
                _compilationScale = value;
                if (_minimumCompilationScale > value)
                    _minimumCompilationScale = value;
            }
        }

        public int MinimumCompilationScale
        {
            get { return _minimumCompilationScale; }
            set
            {
                _minimumCompilationScale = value;
                if (_compilationScale < value)
                    _compilationScale = value;
            }
        }
    }
}
