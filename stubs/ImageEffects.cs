// Replacement for the sample assets' image-effect base (UnitySampleAssets.ImageEffects):
// ImageEffectBase and ImageEffects.RenderDistortion, written from TwirlEffect's and VortexEffect's
// calls to them. Nothing is drawn; the distortion's values are kept on the material.
using UnityEngine;

namespace UnitySampleAssets.ImageEffects
{
    /// <summary>An image effect on a camera: its shader, and the material made once from it.</summary>
    public class ImageEffectBase : MonoBehaviour
    {
        public Shader shader;
        private Material _material;

        protected Material material {
            get {
                if (_material == null) {
                    _material = new Material(shader);
                }
                return _material;
            }
        }
    }

    public static class ImageEffects
    {
        /// <summary>
        /// Sets "_CenterRadius" (center.x, center.y, radius.x, radius.y) and "_Angle" (degrees) on
        /// the material, then blits source to destination through it.
        /// </summary>
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
            material.SetFloat("_Angle", angle);
            Graphics.Blit(source, destination, material);
        }
    }
}
