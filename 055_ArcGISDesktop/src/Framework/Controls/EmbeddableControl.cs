using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Resources;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Framework.Controls
{
	/// <summary>
	/// An EmbeddableControl is an ArcGIS.Desktop.Framework.Contracts.ViewModel that can be embedded in another window
	/// It can be hosted e.g. within another page on the Project dockpane
	/// 
	/// Use the EmbeddableControl.Create methods to construct.
	/// Deriving classes are created using the 'esri_embeddableControls' extension point in their addin's config.daml file
    /// e.g.
    /// 	<insertComponent id="["VisualElement_ControlComponent3"]" className="EmbedFramework.VisualElement_ControlComponent3">
    /// 	  <content className="EmbedFramework.VisualElement_ControlComponent3View">
    /// 	  </content>
    /// 	</insertComponent>
    /// </summary>
    public class EmbeddableControl : ViewModelBase, IDisposable
    {

		protected XElement _options;
		protected bool _canChangeOptions;
		protected EmbeddableControl(XElement options, bool canChangeOptions)
		{
			// OnOptionsChanged runs here during base construction, before any derived constructor
			// body, but only when options is non-null. A null matches the initial field, so
			// nothing is reported.
			this.Options = options;
			this.CanChangeOptions = canChangeOptions;
		}

		/// <summary>
		/// The base holds nothing to release. Overrides need not call it.
		/// </summary>
		public virtual void Dispose()
		{
		}

		/// <summary>
		/// Optional options specified as xml. This is the XElement argument to the Create methods.
		/// Override OnOptionsChanged to be notified of changes to this property.
		/// </summary>
		public XElement Options
		{
			get 
			{
				return _options;
			}
			set
			{
				if (SetProperty(ref _options, value, nameof(Options)))
				{
					OnOptionsChanged();
				}
			}
		}

		/// <summary>
		/// Readonly visibility useful for determining whether a user's selection of Options is preserved for later.
		/// </summary>
		public virtual bool CanChangeOptions
		{
			get 
			{
				return _canChangeOptions;
			}
			set
			{
				SetProperty(ref _canChangeOptions, value, nameof(CanChangeOptions));
			}
		}

		/// <summary>
		/// Overridable method for opening asynchronous widget content. If not overridden a do-nothing task will be produced.
		/// </summary>
        /// <returns>task</returns>
		public virtual Task OpenAsync() 
		{
			//Do nothing
			return System.Threading.Tasks.Task.FromResult(0);
		}

		/// <summary>
		/// Overridable method for closing asynchronous widget content. If not overridden a do-nothing task will be produced.
		/// </summary>
        /// <returns>task</returns>
		public virtual Task CloseAsync() 
		{
			//Do nothing
			return System.Threading.Tasks.Task.FromResult(0);
		}

        /// <summary>
        /// Overridable method for using performing an asynchronous commit. If not overridden a do-nothing task will be produced.
        /// </summary>
        /// <returns>task</returns>
        public virtual Task CommitAsync()
        {
            //Do nothing
            return System.Threading.Tasks.Task.FromResult(0);
        }

        /// <summary>
        /// This container can be extended to provide a basic commit process
        /// 
        /// For Example:
        /// 
        /// public class MyEmbededContainer : Embeddable Control
        /// {
        ///    //..... snip .....
        ///    public override Task OpenAsync()
        ///    {
        ///       Task task = null;
        ///       if (FeedbackOptions != null)
        ///       {
        ///         QueuedTask.Run(() =>
        ///         {
        ///           task = base.OpenAsync();
        ///         });
        ///       }
        ///       
        ///       return task;
        ///    }
        ///    public override Task CommitAsync()
        ///    {
        ///       Task task = null;
        ///       if (FeedbackOptions.AcceptOption.Equals(Option.Value, StringComparison.OrdinalIgnoreCase))
        ///       {
        ///         QueuedTask.Run(() =>
        ///         {
        ///           //...Use a QueuedTask.Run call within CommitAysnc to commit any pending edits before calling base.CommitAsync
        ///           EditOperation editOp = new EditOperation();
        ///           editOp.Callback((context) =>
        ///           {
        ///             //Do an Apply Edits
        ///             //...snip...
        ///             if (oTable != null)
        ///               context.Invalidate(oTable);
        ///
        ///           }, null);
        ///           
        ///           //...insert any additional edits to execute...
        ///          
        ///           //...snip...
        ///           if (editOp.IsEmpty == false)
        ///             if (editOp.Execute())
        ///             {
        ///               Project.Current.SaveEditsAsync();
        ///             }
        ///
        ///           //... Finally - commit pending transactions ---
        ///           task = base.CommitAsync();
        ///         });
        ///       }
        ///       
        ///       return task;
        ///    }
        ///    //.... snip .....
        /// }
        /// </summary>
        public virtual bool CanCommit => true;

        #region notify of options change in this widget...
        /// <summary>
        /// See Options. Override OnOptionsChanged to be notified of changes to this property
        /// </summary>
        protected virtual void OnOptionsChanged()
		{
			//Do nothing
		}

        #endregion

        #region static methods to create an EmbeddableControl

        /// <summary>
        /// Create an embeddable control.
        /// </summary>
        /// <param name="damlID">The daml ID (an OID) of the embeddable control component.</param>
        /// <returns>Tuple containing the 'viewModel' (EmbeddableControl - Item1) and the 'view' (UserControl - Item2)</returns>
        public static Tuple<EmbeddableControl, UserControl> Create(string damlID)
		{
			// The default category is the embeddable-controls extension point, and no options are
			// passed.
			return EmbeddableControl.Create(damlID, "esri_embeddableControls", null);
		}
				
		/// <summary>
		/// Create an embeddable control.
		/// </summary>
		/// <param name="damlID">The daml ID (an OID) of the embeddable control component.</param>
		/// <param name="category">The category of the OID</param>
		/// <param name="options">Optional: XElement containing xml options</param>
		/// <param name="canChangeOptions">Optional: readonly property indicating whether a user may change the options</param>
		/// <returns>Tuple containing the 'viewModel' (EmbeddableControl - Item1) and the 'view' (UserControl - Item2)</returns>
		public static Tuple<EmbeddableControl, UserControl> Create(string damlID, string category, XElement options, bool canChangeOptions = false)
		{
			// Only the first component with a matching ID is used. Later duplicates are ignored.
			var componentElement = Categories.GetComponentElements(category)
				.Where(x => x.ID == damlID)
				.FirstOrDefault();
				
			// An unknown ID returns a tuple of two nulls instead of throwing, so callers must
			// check both items.
			if (componentElement == null)
				return Tuple.Create<EmbeddableControl, UserControl>(null, null);
			
			// Arguments are passed positionally, so a derived class needs a constructor taking
			// (XElement, bool). A component of another type yields a null Item1.
			var embeddableControl = componentElement.CreateComponent(new object[] { options, canChangeOptions }) as EmbeddableControl;
			// The view class comes from the content element's className. An empty name is passed
			// when none is configured.
			var viewControl = componentElement.CreateSubComponent(ContentClassName(componentElement)) as UserControl;
			// DataContext is wired only when both objects exist. Either one may still come back
			// null in the tuple.
			if (viewControl != null && embeddableControl != null)
				viewControl.DataContext = embeddableControl; //set the datacontext
      
			return Tuple.Create(embeddableControl, viewControl);
		}

    static string ContentClassName(ComponentElement component)
    {
      var content = component.GetContent();
      if (content != null && content.Attribute("className") != null)
        return content.Attribute("className").Value.ToString();
      return "";
    }
    #endregion
  }
}
