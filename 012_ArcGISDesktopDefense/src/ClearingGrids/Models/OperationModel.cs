using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    /// <summary>
    /// The data of one undoable clearing grids step: the layer and label field, the point and its label, the
    /// sequence settings it was labelled with, and for deletes the deleted points and the relabelling.
    /// </summary>
    internal class OperationModel
    {
        public FeatureLayer Layer { get; set; }
        public Geometry Feature { get; set; }
        public string FieldName { get; set; }
        public string StringValue { get; set; }
        public int NumberValue { get; set; }
        public string StartValue { get; set; }
        public string EndValue { get; set; }
        public int IncrementByNumber { get; set; }
        public bool IsSeqTypeNumeric { get; set; }
        public bool IsUseCustomFormat { get; set; }
        public string CustomFormat { get; set; }
        public ISequenceTypeModel SelectedSequenceType { get; set; }
        /// <summary>Set when the step failed, so the caller takes it out of the undo stack.</summary>
        public bool IsRemoveUndoRedo { get; set; }
        /// <summary>The deleted points by object id.</summary>
        public Dictionary<long, DeleteInfoData> deleteInfo { get; set; } = new Dictionary<long, DeleteInfoData>();
        /// <summary>The relabelling by old label.</summary>
        public Dictionary<string, RearrangementDeleteData> updateInfo { get; set; } = new Dictionary<string, RearrangementDeleteData>();
    }
}
