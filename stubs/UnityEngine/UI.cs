// Stand-in for the Unity engine, which is not rebuilt here: UI images keep an alpha that
// CrossFadeAlpha moves to its target over the seconds given.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float alpha = 1f;

        public void SetAlpha(float value) { alpha = value; }
        public float GetAlpha() { return alpha; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        float fadeFrom, fadeTo, fadeLength, fadeTime;
        bool fading;

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeLength = duration;
            fadeTime = 0f;
            fading = true;
        }

        void Update()
        {
            if (!fading) { return; }
            fadeTime += Time.unscaledDeltaTime;
            canvasRenderer.SetAlpha(Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeLength));
            fading = fadeTime < fadeLength;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic { }
}
