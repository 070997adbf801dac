// Stand-in for TextMesh Pro: reads <link> tags and lays glyphs out fontSize / 2 wide, fontSize high, wrapping words.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
  public record TMP_LinkInfo(string Id, int linkTextfirstCharacterIndex) {
    public string Text;

    public string GetLinkID()
      => Id;

    public string GetLinkText()
      => Text;
  }

  public record struct TMP_CharacterInfo(int lineNumber, Vector3 bottomLeft, Vector3 topRight);

  public record TMP_TextInfo(TMP_LinkInfo[] linkInfo, int linkCount, TMP_CharacterInfo[] characterInfo);

  public class TextMeshProUGUI : Graphic {
    /// <summary>
    /// This is a plain field here, so assigning it lays nothing out until ForceMeshUpdate runs; in
    /// TextMesh Pro, text is a property whose setter marks the text for a new layout.
    /// </summary>
    public string text;
    public float fontSize = 20, renderedWidth;
    public TMP_TextInfo textInfo;

    public void ForceMeshUpdate() {
      var glyphs = "";
      var links = new List<TMP_LinkInfo>();
      foreach (var part in Regex.Split(text, "(<[^>]*>)")) {
        var link = Regex.Match(part, "^<link=\"?([^\">]*)\"?>$");
        if (link.Success)
          links.Add(new TMP_LinkInfo(link.Groups[1].Value, glyphs.Length));
        else if (part == "</link>")
          links[^1].Text = glyphs[links[^1].linkTextfirstCharacterIndex..];
        else if (!part.StartsWith('<'))
          glyphs += part;
      }

      var rect = GetComponent<RectTransform>();
      var glyphWidth = fontSize / 2;
      var left = -rect.pivot.x * rect.sizeDelta.x;
      var top = (1 - rect.pivot.y) * rect.sizeDelta.y;
      var characters = new TMP_CharacterInfo[glyphs.Length];
      int line = 0, column = 0;
      renderedWidth = 0;
      for (var i = 0; i < glyphs.Length; i++) {
        if (column > 0 && glyphs[i - 1] == ' ' && (column + glyphs[i..].Split(' ')[0].Length) * glyphWidth > rect.sizeDelta.x) {
          line++;
          column = 0;
        }

        characters[i] = new TMP_CharacterInfo(line, new Vector3(left + column * glyphWidth, top - (line + 1) * fontSize),
          new Vector3(left + ++column * glyphWidth, top - line * fontSize));
        renderedWidth = Math.Max(renderedWidth, column * glyphWidth);
      }

      textInfo = new TMP_TextInfo(links.ToArray(), links.Count, characters);
    }
  }
}
