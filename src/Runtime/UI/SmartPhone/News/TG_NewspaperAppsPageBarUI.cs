/*
 * A button that carries one day's data and lets its owner tint its image.
 */
using UnityEngine;

public class TG_NewspaperAppsPageBarUI : TG_Button
{
    public TG_ScriptableDailyData scriptableDailyData;

    public void SetImageColor(Color color)
    {
        button.image.color = color;
    }
}
