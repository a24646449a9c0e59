/*
 * COM-visible struct holding an int layer ID and an OID array.
 */
using System.Runtime.InteropServices;

[ComVisible(true)]
public struct MapMemberSelection
{
	public int layerID;
	public int[] oids;
}
