using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits comma-separated text into rows of cells. A quoted cell may hold commas, line breaks and
/// doubled quotes ("" for "). Lines may end in \n or \r\n.
/// </summary>
public class CSVReader
{
    public static List<string[]> Import(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(cell.ToString());
                cell.Length = 0;
                rows.Add(row.ToArray());
                row.Clear();
            }
            else cell.Append(c);
        }
        // The last line needs no line break; an empty last line is no row.
        if (row.Count > 0 || cell.Length > 0)
        {
            row.Add(cell.ToString());
            rows.Add(row.ToArray());
        }
        return rows;
    }
}
