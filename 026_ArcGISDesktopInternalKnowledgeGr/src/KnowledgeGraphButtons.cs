/*
 * Five framework buttons each pass a click to a static KnowledgeGraphModule operation and set
 * Enabled in OnUpdate from a module predicate, so the behaviour and the enablement rules live in
 * the module, not in the buttons. The three open-view buttons share IsContextButtonEnabled, while
 * deletion and clipboard copy each have their own predicate.
 */
using System;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.Internal.Core;

using Path = System.IO.Path;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal class OpenInvestigationViewButton : Button
  {
    /// <summary>
    /// Called when the Button is clicked.
    /// </summary>
    protected override void OnClick()
    {
      KnowledgeGraphModule.OnKnowledgeGraphViewOpen();
    }

    protected override void OnUpdate()
    {
      // The framework calls OnUpdate repeatedly, so Enabled is recomputed from the module's
      // current state each time rather than fixed once.
      Enabled = KnowledgeGraphModule.IsContextButtonEnabled();
    }
  }

  internal class OpenInvestigationViewTocButton : Button
  {
    /// <summary>
    /// Called when the Button is clicked.
    /// </summary>
    protected override void OnClick()
    {
      KnowledgeGraphModule.OnKnowledgeGraphViewOpenItemTOC();
    }

    protected override void OnUpdate()
    {
      Enabled = KnowledgeGraphModule.IsContextButtonEnabled();
    }
  }

  internal class DeleteTypeButton : Button
  {
    /// <summary>
    /// Called when the Button is clicked.
    /// </summary>
    protected override async void OnClick()
    {
      // The deletion is awaited inside an async void override, so the click handler returns to the
      // framework while the deletion continues.
      await KnowledgeGraphModule.DeleteType();
    }

    protected override void OnUpdate()
    {
      Enabled = KnowledgeGraphModule.IsDeleteContextButtonEnabled();
    }
  }

  internal class OpenInvestigationViewItemButton : Button
  {
    /// <summary>
    /// Called when the Button is clicked.
    /// </summary>
    protected override void OnClick()
    {
      // Passes null as the module's item argument, unlike the TOC variant, which calls a separate
      // module entry point.
      KnowledgeGraphModule.OnKnowledgeGraphViewOpenItem(null);
    }

    protected override void OnUpdate()
    {
      Enabled = KnowledgeGraphModule.IsContextButtonEnabled();
    }
  }

    internal class CopyQueryDefinitionToClipboard : Button
    {
        /// <summary>
        /// Called when the Button is clicked.
        /// </summary>
        protected override void OnClick()
        {
            KnowledgeGraphModule.CopyQueryDefinitionToClipboard();
        }

        protected override void OnUpdate()
        {
            // Enablement comes from a predicate of its own, not the context check the open-view
            // buttons use.
            Enabled = KnowledgeGraphModule.IsQueryDefinitionCopyToClipboardEnabled();
        }
    }
}
