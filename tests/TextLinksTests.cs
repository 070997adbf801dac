/*
 * Checks the link buttons through Scene without a frame loop: each check sends Update to the label
 * by hand and reads the buttons under it. Glyphs are laid out 10 wide and 20 high at font size 20,
 * so the asserted positions and line breaks follow from the text, the label width and the 4,4,2,2
 * padding.
 */
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using TextLinks.Example;
using UnityEngine;
using UnityEngine.UI;
using VM;
using VM.MVVM;
using VM.UI;
using Xunit;

namespace TextLinks.Tests {
  public class TextLinksTests {
    /// <summary>
    /// At 400 wide this lays out as one line of 23 glyphs, with gold on glyphs 6 to 9 and shop on
    /// 18 to 21.
    /// </summary>
    private const string Text = "Spend <link=\"gold\">gold</link> in the <link=\"shop\">shop</link>.";
    /// <summary>
    /// At width 160, which is 16 glyphs, the line breaks before "of", so the link spans two lines:
    /// "shiny pile " on the first and "of gold" on the second.
    /// </summary>
    private const string WrappedText = "Buy a <link=gold>shiny pile of gold</link>";

    /// <summary>
    /// GetComponentsInChildren walks the whole hierarchy, so the filter keeps only the link buttons
    /// that are direct children of the label.
    /// </summary>
    private static TextMeshProLinkButton[] Buttons(Scene scene) {
      scene.Label.SendMessage("Update");
      return scene.Label.GetComponentsInChildren<TextMeshProLinkButton>()
        .Where(button => button.transform.parent == scene.Label.transform).ToArray();
    }

    [Fact]
    public void LinkDefinitionsAreFoundByIdWithOrWithoutParam() {
      var manager = new Scene(Text).Manager;
      // An id followed by * and a parameter is found by the part before the star, item in this
      // case.
      Assert.Equal([true, true, false], new[] { "shop", "item*sword", "silver" }.Select(manager.HasLink));
    }

    [Fact]
    public void LinkButtonsCoverTheirGlyphsAndPaddingWithTheAreaImageBehindTheLabel() {
      var scene = new Scene(Text);
      var buttons = Buttons(scene);
      var rect = buttons[0].GetComponent<RectTransform>();
      // Trace: the label starts at x -200 and y 50, so gold's glyphs cover x -140 to -100 and y 30
      // to 50. That is a 40 by 20 box centred at (-120, 40), and the padding grows it to 48 by 24
      // around the same centre.
      Assert.Equal((new Vector2(-120, 40), new Vector2(48, 24)), (rect.anchoredPosition, rect.sizeDelta));
      var area = buttons[1].ButtonAreaImage.transform;
      // The area image sits under the label's parent, the canvas, where the second button's area
      // is at index 1.
      Assert.Equal((scene.Label.transform.parent, 1), (area.parent, area.GetSiblingIndex()));
      Assert.Empty(Buttons(new Scene("Spend <link=silver>silver</link> in the shop.")));
      var narrow = new Scene("<link=gold>gold</link>");
      var label = narrow.Label.GetComponent<RectTransform>();
      label.pivot = default;
      Assert.Empty(Buttons(narrow));
      Assert.Equal(default, label.pivot);
    }

    [Fact]
    public void WrappedLinkGetsAnExtraAreaJoiningTheButtonGraphicsOrAButtonPerLine() {
      var button = Buttons(new Scene(WrappedText, 160)).Single();
      // With the multi-graphic button, the wrapped link gets one button plus one extra area whose
      // two images join the button's graphic groups in their normal colours.
      var area = button.AdditionalTooltipAreas.Single();
      var images = new[] { area.ButtonAreaImage, area.ButtonWithEventAreaImage }.Select(image => image.GetComponent<Image>());
      Assert.All(images.Zip(((VMMultiGraphicButton)button.Button).AdditionalTargetGraphics), pair => {
        Assert.Contains(pair.First, pair.Second.GraphicList);
        Assert.Equal(pair.Second.Colors.normalColor, pair.First.color);
      });
      // With a plain Button, each line gets its own button instead.
      Assert.Equal(2, Buttons(new Scene(WrappedText, 160, false)).Length);
    }

    [Fact]
    public void ClickRaisesTheLinkEventsWithTheirParam() {
      var scene = new Scene("At <link=shop>shop</link>: <link=item*sword>sword</link>, <link=item>item</link>, <link=gold>gold</link>");
      var raised = new List<string>();
      scene.Shop.EventRaised += () => raised.Add("shop");
      scene.Item.EventRaised += raised.Add;
      var buttons = Buttons(scene);
      foreach (var button in buttons) button.Button.OnPointerClick(null);
      // item without a parameter raises nothing and gold has no event, yet item still shows the
      // event area.
      Assert.Equal(["shop", "sword"], raised);
      Assert.Equal([true, true, true, false], buttons.Select(button => button.ButtonWithEventAreaImage.activeSelf));
    }

    [Fact]
    public void TooltipHoldsTheDescriptionShownOnEnterAndHiddenOnExit() {
      var buttons = Buttons(new Scene(Text));
      var tooltip = buttons[0].GetComponent<VMFixedTooltip>();
      var content = tooltip.Content<VMDescriptiveTooltipContent>();
      Assert.Equal(["Gold", "Currency", "Coins.", "Earned in quests."],
        new[] { content.Title, content.Header, content.Description, content.AdditionalInfo }.Select(label => label.text));
      tooltip.OnPointerEnter(null);
      Assert.True(tooltip.Tooltip.activeSelf);
      tooltip.OnPointerExit(null);
      Assert.False(tooltip.Tooltip.activeSelf);
      Assert.False(buttons[1].GetComponent<VMFixedTooltip>().enabled);
    }

    [Fact]
    public void LanguageNewTextAndRequestedRefreshRebuildTheButtonsAndDisablingDestroysThem() {
      var scene = new Scene(Text, 160);
      var button = Buttons(scene)[0];
      LocalizationManager.CurrentLanguage = "French";
      // Setting the language destroys the buttons at once, before any Update.
      Assert.False(button);
      scene.Label.GetComponent<MVVMBindTextMeshPro>().SetText(WrappedText);
      button = Buttons(scene).Single();
      // Without a change, another Update keeps the same button, while RequestRefresh forces a new
      // one.
      Assert.Same(button, Buttons(scene).Single());
      scene.Label.GetComponent<TextMeshProTextLink>().RequestRefresh();
      Assert.NotSame(button, Buttons(scene).Single());
      scene.Label.SetActive(false);
      Assert.Empty(Buttons(scene));
      Assert.Equal(0, scene.Label.transform.GetSiblingIndex());
    }

    [Fact]
    public void DisablingALinkButtonHidesItsAreaImage() {
      var button = Buttons(new Scene(Text))[0];
      button.enabled = false;
      Assert.False(button.ButtonAreaImage.activeSelf);
      button.enabled = true;
      Assert.True(button.ButtonAreaImage.activeSelf);
    }
  }
}
