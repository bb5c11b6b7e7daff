/*
 * Copies the text and splits each bracket group at its top-level bars. It then picks one option by
 * the index and the group's leading mark, and resolves that pick again, so nested groups are
 * handled. A '[' with no matching ']' is copied, with the rest of the text, as it stands.
 */
using System.Collections.Generic;
using System.Text;

// Fungus text variations ([a|b|c] sequence, [&a|b] cycle, [!a|b] once, [~a|b] random) resolved at a fixed index,
// so a line is shown again as it was shown the index-th time.
public static class CustomTextVariationHandler
{
    public static string GetFixedTextVariation(string input, int index)
    {
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }

        var result = new StringBuilder();
        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] != '[')
            {
                result.Append(input[i]);
                continue;
            }

            int depth = 0, start = i + 1, end = i;
            var options = new List<string>();
            for (; end < input.Length; end++)
            {
                // Depth starts at 1 on the opening bracket, so bars inside nested groups are not
                // split points.
                if (input[end] == '[') depth++;
                else if (input[end] == ']' && --depth == 0) break;
                else if (input[end] == '|' && depth == 1)
                {
                    options.Add(input.Substring(start, end - start));
                    start = end + 1;
                }
            }

            if (end >= input.Length)
            {
                result.Append(input, i, input.Length - i);
                break;
            }

            options.Add(input.Substring(start, end - start));
            var kind = options[0].Length > 0 ? options[0][0] : ' ';
            if (kind == '&' || kind == '!' || kind == '~')
            {
                options[0] = options[0].Substring(1);
            }

            string chosen;
            // Cycle and random both wrap: "[&a|b|c]" at index 4 gives 4 % 3 = 1, "b". Once gives
            // "" past the end, and sequence sticks on its last option: "[a|b|c]" at index 5 gives
            // "c".
            if (kind == '&' || kind == '~') chosen = options[index % options.Count];
            else if (kind == '!') chosen = index < options.Count ? options[index] : "";
            else chosen = options[System.Math.Min(index, options.Count - 1)];
            result.Append(GetFixedTextVariation(chosen, index));
            i = end;
        }

        return result.ToString();
    }
}
