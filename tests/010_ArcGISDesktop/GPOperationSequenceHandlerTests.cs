/*
 * Gives GPOperationSequenceHandler workflows, each a pair of items and operations. It reads the
 * XML the handler writes, then hands it a result document and checks which item receives each
 * error message. Rule implements IGPOperationItem with plain string properties. AddRule writes an
 * empty addRule element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using Xunit;

namespace Tests.ArcGISDesktopCore
{
  public class GPOperationSequenceHandlerTests
  {
    private sealed class Rule : IGPOperationItem
    {
      /// <summary>
      /// Each Has flag is derived from its string, so setting CommitError alone makes
      /// HasCommitError true.
      /// </summary>
      public bool HasValidationError => !string.IsNullOrEmpty(ValidationError);
      public string ValidationError { get; set; }
      public bool HasCommitError => !string.IsNullOrEmpty(CommitError);
      public string CommitError { get; set; }
      public bool HasCommitWarning => !string.IsNullOrEmpty(CommitWarning);
      public string CommitWarning { get; set; }
    }

    private sealed class AddRule : IGPOperation
    {
      /// <summary>
      /// The element is created from doc but not appended; the expected XML shows the handler
      /// places it inside the workflow element.
      /// </summary>
      public XmlElement GetXmlElement(ref XmlDocument doc) => doc.CreateElement("addRule");
    }

    // A workflow without operations writes no workflow element, so the validation result holds
    // one workflow only: its error belongs to the workflow that had the operation.
    [Fact]
    public void ErrorGoesToTheWorkflowThatHadOperationsWhenAnEmptyOneComesFirst()
    {
      var empty = new Rule();
      var added = new Rule();
      var handler = new GPOperationSequenceHandler();
      // The empty workflow is added first. A handler that matched result workflows by position,
      // counting empty ones, would give "Field missing" to empty instead of added.
      handler.AddWorkflow(Tuple.Create<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new[] { empty }, new IGPOperation[0]));
      handler.AddWorkflow(Tuple.Create<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new[] { added }, new IGPOperation[] { new AddRule() }));

      Assert.Equal("<operationSequence><workflow><addRule /></workflow></operationSequence>", handler.GenerateXml());

      // The result holds one workflow element, matching what GenerateXml wrote, not the two
      // workflows that were added.
      handler.ProcessResult("<operationSequence><workflow><addRule><message type=\"error\">Field missing</message></addRule></workflow></operationSequence>");

      Assert.Null(empty.CommitError);
      Assert.Equal("Field missing", added.CommitError);
    }

    // With several items, the errors of a workflow go to its items in order, the first to the first.
    [Fact]
    public void ErrorsGoToTheItemsInOrderFromTheFirst()
    {
      var first = new Rule();
      var second = new Rule();
      var handler = new GPOperationSequenceHandler();
      handler.AddWorkflow(Tuple.Create<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>(new[] { first, second }, new IGPOperation[] { new AddRule() }));

      // Both messages sit under one operation, and the two items take them in order.
      handler.ProcessResult("<operationSequence><workflow><addRule><message type=\"error\">Field missing</message><message type=\"error\">Subtype missing</message></addRule></workflow></operationSequence>");

      Assert.Equal("Field missing", first.CommitError);
      Assert.Equal("Subtype missing", second.CommitError);
    }
  }
}
