using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Product;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// A share item made of several output products shown under one label; it can be shared while
    /// one of its outputs' data exists.
    /// </summary>
    internal class MultiOutputShareBaseItem : ShareItemBase, IMultiOutputShareItem
    {
        protected readonly List<IProjectOutput> _outputs = new List<IProjectOutput>();

        /// <summary>
        /// The paths of the outputs, which together tell the item apart.
        /// </summary>
        public override string Id => string.Join(";", _outputs.Select(x => x.OutputPath));

        private string _label;

        /// <summary>
        /// The label an item was given, else the grouping label.
        /// </summary>
        public override string Label
        {
            get => _label ?? GroupingLabel;
            protected set => _label = value;
        }

        /// <summary>
        /// The label of the first output.
        /// </summary>
        public virtual string GroupingLabel => _outputs.FirstOrDefault()?.Label ?? string.Empty;

        public IReadOnlyList<IProjectOutput> Outputs => _outputs;

        public int OutputCount => _outputs.Count;

        /// <summary>
        /// The output whose path or name is the identifier (case ignored); null when none is.
        /// </summary>
        public IProjectOutput GetProductOutputByIdentifier(string id)
        {
            if (string.IsNullOrWhiteSpace(id))
                return null;
            return _outputs.FirstOrDefault(x => string.Equals(x.OutputPath, id, StringComparison.OrdinalIgnoreCase)
                || string.Equals(x.OutputName, id, StringComparison.OrdinalIgnoreCase));
        }

        public override async Task<bool> IsShareDataValidAsync()
        {
            foreach (var output in _outputs)
            {
                if (output != null && await output.OutputExistsAsync())
                    return true;
            }
            return false;
        }
    }
}
