/*
 * Undoable operation that switches a layout's color model through the layout service. The previous
 * model is read from the layout in the constructor, so undo restores the model that was current
 * when the operation was created. Do runs on the caller's thread, while DoAsync and UndoAsync run
 * on QueuedTask, and redo simply repeats DoAsync.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Threading.Tasks;
using Properties = ArcGIS.Desktop.Internal.Layouts.Properties;


namespace ArcGIS.Desktop.Internal.Layouts.Operations
{
    internal class ChangeColorModelOperation : Operation
    {
        protected Layout _layout;
        protected ColorModel _oldColorModel;
		protected ColorModel _newColorModel;
        /// <summary>
        /// Project id sent with the layout URI on every service call. It is stored at construction
        /// rather than looked up when the operation runs.
        /// </summary>
        protected int _currectProjectId;

		/// <summary>
		/// Constructs a new instance of <see cref="ChangeColorModelOperation"/>
		/// </summary>
		/// <param name="layout"></param>
		/// <param name="newColorModel">The new value to be applied</param>
		public ChangeColorModelOperation(int currentProjectID, Layout layout, ColorModel newColorModel)
        {
            _layout = layout;
            _oldColorModel = _layout.ColorModel;
            _newColorModel = newColorModel;
            _currectProjectId = currentProjectID;
        }

		public override string Name
		{
			get { return String.Format(Properties.Resources.OperationChangeColorModel); }
		}

		public override string Category
		{
			get { return Properties.Resources.Operations_LayoutCategory; }
		}

		protected override Task DoAsync()
		{
            return QueuedTask.Run(() => LayoutsModule.LayoutService.SetColorModel(_currectProjectId, _layout.URI, _newColorModel));
		}

		protected override bool Do()
		{
            LayoutsModule.LayoutService.SetColorModel(_currectProjectId, _layout.URI, _newColorModel);
            return true;
		}

		protected override Task RedoAsync()
		{
			return DoAsync();
		}

		protected override Task UndoAsync()
		{
            return QueuedTask.Run(() => LayoutsModule.LayoutService.SetColorModel(_currectProjectId, _layout.URI, _oldColorModel));
        }
	}
}
