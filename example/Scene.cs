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
  // Plays Unity's part: the assets the inspector would fill, a canvas holding the label, and the scene context's injection.
  public class Scene {
    public readonly VMEventVoid Shop = ScriptableObject.CreateInstance<VMEventVoid>();
    public readonly VMEventOneParameter<string> Item = ScriptableObject.CreateInstance<VMEventOneParameter<string>>();
    public readonly TextMeshProTextLinkManager Manager = ScriptableObject.CreateInstance<TextMeshProTextLinkManager>();
    public readonly GameObject Label = new("Label");
    public readonly TextMeshProTextLink Link;

    public Scene(string text, float width = 400, bool multiGraphicButton = true) {
      var gold = ScriptableObject.CreateInstance<MVVMTooltipDescription>();
      gold.Title = "Gold";
      gold.Header = "Currency";
      gold.Description = "Coins of the realm.";
      gold.AdditionalInfo = "Earned in quests.";
      Set(Manager, "ButtonPrefab", LinkButtonPrefab("LinkButton", multiGraphicButton,
        LinkButtonPrefab("LinkArea", multiGraphicButton, null)));
      Set(Manager, "LinkDefinitionsById", new Dictionary<string, TextMeshProLinkDefinition> {
        ["gold"] = new() { Description = gold, TooltipContent = TooltipContentPrefab() },
        ["shop"] = new() { EventToRaiseOnTextLinkClick = Shop },
        ["item"] = new() { ParamEventToRaiseOnTextLinkClick = Item }
      });
      Manager.TextLinkTooltipAreaPadding = new RectOffset(4, 4, 2, 2);

      var canvas = new GameObject("Canvas");
      Label.transform.SetParent(canvas.transform);
      Label.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 100);
      Label.AddComponent<TextMeshProUGUI>().text = text;
      Label.AddComponent<MVVMBindTextMeshPro>();
      Link = Label.AddComponent<TextMeshProTextLink>();
      var installer = canvas.AddComponent<TextLinksInstaller>();
      Set(installer, "LinkManager", Manager);
      var container = new DiContainer();
      container.Inject(installer);
      installer.InstallBindings();
      container.Inject(Link);
    }

    private static TextMeshProLinkButton LinkButtonPrefab(string name, bool multiGraphicButton,
      TextMeshProLinkButton tooltipAreaPrefab) {
      var prefab = new GameObject(name);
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

    private static VMDescriptiveTooltipContent TooltipContentPrefab() {
      var prefab = new GameObject("TooltipContent");
      var content = prefab.AddComponent<VMDescriptiveTooltipContent>();
      content.Title = Child<TextMeshProUGUI>(prefab, "Title");
      content.Header = Child<TextMeshProUGUI>(prefab, "Header");
      content.Description = Child<TextMeshProUGUI>(prefab, "Description");
      content.AdditionalInfo = Child<TextMeshProUGUI>(prefab, "AdditionalInfo");
      return content;
    }

    private static T Child<T>(GameObject parent, string name) where T : Component, new() {
      var child = new GameObject(name);
      child.transform.SetParent(parent.transform);
      return child.AddComponent<T>();
    }

    private static void Set(object target, string field, object value)
      => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
  }
}
