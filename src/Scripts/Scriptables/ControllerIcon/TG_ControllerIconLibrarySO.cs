/*
 * Builds an icon lookup keyed by input device style. Null entries are skipped, and a later asset
 * with the same style replaces an earlier one.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;

[CreateAssetMenu(fileName = "ControllerIconLibrarySO", menuName = "Scriptable Objects/Controller/Controller Icon Library", order = 0)]
public class TG_ControllerIconLibrarySO : ScriptableObjectLibraryDictionaryBase<InputDeviceStyle, TG_ControllerIconSO>
{
    protected override void AddDataDictionary(Dictionary<InputDeviceStyle, TG_ControllerIconSO> dic, TG_ControllerIconSO data)
    {
        // Unity's object test, so destroyed assets are skipped as well as nulls.
        if(!data)
        {
           return;
        }
        
        if(!dic.ContainsKey(data.InputDeviceStyle))
        {
            dic.Add(data.InputDeviceStyle , data);
        }
        else
        {
            dic[data.InputDeviceStyle ] = data ;
        }
    }
}
