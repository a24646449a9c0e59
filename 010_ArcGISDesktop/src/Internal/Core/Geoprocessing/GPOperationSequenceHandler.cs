/*
 * Builds an operation-sequence XML from queued workflows and maps the returned result back onto
 * items as commit errors. Each workflow pairs the items that can receive errors with the
 * operations to serialize. Callers add workflows, call GenerateXml, then pass the response to
 * ProcessResult, whose pairing relies on the same list order. GPOperation.GetXmlElement turns each
 * operation into an element named by its tag, with one child element per parameter value, one per
 * array entry, or nested elements for child parameters. ClearCommitErrors sets every item's
 * CommitError back to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace ArcGIS.Desktop.Internal.Core.Geoprocessing
{
  public class GPOperationSequenceHandler : IGPOperationSequenceHandler
  {
    #region Constants
    private const string _operationSequenceTag = "operationSequence";
    private const string _workflowTag = "workflow";
    #endregion

    /// <summary>
    /// Item1 holds the items that receive errors, and Item2 the operations that are serialized.
    /// ProcessResult pairs the n-th result workflow with the n-th tuple that has operations.
    /// </summary>
    private List<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> _workflowList;

    /// <summary>
    /// Returns the live list rather than a copy, so subclasses see and change the same workflows
    /// that GenerateXml and ProcessResult walk.
    /// </summary>
    protected List<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> WorkflowList
    {
      get { return _workflowList; }
    }

    public GPOperationSequenceHandler()
    {
      _workflowList = new List<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>>();
    }

    public void AddWorkflow(Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>> workflow)
    {
      _workflowList.Add(workflow);
    }

    public void AddWorkflows(IEnumerable<Tuple<IEnumerable<IGPOperationItem>, IEnumerable<IGPOperation>>> workflows)
    {
      foreach (var workflow in workflows)
        _workflowList.Add(workflow);
    }

    public void ClearCommitErrors()
    {
      if(!_workflowList.Any())
        return;

      foreach (var tuple in _workflowList)
      {
        var itemEnumerator = tuple.Item1;
        if (itemEnumerator.Any())
        {
          foreach (var workflowItem in itemEnumerator)
            workflowItem.CommitError = null;
        }
      }
    }

    /// <summary>
    /// Generates an XML element that is used for the validation service in appliesTo() and for 
    /// the tool dialog.
    /// </summary>
    /// <returns>XML Element for the workflow operation(s)</returns>
    public string GenerateXml()
    {
      //Don't need to create XML unless there is a workflow to validate
      if(!_workflowList.Any())
        return null;

      XmlDocument xDoc = new XmlDocument();
      XmlNode root = xDoc.AppendChild(xDoc.CreateElement(_operationSequenceTag));

      // A tuple without operations emits no workflow element. ProcessResult skips such tuples
      // so that the pairing by position holds for every later tuple.
      foreach (var tuple in _workflowList)
      {
        var operationEnumerator = tuple.Item2;
        if (!operationEnumerator.Any())
          continue;

        XmlElement workflowElement = xDoc.CreateElement(_workflowTag);
        foreach (var operation in operationEnumerator)
        {
          // An operation that returns null adds nothing, but its workflow element is still
          // appended, even if it ends up empty.
          XmlElement xElement = operation.GetXmlElement(ref xDoc);
          if(xElement != null)
            workflowElement.AppendChild(xElement);
        }
          
        root.AppendChild(workflowElement);
      }

      return xDoc.OuterXml;
    }

    /// <summary>
    /// Consumes the parsed result destructively: each handled operation and workflow node is
    /// removed, so FirstChild always points at the next unprocessed one. The document's first node
    /// is taken as the operationSequence root.
    /// </summary>
    public void ProcessResult(string resultXml)
    {
      XmlDocument xDoc = new XmlDocument();
      xDoc.LoadXml(resultXml);
      XmlNode root  = xDoc.FirstChild;

      foreach (var tuple in _workflowList)
      {
        if (!tuple.Item2.Any())
          continue;
        // A null here means the result has fewer workflows than the list has tuples with
        // operations, so the remaining tuples get no errors.
        XmlNode workflowNode = root.FirstChild;
        if(workflowNode == null)
          break;
        List<IGPOperationItem> itemEnumerator = tuple.Item1.ToList();
        int index = 0;
        IGPOperationItem currentItem = itemEnumerator.FirstOrDefault();
        bool hasError = false;

        // Once an error is found, the loop stops after the current operation. Every error inside
        // that operation is still handed out, but later operations in the workflow are skipped.
        while (!hasError && workflowNode.FirstChild != null)
        {
          XmlNode op = workflowNode.FirstChild;

          while (op.FirstChild != null)
          {
            XmlNode child = op.FirstChild;
            if (child != null)
            {
              // A child counts as an error when its first attribute reads "error" in any letter
              // case. The child's text becomes the error message.
              if (child.Attributes?.Count > 0 && string.Equals(child.Attributes[0].InnerText, "error", StringComparison.OrdinalIgnoreCase))
              {
                hasError = true;
                // With a single item, messages collect on it. For example, "bad" and then "worse"
                // from the same operation give "bad worse".
                if (itemEnumerator.Count() == 1)
                {
                  if (currentItem != null && !currentItem.HasCommitError)
                    currentItem.CommitError = child.InnerText;
                  else if(currentItem != null)
                    currentItem.CommitError += " " + child.InnerText;
                }
                else
                {
                  // With items [A, B, C], the first error goes to A, the next to B and the third to
                  // C; a fourth is dropped. An item that already has an error keeps it.
                  try
                  {
                    currentItem = itemEnumerator[index++];
                    if(currentItem != null && !currentItem.HasCommitError)
                      currentItem.CommitError = child.InnerText;
                  }
                  catch (ArgumentOutOfRangeException)
                  {
                  }
                }
              }
            }
            // Removing the handled child advances FirstChild; without it this loop would never
            // end.
            op.RemoveChild(child);
          }
          workflowNode.RemoveChild(op);
        }
        // Dropping the finished workflow makes the next tuple read the next workflow element.
        root.RemoveChild(workflowNode);
      }
    }

    /// <summary>
    /// This is true as soon as any workflow was added, even one whose operation list is empty.
    /// </summary>
    public bool HasOperations()
    {
      return _workflowList.Any();
    }
  }

  /// <summary>
  /// A single-value parameter. HasValue is false for a null, empty or whitespace-only value, and it
  /// never reports multiple values.
  /// </summary>
  public class GPOperationParameter : IGPOperationParameter
  {
    private string _value;

    #region Constructor

    public GPOperationParameter(string tag, string value, bool optional = false)
    {
      Tag = tag;
      _value = value;
      Optional = optional;
    }

    #endregion

    #region IGPOperationParameter Implementation

    public string Tag { get; }

    public bool Optional { get; }

    public bool HasValue
    {
      get { return !string.IsNullOrWhiteSpace(_value); }
    }

    public bool HasMultiValue
    {
      get { return false; }
    }

    public string GetValueString()
    {
      return _value;
    }

    public string[] GetMultiValue()
    {
      return new string[] {};
    }

    #endregion
  }

  /// <summary>
  /// An array parameter. HasMultiValue is true for any non-null array, even an empty one, which
  /// then yields no elements.
  /// </summary>
  public class GPOperationArrayParameter : IGPOperationParameter
  {
    private string[] _array;

    public GPOperationArrayParameter(string tag, string[] array, bool optional = false)
    {
      Tag = tag;
      _array = array;
      Optional = optional;
    }

    #region IGPOperationParameter Implementation

    public string Tag { get; }

    public bool Optional { get; }

    public bool HasValue
    {
      get { return false; }
    }

    public bool HasMultiValue
    {
      get { return (_array != null); }
    }

    public string GetValueString()
    {
      return null;
    }

    public string[] GetMultiValue()
    {
      return _array ?? new string[] { };
    }

    #endregion
  }

  /// <summary>
  /// Through IGPOperationParameter the hiding HasValue below is used, because this class lists the
  /// interface again. So the parameter is emitted only when it has children, whatever its own
  /// value.
  /// </summary>
  public class GPOperationWithChildrenParameter : GPOperationParameter, IGPOperationParameter
  {
    private List<IGPOperationParameter> _children;

    public GPOperationWithChildrenParameter(string tag, string value, IEnumerable<IGPOperationParameter> children,
                                            bool optional = false)
      : base(tag, value, optional)
    {
      _children = new List<IGPOperationParameter>();
      // The children are copied into a private list at construction, so later changes to the
      // passed sequence are not seen.
      _children.AddRange(children);
    }

    public new bool HasValue
    {
      get { return _children.Count > 0; }
    }

    public IEnumerable<IGPOperationParameter> GetChildren()
    {
      return _children;
    }
  }

  /// <summary>
  /// The tag becomes the element name. Subclasses supply parameters through SetParameters; with
  /// none set, the element comes out empty.
  /// </summary>
  public abstract class GPOperation : IGPOperation
  {
    private IEnumerable<IGPOperationParameter> _parameters;
    private string _tag;

    public GPOperation(string tag)
    {
      _tag = tag;
    }

    protected void SetParameters(IEnumerable<IGPOperationParameter> parameters)
    {
      _parameters = parameters;
    }

    public virtual XmlElement GetXmlElement(ref XmlDocument doc)
    {
      XmlElement xElement = doc.CreateElement(_tag);
      if (_parameters != null)
      {
        foreach (IGPOperationParameter param in _parameters)
        {
          var list = CreateXMLElements(doc, param);
          foreach (var element in list)
          {
            xElement.AppendChild(element);
          }
        }
      }
      return xElement;
    }

    private IEnumerable<XmlElement> CreateXMLElements(XmlDocument doc, IGPOperationParameter param)
    {
      List<XmlElement> elements = new List<XmlElement>();
      // An optional parameter without any value also produces nothing, because neither branch
      // below runs.
      if (!param.Optional && !param.HasValue && !param.HasMultiValue)
        return elements; //This parameter is required to run this operation

      if (param.HasValue)
      {
        XmlElement pElement = doc.CreateElement(param.Tag);
        // A plain parameter always has non-blank text at this point. A children parameter may have
        // an empty value, and then its element only wraps the child elements.
        if (!String.IsNullOrEmpty(param.GetValueString()))
          pElement.InnerText = (param.GetValueString());

        //check this parameter for any children parameters
        if (param is GPOperationWithChildrenParameter)
        {
          var childParameters = (param as GPOperationWithChildrenParameter).GetChildren();
          foreach (var childParameter in childParameters)
          {
            // Recursion nests child parameters, and their children in turn, under this element.
            var childrenOfChild = CreateXMLElements(doc, childParameter);
            foreach (var child in childrenOfChild)
            {
              pElement.AppendChild(child);
            }
          }
        }

        elements.Add(pElement);
      }
      else if (param.HasMultiValue)
      {
        // Repeats the tag once per entry. For example, tag "field" with ["a","b"] gives two
        // "field" elements holding "a" and "b".
        foreach (string multiValue in param.GetMultiValue())
        {
          XmlElement pElement = doc.CreateElement(param.Tag);
          pElement.InnerText = (multiValue);
          elements.Add(pElement);
        }
      }

      return elements;
    }
  }
}
