/*
 * Turns TextMeshPro link tags into buttons laid over the rendered text. Localization or bound-text
 * changes call Refresh at once, and enabling or RequestRefresh sets a flag that Update turns into
 * Refresh. Refresh destroys the old buttons and forces a mesh update. For each link whose id the
 * manager knows, it measures character bounds word by word and makes one rectangle per text line.
 * The first rectangle becomes a configured TextMeshProLinkButton; later ones become extra areas of
 * it if its Button is a VMMultiGraphicButton, else separate buttons. Background images are then
 * moved beside the text so they draw behind it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using VM;
using VM.MVVM;
using VM.UI;
using TMPro;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace TextLinks {
  [RequireComponent(typeof(TextMeshProUGUI))]
  public class TextMeshProTextLink : MonoBehaviour {
    [Inject] private TextMeshProTextLinkManager LinkManager;
    [Inject] private GenericMonoFactory Factory;

    private TextMeshProUGUI _TextMesh;
    private RectTransform RectTransform;
    private bool ToRefresh;
    /// <summary>
    /// CreateArea takes Last() of this map to find the button added most recently, so the buttons
    /// must be added as the link is scanned.
    /// </summary>
    private Dictionary<TextLink, TextMeshProLinkButton> ButtonsByLinks = new();
    private MVVMBindTextMeshPro _BindTextMeshPro;

    /// <summary>
    /// Looked up lazily; when no binding component exists it stays null and the lookup is repeated
    /// on each access.
    /// </summary>
    private MVVMBindTextMeshPro BindTextMeshPro {
      get {
        if (_BindTextMeshPro) return _BindTextMeshPro;
        _BindTextMeshPro = GetComponent<MVVMBindTextMeshPro>();
        return _BindTextMeshPro;
      }
    }

    public TextMeshProUGUI TextMesh {
      get {
        if (_TextMesh) return _TextMesh;
        _TextMesh = gameObject.GetComponent<TextMeshProUGUI>();
        return _TextMesh;
      }
    }


    public void OnEnable() {
      LocalizationManager.OnLocalizeEvent += Refresh;
      // The first build is deferred to Update, after layout has run.
      ToRefresh = true;

      if (BindTextMeshPro) {
        BindTextMeshPro.EventTextChanged += Refresh;
      }
    }

    public void OnDisable() {
      LocalizationManager.OnLocalizeEvent -= Refresh;
      if (BindTextMeshPro) {
        BindTextMeshPro.EventTextChanged -= Refresh;
      }

      ClearLinkButtonObjects();
    }

    public void RequestRefresh() {
      ToRefresh = true;
    }

    private void ClearLinkButtonObjects() {
      // Background images are destroyed on their own because Refresh moves them out of the
      // button's hierarchy, so destroying the button alone would leave them behind.
      ButtonsByLinks.Values.ForEach(button => {
        if (!button.AdditionalTooltipAreas.IsNullOrEmpty()) {
          button.AdditionalTooltipAreas.ForEach(tooltipArea => {
            if (tooltipArea.ButtonAreaImage)
              Destroy(tooltipArea.ButtonAreaImage.gameObject);
            Destroy(tooltipArea.gameObject);
          });
        }

        if (button.ButtonAreaImage) {
          Destroy(button.ButtonAreaImage.gameObject);
        }

        button.DestroyTooltipObjects();

        Destroy(button.gameObject);
      });
      ButtonsByLinks.Clear();
    }

    private void Refresh() {
      ToRefresh = false;

      ClearLinkButtonObjects();

      if (RectTransform == null) {
        RectTransform = GetComponent<RectTransform>();
      }

      // Changing the pivot moves the local origin, so character coordinates, and the button
      // positions derived from them, are measured from the rect's center. The original pivot is
      // restored on both exit paths.
      var originalPivot = RectTransform.pivot;
      RectTransform.pivot = new Vector2(0.5f, 0.5f);

      TextMesh.ForceMeshUpdate();

      // Text narrower than 100 units gets no buttons at all.
      if (TextMesh.renderedWidth < 100) {
        RectTransform.pivot = originalPivot;
        return;
      }

      var linkCountHandled = 0;
      foreach (var linkInfo in TextMesh.textInfo.linkInfo) {
        // The counter is incremented before the compare, so exactly linkCount entries are
        // processed.
        if (++linkCountHandled > TextMesh.textInfo.linkCount) break; //Links don't update when changed for some reason

        if (LinkManager.HasLink(linkInfo.GetLinkID())) {
          // Besides a known definition, the id must also appear in the current text string.
          if (TextMesh.text == null || TextMesh.text.Contains(linkInfo.GetLinkID())) {
            GenerateTooltipAreaForLink(linkInfo);
          }
        }
      }

      RectTransform.pivot = originalPivot;

      ButtonsByLinks.Values.ForEach(button => {
        if (button.ButtonAreaImage) {
          // Inserting at the text's own sibling index pushes the text one place later, so the
          // image renders before, and so behind, the text.
          button.ButtonAreaImage.transform.SetParent(transform.parent);
          button.ButtonAreaImage.transform.SetSiblingIndex(transform.GetSiblingIndex());
        }

        if (!button.AdditionalTooltipAreas.IsNullOrEmpty()) {
          button.AdditionalTooltipAreas.ForEach(tooltipArea => {
            tooltipArea.ButtonAreaImage.transform.SetParent(transform.parent);
            tooltipArea.ButtonAreaImage.transform.SetSiblingIndex(transform.GetSiblingIndex());
            // Extra areas become children of their main button, so destroying or moving the button
            // carries them.
            tooltipArea.transform.SetParent(button.transform);
          });
          button.ApplyAdditionalTargetGraphics();
        }
      });
    }

    /// <summary>
    /// additionalHeaderLength is the offset from linkTextfirstCharacterIndex to the current word.
    /// For "Fire Sword", "Fire" covers offsets 0-3, then the offset grows by 4+1, so "Sword" covers
    /// 5-9.
    /// </summary>
    private void GenerateTooltipAreaForLink(TMP_LinkInfo linkInfo) {
      var additionalTooltipArea = false;
      int additionalHeaderLength = 0;
      string[] linkTexts = linkInfo.GetLinkText().Split(' ');

      if (linkTexts.Any() && linkTexts[0].IsNullOrEmpty()) // When link contains more than one space in a row
      {
        additionalHeaderLength++;
      }

      // Empty entries are dropped after the leading one is counted, so indexing only walks real
      // words.
      linkTexts = linkTexts.Where(x => !string.IsNullOrEmpty(x)).ToArray();

      //Min values
      float minLineBottom = 0;
      //Max values
      float maxLineTop = 0;

      var pointsSet = false;
      int prevLineNumber = 0;
      Vector3 bLeftPoint = new Vector3();
      Vector3 tRightPoint = new Vector3();
      int wordIndex = 0;
      foreach (var linkText in linkTexts) {
        //Loop over each link character (aka for each letter)
        var startIndex = linkInfo.linkTextfirstCharacterIndex + additionalHeaderLength;
        var endIndex = startIndex + linkText.Length - 1;
        for (int i = startIndex; i <= endIndex; i++) {
          // A line break inside the link closes the rectangle gathered so far. Every rectangle
          // after the first is marked additional.
          if (pointsSet && prevLineNumber != TextMesh.textInfo.characterInfo[i].lineNumber) {
            CreateArea(linkInfo, bLeftPoint, tRightPoint, additionalTooltipArea);
            additionalTooltipArea = true;
            pointsSet = false;
            minLineBottom = 0;
            maxLineTop = 0;
          }

          prevLineNumber = TextMesh.textInfo.characterInfo[i].lineNumber;
          Vector3 bottomLeft = TextMesh.textInfo.characterInfo[i].bottomLeft;
          Vector3 topRight = TextMesh.textInfo.characterInfo[i].topRight;

          if (!pointsSet) {
            bLeftPoint = bottomLeft;
            tRightPoint = topRight;
            minLineBottom = bottomLeft.y;
            maxLineTop = topRight.y;
            pointsSet = true;
          } else {
            if (minLineBottom > bottomLeft.y) minLineBottom = bottomLeft.y;
            if (maxLineTop < topRight.y) maxLineTop = topRight.y;
            // The left x stays at the line's first character while the right x follows the latest
            // one, so spaces between words on one line fall inside the rectangle. Y extends to the
            // lowest bottom and highest top seen.
            bLeftPoint = new Vector3(bLeftPoint.x, minLineBottom);
            tRightPoint = new Vector3(topRight.x, maxLineTop);
          }
        }

        // Only the last word closes the final rectangle; earlier words keep extending it.
        if (wordIndex == linkTexts.Length - 1) {
          CreateArea(linkInfo, bLeftPoint, tRightPoint, additionalTooltipArea);
        } else {
          wordIndex++;
          additionalHeaderLength += linkText.Length + 1;
        }
      }
    }

    /// <summary>
    /// Additional rectangles are attached to the previous button only if that button supports
    /// multiple graphics; otherwise each line becomes a full, separately configured button.
    /// </summary>
    private void CreateArea(TMP_LinkInfo linkInfo, Vector3 bottomLeftPoint, Vector3 topRightPoint,
      bool createTooltipAreaOnly = false) {
      if (createTooltipAreaOnly) {
        var button = ButtonsByLinks.Last().Value;
        if (button.Button is VMMultiGraphicButton) {
          CreateAdditionalTooltipArea(bottomLeftPoint, topRightPoint, button);
          return;
        }
      }

      CreateTooltipArea(linkInfo, bottomLeftPoint, topRightPoint);
    }

    private void CreateTooltipArea(TMP_LinkInfo linkInfo, Vector3 bottomLeftPoint, Vector3 topRightPoint) {
      var link = new TextLink(linkInfo);
      float height = Mathf.Abs(topRightPoint.y - bottomLeftPoint.y);
      float width = topRightPoint.x - bottomLeftPoint.x;

      // An id such as "item*sword" splits into definition "item" and param "sword"; with no '*',
      // param is "".
      var definitionWithParam = link.LinkInfo.GetLinkID().Split(TextMeshProTextLinkManager.SplitLinkParamChar);
      var definition = LinkManager.GetLinkDefinition(definitionWithParam[0]);
      var param = definitionWithParam.Length > 1 ? definitionWithParam[1] : "";

      RectOffset padding = LinkManager.TextLinkTooltipAreaPadding;

      var linkButton = Factory.Create<TextMeshProLinkButton>(LinkManager.Button, transform);
      var linkButtonRect = linkButton.GetComponent<RectTransform>();
      linkButtonRect.sizeDelta = new Vector2(width + padding.horizontal, height + padding.vertical);
      // Padding values are ints, so the halves truncate. With bounds (10,0)-(50,20) and padding 6
      // left, 2 right, 4 top, 4 bottom, the size is (48,28) and the x is 30-(3-1)=28.
      linkButtonRect.anchoredPosition = new Vector2(
        bottomLeftPoint.x + width / 2 - (padding.left / 2 - padding.right / 2),
        topRightPoint.y - height / 2 + (padding.top / 2 - padding.bottom / 2));
      ButtonsByLinks.Add(link, linkButton);
      linkButton.Set(definition, param);
    }

    private void CreateAdditionalTooltipArea(Vector3 bottomLeftPoint, Vector3 topRightPoint, TextMeshProLinkButton buttonParent) {
      float height = Mathf.Abs(topRightPoint.y - bottomLeftPoint.y);
      float width = topRightPoint.x - bottomLeftPoint.x;

      RectOffset padding = LinkManager.TextLinkTooltipAreaPadding;

      // Built from the prefab's TooltipAreaImage and never passed to Set, so it has no tooltip or
      // click listeners of its own.
      var linkButton = Factory.Create<TextMeshProLinkButton>(LinkManager.Button.TooltipAreaImage, transform);
      var linkButtonRect = linkButton.GetComponent<RectTransform>();
      linkButtonRect.sizeDelta = new Vector2(width + padding.horizontal, height + padding.vertical);
      linkButtonRect.anchoredPosition = new Vector2(
        bottomLeftPoint.x + width / 2 - (padding.left / 2 - padding.right / 2),
        topRightPoint.y - height / 2 + (padding.top / 2 - padding.bottom / 2));
      buttonParent.AdditionalTooltipAreas.Add(linkButton);
    }

    private void Update() {
      if (ToRefresh) {
        Refresh();
      }
    }

    /// <summary>
    /// A reference-type wrapper around the link-info struct, so each created button gets a distinct
    /// dictionary key even when link infos compare equal.
    /// </summary>
    public class TextLink {
      public TMP_LinkInfo LinkInfo;

      public TextLink(TMP_LinkInfo linkInfo) {
        LinkInfo = linkInfo;
      }
    }
  }
}
