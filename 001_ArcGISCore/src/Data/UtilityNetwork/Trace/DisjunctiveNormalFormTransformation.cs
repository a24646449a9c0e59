/*
 * Rewrites a tree of And and Or condition nodes into disjunctive normal form, an Or of And groups,
 * by distributing an And over an Or child. Each pass of TransformTree does at most one
 * distribution, so Transform restarts it from the root until a full pass changes nothing.
 * TransformTree walks left then right and sets each child's Parent on the way down so the
 * Or-under-And test can see the parent.
 */
namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
  /// <summary>
  /// Transforms a search criteria representation to a canonical form--disjunctive normal form.
  /// </summary>
  internal class DisjunctiveNormalFormTransformation
  {
    private ConditionalExpression _rootNode;

    internal DisjunctiveNormalFormTransformation(ConditionalExpression rootNode)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(rootNode, "rootNode");

      _rootNode = rootNode;
    }

    internal ConditionalExpression Transform()
    {
      bool hasTransformed;

      do
      {
        // Clearing the root's Parent keeps a parent left over from an earlier pass from making the
        // root look like an Or under an And.
        _rootNode.Parent = null;
        hasTransformed = TransformTree(ref _rootNode);
      } while (hasTransformed);

      return _rootNode;
    }

    private bool TransformTree(ref ConditionalExpression node)
    {
      if (IsTerminal(node))
        return false;

      if (IsInConjunctiveForm(node))
      {
        node = Transform(node as IBinaryExpression, node.Parent as IBinaryExpression);
        return true;
      }

      var leftExp = ((IBinaryExpression)node).LeftExpression;
      leftExp.Parent = node;
      if (TransformTree(ref leftExp))
      {
        // If the child was the Or just distributed, its replacement already stands for this whole
        // And and takes its place: (A OR B) AND C becomes (A AND C) OR (B AND C). Otherwise the
        // node is rebuilt around the new child.
        node = IsInConjunctiveForm(((IBinaryExpression)node).LeftExpression) ? leftExp
          : node is And ? new And(leftExp, ((IBinaryExpression)node).RightExpression) : new Or(leftExp, ((IBinaryExpression)node).RightExpression);
        return true;
      }

      var rightExp = ((IBinaryExpression)node).RightExpression;
      rightExp.Parent = node;
      if (TransformTree(ref rightExp))
      {
        node = IsInConjunctiveForm(((IBinaryExpression)node).RightExpression) ? rightExp
          : node is And ? new And(((IBinaryExpression)node).LeftExpression, rightExp) : new Or(((IBinaryExpression)node).LeftExpression, rightExp);
        return true;
      }

      return false;
    }

    private static bool IsTerminal(ConditionalExpression node)
    {
      return !(node is IBinaryExpression);
    }

    private static bool IsInConjunctiveForm(ConditionalExpression node)
    {
      return node is Or && node.Parent is And;
    }

    // Distributes the parent And over this Or: (L OR R) AND X ==> (L AND X) OR (R AND X).
    private ConditionalExpression Transform(IBinaryExpression node, IBinaryExpression parentNode)
    {
      ConditionalExpression otherExpression = null;

      if (node == parentNode.LeftExpression)
        otherExpression = parentNode.RightExpression;
      else
        otherExpression = parentNode.LeftExpression;

      return new Or(new And(node.LeftExpression, otherExpression), new And(node.RightExpression, otherExpression));
    }
  }
}
