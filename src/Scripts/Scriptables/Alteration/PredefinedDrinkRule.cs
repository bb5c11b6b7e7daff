/// <summary>
/// Serializable subtype of ConditionRule that adds no members of its own.
/// </summary>
[System.Serializable]
public class PredefinedDrinkRule : ConditionRule
{

}
