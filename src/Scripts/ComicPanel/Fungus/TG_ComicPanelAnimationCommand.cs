/*
 * Fungus command that copies its zoom easing and duration onto the comic panel manager's current
 * layout.
 */
using DG.Tweening;
using Fungus;

[CommandInfo("ComicPanelCommand", "ComicPanelAnimationCommand", "Change zoom Animation easing n timing  Comic Panel", 0)]
public class TG_ComicPanelAnimationCommand : Command
{
	public float zoomAnimationTime = 0.6f;
	public Ease zoomEasing = Ease.InOutBack;

    public string description;

    public override void OnEnter()
    {
		TG_ComicPanelManager comicPanelManager = TG_ComicPanelManager.Instance;
		// With no manager or layout nothing is changed, but the flow still continues.
		if (comicPanelManager != null && comicPanelManager.currentComicLayout != null)
		{
			comicPanelManager.currentComicLayout.zoomEasing = zoomEasing;
			comicPanelManager.currentComicLayout.zoomAnimationTime = zoomAnimationTime;
		}
        Continue();
    }

    public override string GetSummary()
    {
        // The description is joined directly to the text, with no separator.
        return description + "ZoomTime = " + zoomAnimationTime.ToString() + " Easing = " + zoomEasing.ToString();
    }
}
