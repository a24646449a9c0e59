namespace com.esri.lib3d.buffers
{
/// <summary>
/// Helper class for C3DRenderingBufferData and derived classes.
/// </summary>
internal sealed class C3DMaterialUtilities
{
	// find index of material that is used for this face, return -1 if face is in the part where textures are not used
	internal static int getMaterialIndex(int[] mat2face, int faceIndex)
	{
		// Assumes mat2face holds ascending start faces, one per material. Example: {0, 4, 10} with
		// face 5 gives 1; if the first start is above the face, the result is -1.
		int matIndex = -1;

		for (int i = 0; i < mat2face.Length; i++)
		{
			if (mat2face[i] > faceIndex)
			{
				break;
			}

			matIndex = i;
		}

		return matIndex;
	}
}

}
