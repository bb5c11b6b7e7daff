/*
 * Gives an object parallax by offsetting its starting x by the camera's x times paralaxEffect.
 * While the comic panel is active and not closing, the object stays at its starting x.
 */
using UnityEngine;

public class TG_ParallaxEffect : MonoBehaviour
{
	private float startpos;
	public GameObject camGameObject;
	public float paralaxEffect;
	TG_ComicPanelManager comicPanelManager;
	void Start()
	{
		if (camGameObject == null)
		{
			camGameObject = Camera.main.gameObject;
		}

		if (comicPanelManager == null)
		{
			comicPanelManager = TG_GenericSingelton<TG_ComicPanelManager>.Instance;
		}

		startpos = transform.position.x;
	}

	void LateUpdate()
	{
		if(comicPanelManager && comicPanelManager.comicPanelActive && !comicPanelManager.closingProcess)
		{
			transform.position = new Vector3(startpos, transform.position.y, transform.position.z);
		}
		else
		{
			// Camera x of 10 with paralaxEffect 0.5 puts the object at startpos + 5.
			float dist = camGameObject.transform.position.x * paralaxEffect;
			transform.position = new Vector3(startpos + dist, transform.position.y, transform.position.z);
		}
	}
}
