/*
 * Sends each rendered camera frame through the inherited PerformOnRenderImage, and tells Unity
 * that this effect turns HDR images into LDR output.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ImageEffectTransformsToLDR]
[ExecuteInEditMode]
[HelpURL("https://projectwilberforce.github.io/cameralens/manual/")]
public class FinalCameraEffectsProWithTonemapping : FinalCameraEffectsProCommandBuffer {

void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        PerformOnRenderImage(source, destination);
    }
}
