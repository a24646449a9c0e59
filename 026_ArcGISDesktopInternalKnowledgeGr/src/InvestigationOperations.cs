/*
 * Each class is one undoable change to an investigation's saved query definitions or filtered find
 * paths configurations, named by the investigation's URI. The base class sends Do and Redo to
 * Apply and Undo to Revert, and each subclass pairs two helper calls that reverse each other: add
 * with delete, a rename from old to new with new to old, an update with an update back to the
 * saved state. Project.Current is read on every call rather than kept. An update operation reads
 * the saved state in its constructor, so it has to be built before the change is saved.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An undoable change of an investigation's saved query definitions or filtered find paths
  /// configurations (KnowledgeGraphInvestigation hands them to its operation manager): done on the
  /// calling worker thread, undone and redone on the queued one.
  /// </summary>
  internal abstract class InvestigationItemOperation : Operation
  {
    /// <summary>
    /// The name is the label the operation carries as a step.
    /// </summary>
    protected InvestigationItemOperation(string investigationUri, string name)
    {
      InvestigationUri = investigationUri;
      Name = name;
    }

    protected string InvestigationUri { get; }

    public override string Name { get; }

    /// <summary>
    /// Returns whether the change took; Do hands that result on unchanged.
    /// </summary>
    protected abstract bool Apply();

    protected abstract bool Revert();

    /// <summary>
    /// Runs on the calling thread, with no QueuedTask wrapping of its own.
    /// </summary>
    protected override bool Do() => Apply();

    /// <summary>
    /// Undo and redo are wrapped in QueuedTask.Run, so the helpers run on the queued thread there.
    /// </summary>
    protected override Task UndoAsync() => QueuedTask.Run(() => Revert());

    protected override Task RedoAsync() => QueuedTask.Run(() => Apply());
  }

  internal class AddQueryDefinitionOperation : InvestigationItemOperation
  {
    private readonly CIMKnowledgeGraphQueryDefinition _queryDefinition;

    /// <summary>
    /// Keeps the definition object itself; Apply adds and Revert deletes that same object.
    /// </summary>
    public AddQueryDefinitionOperation(string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
      : base(investigationUri, "Add query definition") => _queryDefinition = queryDefinition;

    // The helper may rename the definition to keep names unique; undo deletes it by that name.
    protected override bool Apply() => QueryDefinitionHelper.AddQueryDefinition(Project.Current, InvestigationUri, _queryDefinition);

    protected override bool Revert() => QueryDefinitionHelper.DeleteQueryDefinition(Project.Current, InvestigationUri, _queryDefinition);
  }

  internal class DeleteQueryDefinitionOperation : InvestigationItemOperation
  {
    private readonly CIMKnowledgeGraphQueryDefinition _queryDefinition;

    public DeleteQueryDefinitionOperation(string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
      : base(investigationUri, "Delete query definition") => _queryDefinition = queryDefinition;

    protected override bool Apply() => QueryDefinitionHelper.DeleteQueryDefinition(Project.Current, InvestigationUri, _queryDefinition);

    /// <summary>
    /// Undo adds the same object back through the add helper.
    /// </summary>
    protected override bool Revert() => QueryDefinitionHelper.AddQueryDefinition(Project.Current, InvestigationUri, _queryDefinition);
  }

  internal class UpdateQueryDefinitionOperation : InvestigationItemOperation
  {
    private readonly CIMKnowledgeGraphQueryDefinition _queryDefinition;
    /// <summary>
    /// The definition saved under the same name when the operation was built; null when none was
    /// saved.
    /// </summary>
    private readonly CIMKnowledgeGraphQueryDefinition _original;

    /// <summary>The definition as saved before the update is read again, for the undo.</summary>
    public UpdateQueryDefinitionOperation(string investigationUri, CIMKnowledgeGraphQueryDefinition queryDefinition)
      : base(investigationUri, "Update query definition")
    {
      _queryDefinition = queryDefinition;
      // Read here and not in Apply, because after the update the saved definition would already be
      // the new one.
      _original = QueryDefinitionHelper.GetQueryDefinition(Project.Current, investigationUri, queryDefinition.Name);
    }

    protected override bool Apply() => QueryDefinitionHelper.UpdateQueryDefinition(Project.Current, InvestigationUri, _queryDefinition);

    /// <summary>
    /// With no saved original the undo changes nothing and returns false.
    /// </summary>
    protected override bool Revert() => _original != null && QueryDefinitionHelper.UpdateQueryDefinition(Project.Current, InvestigationUri, _original);
  }

  /// <summary>
  /// Example: renaming Roads to Routes undoes as a rename of Routes to Roads, and redoes as the
  /// first rename again.
  /// </summary>
  internal class RenameQueryDefinitionOperation : InvestigationItemOperation
  {
    private readonly string _oldName;
    private readonly string _newName;

    public RenameQueryDefinitionOperation(string investigationUri, string oldName, string newName)
      : base(investigationUri, "Rename query definition")
    {
      _oldName = oldName;
      _newName = newName;
    }

    protected override bool Apply() => QueryDefinitionHelper.RenameQueryDefinition(Project.Current, InvestigationUri, _oldName, _newName);

    protected override bool Revert() => QueryDefinitionHelper.RenameQueryDefinition(Project.Current, InvestigationUri, _newName, _oldName);
  }

  internal class AddFilteredFindPathsConfigurationOperation : InvestigationItemOperation
  {
    private readonly CIMFilteredFindPathsConfiguration _configuration;

    public AddFilteredFindPathsConfigurationOperation(string investigationUri, CIMFilteredFindPathsConfiguration configuration)
      : base(investigationUri, "Add filtered find paths configuration") => _configuration = configuration;

    /// <summary>
    /// The add helper takes a list, so the one configuration goes in as a list of one.
    /// </summary>
    protected override bool Apply() =>
      FFPConfigHelper.AddFFPConfigurations(Project.Current, InvestigationUri, new List<CIMFilteredFindPathsConfiguration> { _configuration });

    /// <summary>
    /// Deletes the same configuration object that Apply added.
    /// </summary>
    protected override bool Revert() => FFPConfigHelper.DeleteFFPConfiguration(Project.Current, InvestigationUri, _configuration);
  }

  internal class DeleteFilteredFindPathsConfigurationOperation : InvestigationItemOperation
  {
    private readonly CIMFilteredFindPathsConfiguration _configuration;

    public DeleteFilteredFindPathsConfigurationOperation(string investigationUri, CIMFilteredFindPathsConfiguration configuration)
      : base(investigationUri, "Delete filtered find paths configuration") => _configuration = configuration;

    protected override bool Apply() => FFPConfigHelper.DeleteFFPConfiguration(Project.Current, InvestigationUri, _configuration);

    /// <summary>
    /// Undo puts the deleted configuration back through the add helper, again as a list of one.
    /// </summary>
    protected override bool Revert() =>
      FFPConfigHelper.AddFFPConfigurations(Project.Current, InvestigationUri, new List<CIMFilteredFindPathsConfiguration> { _configuration });
  }

  internal class UpdateFilteredFindPathsConfigurationOperation : InvestigationItemOperation
  {
    private readonly CIMFilteredFindPathsConfiguration _configuration;
    /// <summary>
    /// As with query definitions: the configuration saved under the same name when the operation
    /// was built, or null.
    /// </summary>
    private readonly CIMFilteredFindPathsConfiguration _original;

    public UpdateFilteredFindPathsConfigurationOperation(string investigationUri, CIMFilteredFindPathsConfiguration configuration)
      : base(investigationUri, "Update filtered find paths configuration")
    {
      _configuration = configuration;
      // Read before the update is applied, so it still holds the saved state.
      _original = FFPConfigHelper.GetFFPConfiguration(Project.Current, investigationUri, configuration.Name);
    }

    protected override bool Apply() => FFPConfigHelper.UpdateFFPConfiguration(Project.Current, InvestigationUri, _configuration);

    /// <summary>
    /// Without a saved original the undo changes nothing and returns false.
    /// </summary>
    protected override bool Revert() => _original != null && FFPConfigHelper.UpdateFFPConfiguration(Project.Current, InvestigationUri, _original);
  }

  internal class RenameFilteredFindPathsConfigurationOperation : InvestigationItemOperation
  {
    private readonly string _oldName;
    private readonly string _newName;

    public RenameFilteredFindPathsConfigurationOperation(string investigationUri, string oldName, string newName)
      : base(investigationUri, "Rename filtered find paths configuration")
    {
      _oldName = oldName;
      _newName = newName;
    }

    protected override bool Apply() => FFPConfigHelper.RenameFFPConfiguration(Project.Current, InvestigationUri, _oldName, _newName);

    /// <summary>
    /// Undo swaps the names, renaming from the new name back to the old one.
    /// </summary>
    protected override bool Revert() => FFPConfigHelper.RenameFFPConfiguration(Project.Current, InvestigationUri, _newName, _oldName);
  }
}
