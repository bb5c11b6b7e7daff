/*
 * Generic singleton base for custom updaters. Awake registers the instance in
 * TG_Static.baseUpdaterList before running the base singleton setup, and DeactivateUpdater clears
 * both update delegates.
 */
using System;
using UnityEngine;

//Use this for other custom updater
public class TG_BaseUpdateManager<T> : TG_GenericSingelton<T>, TG_Updater where T : Component
{
    protected UpdateFunction UpdateFunctionManager;

    protected Func<float, bool> updateFunction;
    public override void Awake()
    {
        TG_Static.baseUpdaterList.Add(this);
        base.Awake();
    }

    public virtual void DeactivateUpdater()
    {
        this.UpdateFunctionManager = null;
        updateFunction = null;
    }

    protected delegate void UpdateFunction(float elapsedTime);
}
