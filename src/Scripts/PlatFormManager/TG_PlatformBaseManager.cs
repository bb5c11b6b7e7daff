/*
 * Base for platform integrations: subclasses must implement Init, and the rich presence methods do
 * nothing unless overridden.
 */
using UnityEngine;

public abstract class TG_PlatformBaseManager: MonoBehaviour, IRichPresence
{
	public abstract void Init(Transform parentTransform, out TG_PlatformBaseManager platformBaseManager);

	public virtual void ClearRichPresence()
	{
	}

	public virtual void UpdateRichPresence()
	{
	}

	public virtual void SetRichPresence(string text)
	{
	}
}
