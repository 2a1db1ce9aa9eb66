/*
 * Loads a pipe-separated key/text table from the Resources asset "Data/text" into a static
 * dictionary and serves lookups from it. GetText returns the key itself when no entry exists,
 * which includes any call made before ReadText has run.
 */
using Mono.Xml;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

public class DatasetText {
    private static Dictionary<string, string> dic_text = new Dictionary<string, string>();
    internal static void ReadText() {
        string path_name = "Data/text";
        TextAsset binAssetDatasetOne = Resources.Load<TextAsset>(path_name);
        string text = binAssetDatasetOne.text;
        System.IO.StringReader reader = new System.IO.StringReader(text);
        string line;
        // Reading stops at the first empty line or at the end of the text, so any lines after a
        // blank line are never loaded.
        while (string.IsNullOrEmpty(line = reader.ReadLine()) != true) {
            string[] rows = line.Split('|');
            // The part before the first '|' is the key and the second part is the text. Calling
            // Add means a repeated key throws.
            dic_text.Add(rows[0], FormatText(rows[1]));
        }
    }
    private static string FormatText(string str){
        // Turns literal backslash-t and backslash-n pairs into real tab and newline characters, so
        // "a\nb" becomes two lines.
        return str.Replace("\\t", "\t").Replace("\\n", "\n");
    }
    public static string GetText(string key) {
        if (dic_text.ContainsKey(key)) {
            return dic_text[key];
        }
        return key;
    }
}
