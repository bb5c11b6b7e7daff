using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a full-screen video (the splash) for its length, then goes on with LoadNextScene,
/// which the derived scene scripts override to say where to.
/// </summary>
public class TG_VideoPlayer : MonoBehaviour
{
    [SerializeField]
    protected float videoLength = 5f;

    protected bool loadingScene = false;

    protected virtual void Start()
    {
        StartCoroutine(DoPlayVideo());
    }

    IEnumerator DoPlayVideo()
    {
        yield return new WaitForSecondsRealtime(videoLength);

        if (!loadingScene)
        {
            LoadNextScene();
        }
    }

    protected virtual void LoadNextScene()
    {
        loadingScene = true;
    }
}
