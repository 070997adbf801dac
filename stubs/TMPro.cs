// Stand-in for TextMesh Pro (TMPro), a text renderer: ForceMeshUpdate reads the <link> tags and lays the other glyphs
// out at a fixed width (fontSize / 2) and line height (fontSize) from the rect's top-left corner, wrapping words.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro {
  public class TMP_LinkInfo {
    public string Id, Text;
    public int linkTextfirstCharacterIndex;

    public string GetLinkID()
      => Id;

    public string GetLinkText()
      => Text;
  }

  public struct TMP_CharacterInfo {
    public int lineNumber;
    public Vector3 bottomLeft, topRight;
  }

  public class TMP_TextInfo {
    public TMP_LinkInfo[] linkInfo;
    public int linkCount;
    public TMP_CharacterInfo[] characterInfo;
  }

  public class TextMeshProUGUI : Graphic {
    public string text;
    public float fontSize = 20, renderedWidth;
    public TMP_TextInfo textInfo;

    public void ForceMeshUpdate() {
      var glyphs = new StringBuilder();
      var links = new List<TMP_LinkInfo>();
      foreach (var part in Regex.Split(text, "(<[^>]*>)")) {
        var link = Regex.Match(part, "^<link=\"?([^\">]*)\"?>$");
        if (link.Success)
          links.Add(new TMP_LinkInfo { Id = link.Groups[1].Value, linkTextfirstCharacterIndex = glyphs.Length });
        else if (part == "</link>")
          links[^1].Text = glyphs.ToString(links[^1].linkTextfirstCharacterIndex,
            glyphs.Length - links[^1].linkTextfirstCharacterIndex);
        else if (!part.StartsWith('<'))
          glyphs.Append(part);
      }

      var rect = GetComponent<RectTransform>();
      var glyphWidth = fontSize / 2;
      var left = -rect.pivot.x * rect.sizeDelta.x;
      var top = (1 - rect.pivot.y) * rect.sizeDelta.y;
      var characters = new TMP_CharacterInfo[glyphs.Length];
      int line = 0, column = 0;
      renderedWidth = 0;
      for (var i = 0; i < glyphs.Length; i++) {
        var wordLength = glyphs.ToString(i, glyphs.Length - i).Split(' ')[0].Length;
        if (column > 0 && glyphs[i - 1] == ' ' && (column + wordLength) * glyphWidth > rect.sizeDelta.x) {
          line++;
          column = 0;
        }

        characters[i] = new TMP_CharacterInfo {
          lineNumber = line,
          bottomLeft = new Vector3(left + column * glyphWidth, top - (line + 1) * fontSize),
          topRight = new Vector3(left + ++column * glyphWidth, top - line * fontSize)
        };
        renderedWidth = Math.Max(renderedWidth, column * glyphWidth);
      }

      textInfo = new TMP_TextInfo { linkInfo = links.ToArray(), linkCount = links.Count, characterInfo = characters };
    }
  }
}
