/*
 * Maps InputCode values to Unity KeyCodes, either from a dictionary passed in or from an XML
 * document whose root child element names are input codes and whose text values are key names.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class ControlScheme
{
    private Dictionary<InputCode, KeyCode> map;

    public ControlScheme(Dictionary<InputCode, KeyCode> map) {
        // Keeps the caller's dictionary itself, so later changes to it show up here.
        this.map = map;
    }

    public ControlScheme(XDocument document) {
        map = new Dictionary<InputCode, KeyCode>();
        foreach (XElement element in document.Root.Elements()) {
            InputCode code = CowTools.StringToEnum<InputCode>(element.Name.LocalName);
            KeyCode value = CowTools.StringToEnum<KeyCode>(element.Value);

            // Add throws if two elements share a name.
            map.Add(code, value);
        }
    }

    public override string ToString() {
        string result = "";
        foreach (InputCode code in map.Keys) {
            result += string.Format("{0} : {1}\n", code, map[code]);
        }
        return result;
    }

    public KeyCode Convert(InputCode code) {
        // Throws KeyNotFoundException for a code that has no mapping.
        return map[code];
    }
}
