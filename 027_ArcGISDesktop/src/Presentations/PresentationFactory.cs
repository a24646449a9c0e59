using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Runtime.Serialization.Json;
using System.Windows;
using CIMPresentationPage = ArcGIS.Core.CIM.CIMPresentationPage;
using CIMPresentationPageItem = ArcGIS.Core.Internal.CIM.ICIMPresentationPageItem;
using CIMPresentationPageItemWithDo = ArcGIS.Core.CIM.CIMPresentationPageItemWithDO;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Factory class used to create Presentation objects.
  /// </summary>
  /// <remarks>
  /// <para><c>Presentation</c> objects created by this factory are created and automatically associated with the currently open project. If no project container is available, the <c>Create*</c> methods return null.</para>
  /// </remarks>
  /// <example>
  /// <para>Create a new presentation</para>
  /// <code>
  /// string uri = PresentationFactory.CreatePresentation();
  /// </code>
  /// </example>
  /// <example>
  /// <para>Create a new presentation with a specified name</para>
  /// <code>
  /// string uri = PresentationFactory.CreatePresentation("My New Presentation");
  /// </code>
  /// </example>
  public class PresentationFactory : IPresentationFactory
  {
    /// <summary>
    /// Assigned once by the static constructor, so every caller of Instance shares the same
    /// factory.
    /// </summary>
    private static readonly PresentationFactory _instance = null;

    #region Constructor 

    /// <summary>
    /// Private so the only instance is the one built in the static constructor.
    /// </summary>
    private PresentationFactory() { }

    static PresentationFactory()
    {
      _instance = new PresentationFactory();
    }

    /// <summary>
    /// Access the singleton instance.
    /// </summary>
    public static IPresentationFactory Instance => _instance;

    #endregion Constructor 

    #region Presentations
    /// <summary>
    /// Create a new <c>Presentation</c>.
    /// </summary>
    /// <returns>The new <c>Presentation</c>.</returns>
    /// <remarks>
    /// <para>The <c>Presentation</c>'s <c>Name</c> property is set by ArcGIS Pro. In the current implementation, "Presentation1" is used but this subject to change.</para>
    /// </remarks>
    public Presentation CreatePresentation()
    {
      // Per OnPresentationsAdding(): "If no presentation name is explicitly assigned when
      // this method is invoked, the SDK performs its own literal translation to evaluate
      // what default name to apply. To adhere to best engineering practices on SDK consumption,
      // the SDK indirectly assigns a presentation name by providing an empty string as the argument."
      return CreatePresentation(string.Empty);
    }

    /// <summary>
    /// Create a new <c>Presentation</c> with the given name.
    /// </summary>
    /// <param name="name">Proposed name for the new presentation.</param>
    /// <returns>The new <c>Presentation</c>.</returns>
    public Presentation CreatePresentation(string name)
    {
      // Must run on the worker thread before any project or service access.
      PresentationUtils.EnsureWorkerThread();
      // With no open project container there is nothing to own the new presentation, so callers
      // get null rather than an exception.
      if (!PresentationUtils.ValidateContainer())
        return null;

      var ps = PresentationsModule.PresentationService;
      if (ps == null)
        return null;

      // The project id scopes the service call to the current project.
      var id = Project.Current.GetID();
      // The name is passed by ref because the service may replace it; an empty name asks the
      // service to choose the default, and the final name is the one registered below.
      var uri = ps.CreatePresentation(id, ref name);

      // add an item to the project
      ProjectOperationHelpers.AddProjectItem("Presentation", uri, name, "");

      // The project item is added before the lookup so the wrapper is created for a presentation
      // the project already lists.
      return PresentationsModule.Current.GetPresentation(uri, createIfNecessary: true);
    }

    /// <summary>
    /// Create a new <c>Presentation</c> as a copy of the source <c>Presentation</c>.
    /// </summary>
    /// <param name="sourcePresentation">Presentation to be copied</param>
    /// <returns>A new <c>Presentation</c> as a copy of the source presentation</returns>
    /// <remarks>
    /// <para>The <c>Presentation</c>'s <c>Name</c> property is set by ArcGIS Pro. In the current implementation, "Presentation1" is used but this subject to change.</para>
    /// </remarks>
    public Presentation CopyPresentation(Presentation sourcePresentation)
    {
      // A null source is a caller error and throws, unlike an invalid source or missing project,
      // which return null.
      if (sourcePresentation == null)
        throw new ArgumentNullException("Null input presentation");

      PresentationUtils.EnsureWorkerThread();
      // A source that is no longer valid is treated like a missing project and yields null.
      if (!PresentationUtils.ValidateContainer() || !sourcePresentation.IsValid)
        return null;

      var ps = PresentationsModule.PresentationService;
      if (ps == null)
        return null;

      var id = Project.Current.GetID();
      // load the source presentation
      var json = ps.QueryPresentationJSON(id, sourcePresentation.URI);
      // An empty JSON means the source could not be read, so nothing is pasted.
      if (String.IsNullOrEmpty(json))
        return null;

      // paste the presentation with a new obj id
      var uri = PresentationUtils.PastePresentation(id, json);

      // The pasted copy gets its own URI, so this returns a new wrapper rather than the source
      // presentation.
      return PresentationsModule.Current.GetPresentation(uri, createIfNecessary: true);
    }
    #endregion
  }
}
