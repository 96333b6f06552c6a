/*
 * Camera image effect that twirls the rendered image by passing this component's material, angle,
 * center and radius to the shared RenderDistortion routine.
 */
using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    [ExecuteInEditMode]
    [AddComponentMenu("Image Effects/Twirl")]
    public class TwirlEffect : ImageEffectBase {
        public Vector2 radius = new Vector2(0.3f, 0.3f);
        public float angle = 50;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        // Called by the camera to apply the image effect
        void OnRenderImage (RenderTexture source, RenderTexture destination) {
            ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
        }
    }
}
