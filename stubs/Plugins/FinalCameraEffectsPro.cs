// Stand-in for the asset-store image effect Final Camera Effects Pro, written for this project: nothing is
// rendered, the image passes through unchanged.
using UnityEngine;

public class FinalCameraEffectsProCommandBuffer : MonoBehaviour
{
	protected void PerformOnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
