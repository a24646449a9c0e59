/*
 * Keeps keys sorted in a circular doubly linked list around a head node whose key is null, ordered
 * by the Leq callback, which also receives the frame object. InsertBefore walks backward from a
 * given node and links the new key after the first key that is Leq it. Search walks forward to the
 * first key the searched key is Leq, and returns head when there is none. Delete only relinks the
 * neighbours. After Reset the dictionary cannot be used again.
 */
namespace com.esri.lib3d.tesselator;

internal class Dict
{
    internal DictNode head;
    internal object frame;
    internal Leq leq;

    internal interface Leq
    {
        bool Leq(object frame, object key1, object key2);
    }

    internal Dict(object frame, Leq leq)
    {
        this.head = new DictNode();
        this.head.next = head;
        this.head.prev = head;
        this.frame = frame;
        this.leq = leq;
    }

    internal void Reset()
    {
        head = null;
        frame = null;
        leq = null;
    }

    internal DictNode Min => head.next;

    internal DictNode Insert(object key)
    {
        return InsertBefore(head, key);
    }

    internal DictNode InsertBefore(DictNode node, object key)
    {
        node = node.prev;
        // The null key of head stops the walk, so a key smaller than every stored key is linked
        // directly after head.
        while (node.key != null && !leq.Leq(frame, node.key, key))
        {
            node = node.prev;
        }
        DictNode newNode = new()
        {
            key = key,
            next = node.next
        };
        node.next.prev = newNode;
        newNode.prev = node;
        node.next = newNode;

        return newNode;
    }

    internal static object Key(DictNode aNode)
    {
        return aNode.key;
    }

    internal static DictNode Succ(DictNode aNode)
    {
        return aNode.next;
    }

    internal static DictNode Pred(DictNode aNode)
    {
        return aNode.prev;
    }

    internal static void Delete(DictNode node)
    {
        node.next.prev = node.prev;
        node.prev.next = node.next;
    }

    internal DictNode Search(object key)
    {
        DictNode node = head;
        // Example: with keys 1, 3 and 5 and a numeric Leq, Search(4) passes 1 and 3 and returns
        // the node holding 5.
        do
        {
            node = node.next;
        } while (node.key != null && !leq.Leq(frame, key, node.key));

        return node;
    }
}
