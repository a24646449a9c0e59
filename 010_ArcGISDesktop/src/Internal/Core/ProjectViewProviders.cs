/*
 * Moves view state between a project's ProjectViews list and providers registered under the
 * esri_core_projectViewProviders category. Providers are created once, on first use, and cached in
 * a static dictionary keyed by component ID. UpdateViewState appends each provider's non-empty
 * view list after the existing entries; SetViewState passes each provider only the views whose
 * ViewType equals its ID. Both return at once for a null project or view list.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core
{
	internal static class ProjectViewProviders
	{
		private static System.Collections.Generic.Dictionary<string, IProjectViewProvider> _projectViewProviders;

		public static void UpdateViewState(Project project)
		{
			List<CIMView> projectViews = project?.ProjectViews;
			if (projectViews == null)
			{
				return;
			}

			InitializeProviders();

			foreach (KeyValuePair<string, IProjectViewProvider> projectViewProvider in _projectViewProviders)
			{
        IEnumerable<CIMView> enumerable = projectViewProvider.Value?.GetViewState();
				if (enumerable != null && enumerable.Count() > 0)
				{
					projectViews.AddRange(enumerable);
				}
			}
		}

		public static void SetViewState(ArcGIS.Desktop.Core.Project project)
		{
      List<CIMView> projectViews = project?.ProjectViews;
      if (projectViews == null)
			{
				return;
			}

			InitializeProviders();

			foreach (KeyValuePair<string, IProjectViewProvider> projectViewProvider in _projectViewProviders)
			{
        IEnumerable<CIMView> enumerable = FindProviderViews(projectViewProvider.Key, projectViews);
				if (enumerable != null && enumerable.Count() > 0)
				{
          projectViewProvider.Value?.SetViewState(enumerable);
				}
			}
		}

		private static void InitializeProviders()
		{
			if (_projectViewProviders != null)
			{
				return;
			}
			_projectViewProviders = new Dictionary<string, IProjectViewProvider>();
			System.Collections.ObjectModel.Collection<ComponentElement> componentElements = Categories.GetComponentElements("esri_core_projectViewProviders");
			if (componentElements != null)
			{
				foreach (ComponentElement componentElement in componentElements)
				{
					// Indexing lets a repeated ID replace the earlier provider; a component not
					// implementing IProjectViewProvider makes the cast throw.
					_projectViewProviders[componentElement.ID] = (IProjectViewProvider)componentElement.CreateComponent();
				}
			}
		}

		private static IEnumerable<CIMView> FindProviderViews(string id, List<CIMView> projectViews)
		{
			// Null here means no matching views, which SetViewState skips; ToList lets Count() and
			// the provider reuse one materialized list.
			if (string.IsNullOrEmpty(id) || projectViews.Count < 1)
			{
				return null;
			}
			return projectViews.Where((CIMView view) => view.ViewType == id).ToList();
		}
	}
}
