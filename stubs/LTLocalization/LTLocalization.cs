// Stand-in for the LTLocalization text table: GetText(key) looks the key up in the
// "Localization" text asset that ships with the part (Resources/Localization.txt). Each line is
// key<TAB>English<TAB>Japanese<TAB>Chinese; lines starting with '#' are comments and "\n" in a
// text is a line break. The column follows Application.systemLanguage, English when the language
// has no column or the column is empty; a key not in the table is returned as it is.
using System.Collections.Generic;
using UnityEngine;

public static class LTLocalization
{
    static Dictionary<string, string[]> table;

    public static string GetText(string key)
    {
        var texts = Table();
        if (key == null || texts == null || !texts.TryGetValue(key, out var columns)) return key;
        int column = Application.systemLanguage == SystemLanguage.Japanese ? 1
            : Application.systemLanguage == SystemLanguage.Chinese ? 2 : 0;
        return column < columns.Length && columns[column] != "" ? columns[column] : columns[0];
    }

    static Dictionary<string, string[]> Table()
    {
        if (table != null) return table;
        var asset = Resources.Load("Localization") as TextAsset;
        if (asset == null) return null;
        table = new Dictionary<string, string[]>();
        foreach (var raw in asset.text.Split('\n'))
        {
            string line = raw.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] parts = line.Split('\t');
            if (parts.Length < 2) continue;
            var columns = new string[parts.Length - 1];
            for (int i = 1; i < parts.Length; i++) columns[i - 1] = parts[i].Replace("\\n", "\n");
            table[parts[0]] = columns;
        }
        return table;
    }
}
