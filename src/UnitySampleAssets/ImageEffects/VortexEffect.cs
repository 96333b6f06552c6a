/*
 * Camera image effect that runs the shared RenderDistortion routine with this component's
 * material, angle, center and radius; its default radius is 0.4 on each axis.
 */
using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    [AddComponentMenu("Image Effects/Vortex")]
    [ExecuteInEditMode]
    public class VortexEffect : ImageEffectBase
    {
        public Vector2 radius = new Vector2(0.4f, 0.4f);
        public float angle = 50;
        public Vector2 center = new Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage (RenderTexture source, RenderTexture destination) {
            ImageEffects.RenderDistortion (material, source, destination, angle, center, radius); 
        }
    }
}
