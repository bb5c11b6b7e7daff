// Stand-in for Ideafixxxer's CsvParser: a small real CSV parser (quoted fields with commas, doubled quotes and new lines).
using System.Collections.Generic;
using System.Text;

namespace Ideafixxxer.CsvParser
{
    public class CsvParser
    {
        public string[][] Parse(string csvData)
        {
            var rows = new List<string[]>();
            if (string.IsNullOrEmpty(csvData)) return rows.ToArray();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < csvData.Length; i++)
            {
                char c = csvData[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < csvData.Length && csvData[i + 1] == '"') field.Append(csvData[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < csvData.Length && csvData[i + 1] == '\n') i++;
                    if (row.Count > 0 || field.Length > 0)
                    {
                        row.Add(field.ToString());
                        rows.Add(row.ToArray());
                    }
                    field.Clear();
                    row.Clear();
                }
                else field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row.ToArray());
            }
            return rows.ToArray();
        }
    }
}
