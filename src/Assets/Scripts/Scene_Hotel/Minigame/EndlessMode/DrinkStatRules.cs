/// <summary>
/// Holds one stat requirement for a drink, a stat type plus a tier, and turns it into display text.
/// ConvertTierValueToTierString picks a phrase by tier: 0 or below, 10, 20 or 30. When the
/// localized phrase is missing or empty, it falls back to the keyword followed by the placeholder.
/// It then puts in the localized stat name, or the enum name when that lookup comes back empty.
/// </summary>
[System.Serializable]
public class DrinkStatRules
{
    public enum StatsType
    {
        Warm,
        Cool,
        Sweet,
        Bitter
    }

    public StatsType statsType;

    public int valueTier;

    public const string VALUE_TAG = "[VALUE]";

    public string ConvertTierValueToTierString()
    {
        string clientText = "";

        if (valueTier <= 0)
        {
            string keywordTag = "not";
            TG_Static.statsLocalization.TryGetValue(keywordTag, out clientText);

            if (string.IsNullOrEmpty(clientText))
            {
                clientText = keywordTag + " " + VALUE_TAG;
            }
        }
        else if (valueTier == 10)
        {
            string keywordTag = "less";
            TG_Static.statsLocalization.TryGetValue(keywordTag, out clientText);

            if (string.IsNullOrEmpty(clientText))
            {
                clientText = keywordTag + " " + VALUE_TAG;
            }
        }
        else if (valueTier == 20)
        {
            // Tier 20 has no qualifier word, so the result is just the stat name once the
            // placeholder is replaced.
            clientText = VALUE_TAG;
        }
        else if (valueTier == 30)
        {
            string keywordTag = "extra";
            TG_Static.statsLocalization.TryGetValue(keywordTag, out clientText);

            if (string.IsNullOrEmpty(clientText))
            {
                clientText = keywordTag + " " + VALUE_TAG;
            }
        }

        var statsValueText =
            TG_Static.localizer.DirectLocalization("brewingUI/" + statsType.ToString().ToLower());

        if (string.IsNullOrEmpty(statsValueText))
        {
            statsValueText = statsType.ToString();
        }

        // A tier outside the four handled values, such as 15 or 40, leaves clientText empty, so
        // this Replace returns an empty string.
        clientText = clientText.Replace(VALUE_TAG, statsValueText);

        return clientText;
    }
}
