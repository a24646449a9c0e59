namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Binding object that contains information about a path mode type.
	/// </summary>
	public class PathModeInfoModel
	{
		// The actual path mode
		private PathMode _pathMode;
		// The String description of the mode
		private string _pathModeDescription;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="pathMode">The path mode.</param>
		/// <param name="pathModeDescription">The String description of the mode.</param>
		public PathModeInfoModel(PathMode pathMode, string pathModeDescription)
		{
			// The path mode and its description are fixed at construction; neither can be changed
			// or raises a notification.
			_pathMode = pathMode;
			_pathModeDescription = pathModeDescription;
		}

		/// <summary>
		/// The path mode.
		/// </summary>
		public PathMode PathMode { get { return _pathMode; } }

		/// <summary>
		/// The String description of the mode.
		/// </summary>
		public string PathModeDescription { get { return _pathModeDescription; } }
	}
}
