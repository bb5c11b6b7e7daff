using System.Collections.Generic;

// The parts of a quick save that TG_SaveStateData keeps: the weather and the characters on stage.

[System.Serializable]
public class TG_WeatherSaveData
{
    public float rainIntensity;
    public bool mistEffect;
    public int mistEmission;
}

[System.Serializable]
public class TG_CharacterSaveData
{
    public string charaName;
    public string charaPosition;
    public List<Fungus.PortraitSpineAnimation> animationList = new List<Fungus.PortraitSpineAnimation>();
    public bool showPhone;
    public bool showDrink;
    public string skinName;
    public string charaPortraitName;
}
