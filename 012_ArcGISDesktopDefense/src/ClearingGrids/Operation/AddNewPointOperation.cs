using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Defense.ClearingGrids.Models;
using ArcGIS.Desktop.Defense.Common.Helpers;
using ArcGIS.Desktop.Defense.Properties;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Operation
{
    /// <summary>
    /// Undoable step that adds the next labelled point of the sequence: it adds the new data's point with its
    /// label and hands the new data to the tool; undo removes the point and hands back the earlier data.
    /// </summary>
    class AddNewPointOperation : Framework.Contracts.Operation
    {
        private readonly OperationModel _currentData;
        private readonly OperationModel _newData;
        private readonly Action<OperationModel> _updateMethod;
        private long _objectId = -1;

        public AddNewPointOperation(OperationModel currentData, OperationModel newData, Action<OperationModel> updateMethod)
        {
            _currentData = currentData;
            _newData = newData;
            _updateMethod = updateMethod;
        }

        public override string Name => string.Format(Resources.TextCreateClearingGrids, _newData.Layer?.Name, _newData.StringValue);

        public override string Category => Resources.ClearingGridsToolsLabel;

        protected override async Task DoAsync()
        {
            _objectId = await FeatureClassHelper.AddFeatureOnLayer(_newData.Layer, _newData.Feature, _newData.FieldName, _newData.StringValue);
            _newData.IsRemoveUndoRedo = _objectId < 0;
            _updateMethod?.Invoke(_newData);
        }

        protected override async Task UndoAsync()
        {
            if (_objectId >= 0)
                await FeatureClassHelper.RemoveFeatureFromLayer(_newData.Layer, _objectId);
            _updateMethod?.Invoke(_currentData);
        }
    }
}
