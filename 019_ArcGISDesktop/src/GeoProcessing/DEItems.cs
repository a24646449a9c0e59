/*
 * Builds the list of data engineering tools by matching each name in
 * GeoprocessingModule.DEToolGroupInformation.InformationDeTools against the loaded system
 * toolboxes. Each match is wrapped in a DEToolInfoContainer that carries its group and its
 * disabled-parameter map. Reading ToolInfoItems for the first time starts a background load.
 * UpdateToolInfoItems rebuilds the list in place and can filter it for non-feature-class input.
 * Both paths toggle the _busy callback and raise a change for ToolInfoItems when done. find_branch
 * walks the tool tree, and the locate helpers use it to select a tool and expand its ancestors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  internal class DEItems : toolItemsBase
  {

    /// <summary>
    /// Null means no list has been built yet; both the getter and select_by test it.
    /// </summary>
    IEnumerable<DEToolInfoContainer> _toolsets = null;
    bool _loading = false;
    /// <summary>
    /// Starts true because the lazy getter builds the unfiltered list, the same one
    /// UpdateToolInfoItems(true) builds, so a later call with true returns early.
    /// </summary>
    bool _builtForFeatureClass = true;

    public override string Title => "Data Engineering Functions";

    public DEItems() { }

    public override IEnumerable<object> ToolInfoItems
    {
      get
      {
        if (_toolsets != null)
          return _toolsets.Cast<object>();
        // While the work item runs, callers get _toolsets, which is still null, and must wait for
        // the change notification.
        if (_loading)
          return _toolsets;
        _loading = true;

        ThreadPool.QueueUserWorkItem(async _ =>
        {
          _busy(true);
          var system_tools = await ToolboxUtil.LoadToolboxAsync(ToolboxUtil.system_toolboxes);

          List<DEToolInfoContainer> toolList = new List<DEToolInfoContainer>();
          foreach (var toolName in GeoprocessingModule.DEToolGroupInformation.InformationDeTools.Keys)
          {
            SupportOutputDETool tool = GeoprocessingModule.DEToolGroupInformation.InformationDeTools[toolName];
            // find_branch returns the tool first and its parent groups after it, so refTools[0] is
            // the executable tool itself.
            var refTools = find_branch(system_tools, i => i.toolName == toolName && i.toolboxalias == tool.Toolset);
            if (refTools != null)
              toolList.Add(new DEToolInfoContainer { ToolMV = refTools[0], Group = tool.Group, DisableParameter = tool.ParameterNameDisabledList });
          }
          _toolsets = toolList.AsEnumerable<DEToolInfoContainer>();

          _busy(false);
          NotifyPropertyChanged(() => ToolInfoItems);
        });
        return _toolsets;
      }
    }

    /// <summary>
    /// This is async void, so callers cannot await it; the list and notification arrive after the
    /// toolbox load completes.
    /// </summary>
    public async void UpdateToolInfoItems(bool isFeatureClass = true)
    {
      // Rebuilds only when the flag differs from the one the current list was built with.
      if (_toolsets != null && _builtForFeatureClass == isFeatureClass)
        return;
      var system_tools = await ToolboxUtil.LoadToolboxAsync(ToolboxUtil.system_toolboxes);
      _busy(true);
      List<DEToolInfoContainer> toolList = new List<DEToolInfoContainer>();
      foreach (var toolName in GeoprocessingModule.DEToolGroupInformation.InformationDeTools.Keys)
      {
        SupportOutputDETool tool = GeoprocessingModule.DEToolGroupInformation.InformationDeTools[toolName];
        if (isFeatureClass)
        {
          var refTools = find_branch(system_tools, i => i.toolName == toolName && i.toolboxalias == tool.Toolset);
          if (refTools != null)
            toolList.Add(new DEToolInfoContainer { ToolMV = refTools[0], Group = tool.Group, DisableParameter = tool.ParameterNameDisabledList });
        }
        else
        {
          // For non-feature-class input, only tools whose SupportAllDatasetTypes is false are
          // kept; of three tools with one flagged true, two remain.
          if (!tool.SupportAllDatasetTypes)
          {
            var refTools = find_branch(system_tools, i => i.toolName == toolName && i.toolboxalias == tool.Toolset);
            if (refTools != null)
              toolList.Add(new DEToolInfoContainer { ToolMV = refTools[0], Group = tool.Group, DisableParameter = tool.ParameterNameDisabledList });
          }  
        }
      }
      _toolsets = toolList.AsEnumerable<DEToolInfoContainer>();
      _builtForFeatureClass = isFeatureClass;

      _busy(false);
      NotifyPropertyChanged(() => ToolInfoItems);
    }

    /// <summary>
    /// Depth-first search in which executable nodes are leaves tested by the predicate and other
    /// nodes are groups searched through Items. On the first hit, each enclosing group is appended
    /// as the recursion unwinds, giving [tool, parent, grandparent, ...]. Returns null when nothing
    /// matches.
    /// </summary>
    private static List<ToolInfoViewModel> find_branch(IEnumerable<ToolInfoViewModel> list, System.Func<ToolInfoViewModel, bool> fnd)
    {
      foreach (var ti in list)
      {
        if (ti.IsExecutable)
        {
          if (fnd(ti))
            return new List<ToolInfoViewModel> { ti };
        }
        else
        {
          var li = find_branch(ti.Items, fnd);
          if (li != null)
          {
            li.Add(ti);
            return li;
          }
        }
      }
      return null;
    }

    protected static bool locate_in(IEnumerable<DEToolInfoContainer> allv, ToolInfo tool)
    {
      var all = allv.Select(i => i.ToolMV);
      // Matching is by short execute path, not by object identity, so a ToolInfo from elsewhere
      // can find its view model here.
      string path = tool.getExecutePathShort(false);
      var pti = find_branch(all, i => i.getExecutePathShort(false) == path);
      if (pti != null)
      {
        // Clears only the first selected node found, so at most one selection is expected.
        var ac = find_branch(all, it => it.IsSelected);
        if (ac != null)
          ac[0].IsSelected = false;
        // All is used only to visit every ancestor after the tool and set IsExpanded; the
        // predicate is always true, so it never stops early.
        pti.Skip(1).All(it => (it.IsExpanded = true) || true);
        pti[0].IsSelected = true;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Same as locate_in but searches view models directly rather than containers.
    /// </summary>
    protected static bool locate_in_string(IEnumerable<ToolInfoViewModel> all, ToolInfo tool)
    {
      string path = tool.getExecutePathShort(false);
      var pti = find_branch(all, i => i.getExecutePathShort(false) == path);
      if (pti != null)
      {
        var ac = find_branch(all, it => it.IsSelected);
        if (ac != null)
          ac[0].IsSelected = false;
        pti.Skip(1).All(it => (it.IsExpanded = true) || true);
        pti[0].IsSelected = true;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Returns false until the list has been loaded; the search itself runs synchronously.
    /// </summary>
    public override Task<bool> select_by(ToolInfo tool)
    {
      if (_toolsets != null)
        return Task.FromResult<bool>(locate_in(_toolsets, tool));
      return Task.FromResult<bool>(false);
    }

  }

}
