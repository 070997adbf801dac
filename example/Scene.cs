/*
 * Builds in code what a Unity scene would hold: two event assets, a link manager whose private
 * button prefab and link definitions are written by reflection, and a canvas holding the text
 * label. Injection runs in a fixed order: the container fills the installer, the installer binds
 * the manager and a prefab factory, and only then is the link component added and injected.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VM;
using VM.MVVM;
using VM.UI;
using Zenject;

namespace TextLinks.Example {
  // Plays Unity's part: the inspector's assets, the label on a canvas, the scene context's injection.
  public class Scene {
    public readonly VMEventVoid Shop = ScriptableObject.CreateInstance<VMEventVoid>();
    public readonly VMEventOneParameter<string> Item = ScriptableObject.CreateInstance<VMEventOneParameter<string>>();
    public readonly TextMeshProTextLinkManager Manager = ScriptableObject.CreateInstance<TextMeshProTextLinkManager>();
    public readonly GameObject Label = new("Label");

    public Scene(string text, float width = 400, bool multiGraphicButton = true) {
      var content = new GameObject("TooltipContent").AddComponent<VMDescriptiveTooltipContent>();
      TextMeshProUGUI Text(string name) => Child<TextMeshProUGUI>(content.gameObject, name);
      (content.Title, content.Header, content.Description, content.AdditionalInfo) =
        (Text("Title"), Text("Header"), Text("Description"), Text("AdditionalInfo"));
      var gold = ScriptableObject.CreateInstance<MVVMTooltipDescription>();
      (gold.Title, gold.Header, gold.Description, gold.AdditionalInfo) = ("Gold", "Currency", "Coins.", "Earned in quests.");
      // The inner call makes the area-only prefab, named LinkArea because a null argument tests
      // false; the outer call makes the link button prefab that takes it as TooltipAreaImage.
      Set(Manager, "ButtonPrefab", LinkButtonPrefab(multiGraphicButton, LinkButtonPrefab(multiGraphicButton, null)));
      // gold gets a tooltip, shop a plain event and item an event with a parameter; the tests show
      // that item*sword finds item and raises it with sword.
      Set(Manager, "LinkDefinitionsById", new Dictionary<string, TextMeshProLinkDefinition> {
        ["gold"] = new() { Description = gold, TooltipContent = content },
        ["shop"] = new() { EventToRaiseOnTextLinkClick = Shop },
        ["item"] = new() { ParamEventToRaiseOnTextLinkClick = Item }
      });
      // Glyph boxes are 10 by 20 at font size 20, so a four-glyph link of 40 by 20 gets a button
      // of 48 by 24.
      Manager.TextLinkTooltipAreaPadding = new RectOffset(4, 4, 2, 2);

      var canvas = new GameObject("Canvas");
      Label.transform.SetParent(canvas.transform);
      Label.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 100);
      Label.AddComponent<TextMeshProUGUI>().text = text;
      Label.AddComponent<MVVMBindTextMeshPro>();
      var installer = canvas.AddComponent<TextLinksInstaller>();
      Set(installer, "LinkManager", Manager);
      // The container binds itself when built, so Inject can fill the installer's Container, which
      // InstallBindings needs and so must follow.
      var container = new DiContainer();
      container.Inject(installer);
      installer.InstallBindings();
      container.Inject(Label.AddComponent<TextMeshProTextLink>());
    }

    /// <summary>
    /// Both prefabs get a button, a tooltip and two child images, one for the area and one for the
    /// event area.
    /// </summary>
    private static TextMeshProLinkButton LinkButtonPrefab(bool multiGraphicButton, TextMeshProLinkButton tooltipAreaPrefab) {
      var prefab = new GameObject(tooltipAreaPrefab ? "LinkButton" : "LinkArea");
      var linkButton = prefab.AddComponent<TextMeshProLinkButton>();
      linkButton.Button = multiGraphicButton ? prefab.AddComponent<VMMultiGraphicButton>() : prefab.AddComponent<Button>();
      Set(linkButton, "Tooltip", prefab.AddComponent<VMFixedTooltip>());
      var areaImage = Child<Image>(prefab, "AreaImage");
      var eventAreaImage = Child<Image>(prefab, "EventAreaImage");
      linkButton.ButtonAreaImage = areaImage.gameObject;
      linkButton.ButtonWithEventAreaImage = eventAreaImage.gameObject;
      linkButton.TooltipAreaImage = tooltipAreaPrefab;
      if (linkButton.Button is VMMultiGraphicButton button)
        button.AdditionalTargetGraphics = new() {
          new() { Colors = new ColorBlock { normalColor = new Color(1, 1, 1, 0.2f) }, GraphicList = new() { areaImage } },
          new() { Colors = new ColorBlock { normalColor = new Color(1, 0.8f, 0, 0.4f) }, GraphicList = new() { eventAreaImage } }
        };
      return linkButton;
    }

    private static T Child<T>(GameObject parent, string name) where T : Component, new() {
      var child = new GameObject(name);
      child.transform.SetParent(parent.transform);
      return child.AddComponent<T>();
    }

    /// <summary>
    /// A private field must be declared on the target's runtime type; an unknown name makes
    /// GetField return null, so the call throws.
    /// </summary>
    private static void Set(object target, string field, object value)
      => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
  }
}
