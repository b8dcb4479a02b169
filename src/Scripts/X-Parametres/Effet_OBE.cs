/*
 * Camera image effect that passes each rendered frame to the inherited PerformOnRenderImage, also
 * while in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[HelpURL("https://projectwilberforce.github.io/cameralens/manual/")]
[AddComponentMenu("Image Effects/Rendering/Final Camera Effects Pro")]
public class Effet_OBE : FinalCameraEffectsProCommandBuffer
{
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        PerformOnRenderImage(source, destination);
    }
}
