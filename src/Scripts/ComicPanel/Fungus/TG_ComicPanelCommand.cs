/*
 * Fungus command that either opens a comic layout or closes the current one. Flowchart execution
 * is held until Continue is called. Opening and closing pass Continue through their animation
 * callbacks. Any case with nothing to animate calls Continue at once.
 */
using Fungus;
using UnityEngine;

[CommandInfo("ComicPanelCommand", "ComicPanelCommand", "Activeted / Deactiveted Comic Panel", 0)]
public class TG_ComicPanelCommand : Command
{
    public string description;

    [SerializeField] public bool setactiveComicPanel = true;

    [SerializeField] public TG_ScriptableObjectComicLayout scriptableObjectComicLayout;
    public override void OnEnter()
    {
        TG_ComicPanelManager comicPanelManager = TG_ComicPanelManager.Instance;

        // Without a manager the command logs an error and still continues, so the block does not
        // stall.
        if (comicPanelManager == null)
        {
            Debug.LogError("Comic Panel Manager Null");
            Continue();
            return;
        }

        if (setactiveComicPanel)
        {
            if (scriptableObjectComicLayout)
            {
                comicPanelManager.SetActiveComicPanel(true);
                TG_ComicPanelLayoutUI comicPanelLayoutUI = comicPanelManager.InstantiateComicPanelLayout(scriptableObjectComicLayout);
                // If instantiation yields no layout UI, the panel stays active but execution
                // continues immediately.
                if (comicPanelLayoutUI)
                {
                    comicPanelLayoutUI.OpenAnimation(Continue);
                }
                else
                    Continue();
            }
            else
                Continue();
        }
        else
        {
            if (comicPanelManager.currentComicLayout)
            {
                // closingProcess is true from the start of the close animation until its callback
                // runs. Camera rendering is switched off and the panel hidden only after the
                // animation completes.
                comicPanelManager.closingProcess = true;
                comicPanelManager.currentComicLayout.CloseAnimation(
                    () =>
                    {
                        comicPanelManager.closingProcess = false;
                        comicPanelManager.DeactiveAllCameraRender();
                        comicPanelManager.SetActiveComicPanel(false);
                        Continue();
                    }
                );
            }
            else Continue();
        }
    }
    /// <summary>
    /// Assigns the description field as a side effect. When activating without a layout, it returns
    /// whatever text description already held.
    /// </summary>
    public override string GetSummary()
    {
        if (setactiveComicPanel)
        {
            if (scriptableObjectComicLayout)
            {
                description = scriptableObjectComicLayout.comicPanelID;
            }
        }
        else
            description = "Deactive Comic Panel";
        return description;
    }
}
