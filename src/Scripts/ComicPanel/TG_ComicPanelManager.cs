/*
 * Keeps at most one layout instance under comicLayoutParent. Instantiating a layout destroys the
 * previous one, and closing the canvas destroys the current one.
 */
using UnityEngine;

// Shows the comic panels of a dialogue: one layout at a time, instantiated from its scriptable object.
public class TG_ComicPanelManager : TG_GenericSingelton<TG_ComicPanelManager>
{
    public bool comicPanelActive;
    public bool closingProcess;
    public TG_ComicPanelLayoutUI currentComicLayout;

    [SerializeField] private GameObject comicPanelCanvas;
    [SerializeField] private Transform comicLayoutParent;

    public void SetActiveComicPanel(bool active)
    {
        comicPanelActive = active;
        comicPanelCanvas.SetActive(active);
        // The layout is destroyed on close, so the next opening instantiates a fresh one.
        if (!active && currentComicLayout)
        {
            Destroy(currentComicLayout.gameObject);
            currentComicLayout = null;
        }
    }

    public TG_ComicPanelLayoutUI InstantiateComicPanelLayout(TG_ScriptableObjectComicLayout comicLayout)
    {
        // The old layout goes first, so only one layout lives under the parent at a time.
        if (currentComicLayout)
        {
            Destroy(currentComicLayout.gameObject);
        }
        // An asset with no prefab leaves currentComicLayout null, and the caller gets null back.
        currentComicLayout = comicLayout.comicPanelLayoutPrefab ? Instantiate(comicLayout.comicPanelLayoutPrefab, comicLayoutParent) : null;
        return currentComicLayout;
    }

    public void DeactiveAllCameraRender()
    {
        if (!currentComicLayout)
        {
            return;
        }
        // The true argument includes inactive panels, so their cameras are turned off too.
        foreach (var comicPanelUI in currentComicLayout.GetComponentsInChildren<TG_ComicPanelUI>(true))
        {
            comicPanelUI.GetComicPanelCamera().enabled = false;
        }
    }
}
