// Stand-in for Fungus's FungusManager and CameraManager: the screen fade runs on the frame loop; nothing is drawn.
using System;
using System.Collections;
using UnityEngine;

namespace Fungus
{
    public class CameraManager : MonoBehaviour
    {
        protected float fadeAlpha;

        public virtual Texture2D ScreenFadeTexture { get; set; }

        public static Texture2D CreateColorTexture(Color color, int width, int height)
        {
            var pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }

            var texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            texture.SetPixels(pixels);
            texture.Apply();
            return texture;
        }

        /// <summary>Fades the screen to the alpha over the duration (scaled time), then calls the action.</summary>
        public virtual void Fade(float targetAlpha, float fadeDuration, Action fadeAction = null)
        {
            StopAllCoroutines();
            if (fadeDuration <= 0)
            {
                fadeAlpha = targetAlpha;
                fadeAction?.Invoke();
                return;
            }

            StartCoroutine(DoFade(targetAlpha, fadeDuration, fadeAction));
        }

        IEnumerator DoFade(float targetAlpha, float fadeDuration, Action fadeAction)
        {
            var from = fadeAlpha;
            for (float t = 0; t < fadeDuration; t += Time.deltaTime)
            {
                fadeAlpha = Mathf.Lerp(from, targetAlpha, t / fadeDuration);
                yield return null;
            }

            fadeAlpha = targetAlpha;
            fadeAction?.Invoke();
        }
    }

    public sealed class FungusManager : MonoBehaviour
    {
        static FungusManager instance;

        public CameraManager CameraManager => GetComponent<CameraManager>();

        /// <summary>The scene's Fungus manager, made (kept across scenes) when there is none.</summary>
        public static FungusManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<FungusManager>();
                }

                if (instance == null)
                {
                    // The made manager carries only a CameraManager here; Fungus's FungusManager
                    // requires its other managers as components as well.
                    var go = new GameObject("FungusManager", typeof(CameraManager), typeof(FungusManager));
                    DontDestroyOnLoad(go);
                    instance = go.GetComponent<FungusManager>();
                }

                return instance;
            }
        }
    }
}
