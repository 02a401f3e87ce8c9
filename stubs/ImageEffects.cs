// Stand-in for the standard image effects the scripts use (not their code; nothing is rendered):
// the effects keep the values the scripts set, and the distortion sets its material values and
// copies the source image to the destination.
namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;

    public class ImageEffectBase : MonoBehaviour
    {
        public Material material = new Material("ImageEffect");
    }

    public static class ImageEffects
    {
        public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
        {
            material.SetFloat("_Angle", angle * Mathf.Deg2Rad);
            material.SetColor("_CenterRadius", new Color(center.x, center.y, radius.x, radius.y));
            Graphics.Blit(source, destination);
        }
    }

    public class Blur : MonoBehaviour { }

    public class SunShafts : MonoBehaviour
    {
        public Transform sunTransform;
        public Color sunColor = Color.white;
        public Color sunThreshold = new Color(0.87f, 0.74f, 0.65f);
        public float sunShaftIntensity = 1.15f;
    }
}
