using ArcGIS.Desktop.DataEngineering;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataEngineering
{
    /// <summary>
    /// Describes one statistic type shown to the user. Name and Label are fixed at construction,
    /// while Id, Frozen, Enabled, IsVisibleStat and Group raise change notifications for binding.
    /// </summary>
    public class StatType : PropertyChangedBase
    {
        /// <summary>
        /// An empty string here means OutputNameField is derived from the label instead.
        /// </summary>
        private string _outputFieldName;
        private string _name;
        private string _label;

        /// <summary>
        /// These backing fields are public, so writing them directly skips the change notification
        /// that the matching property setters raise.
        /// </summary>
        public int _id = 0;
        public bool _frozen = false;
        public string _group = "";
        public bool _enabled = true;
        public bool _isVisibleStat = true;

        #region StatType Constructors
        /// <summary>
        /// Create a stat type, bind it to widget or use in a list as an example
        /// </summary>
        /// <param name="name">Statistic Key (CIM Statistic Enum)</param>
        /// <param name="label">Display value for statistic type</param>
        /// <param name="group">Group that Statistic belongs to.</param>
        /// <param name="id">If previously has index, assign to the Control.</param>
        /// <param name="outputFieldName">Display value if different from Label</param>
        public StatType(string name, string label, string group, int id = 0, string outputFieldName = "")
        {
            _name = name;
            _label = label;
            _group = group;
            _id = id;
            _outputFieldName = outputFieldName;
        }
        #endregion
        /// <summary>
        /// Spaces are stripped so the value can serve as an output field name. A blank or
        /// whitespace-only outputFieldName falls back to the label, e.g. label "Std Dev" gives
        /// "StdDev".
        /// </summary>
        public string OutputNameField => !string.IsNullOrWhiteSpace(_outputFieldName) ? _outputFieldName.Replace(" ", "") : _label.Replace(" ", "");

        public string Name => _name;
        public string Label => _label;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                SetProperty(ref _id, value, () => Id);
            }
        }

        public bool Frozen
        {
            get
            {
                return _frozen;
            }
            set
            {
                SetProperty(ref _frozen, value, () => Frozen);
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                SetProperty(ref _enabled, value, () => Enabled);
            }
        }

        public bool IsVisibleStat
        {
            get
            {
                return _isVisibleStat;
            }
            set
            {
                SetProperty(ref _isVisibleStat, value, () => IsVisibleStat);
            }
        }

        public string Group
        {

            get
            {
                return _group;
            }
            set
            {
                SetProperty(ref _group, value, () => Group);
            }

        }
    }
}
