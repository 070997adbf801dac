/*
 * Places one clickable, tooltip-bearing region over a link's rendered text. Set reads a link
 * definition, configures the tooltip and appends click listeners, and shows the event-area image
 * only when the definition has a click event. When a link wraps over several lines, the other line
 * regions are kept in AdditionalTooltipAreas. ApplyAdditionalTargetGraphics adds their images to a
 * multi-graphic button so all regions react as one, and DestroyTooltipObjects tears those regions
 * and the tooltip objects down. Enabling and disabling toggles the background image, which may be
 * reparented elsewhere.
 */
using System.Collections.Generic;
using VM;
using VM.MVVM;
using VM.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TextLinks {
  public class TextMeshProLinkButton : MonoBehaviour {
    [Inject] public TextMeshProTextLinkManager LinkManager;

    [SerializeField] public Button Button;
    [SerializeField] private VMFixedTooltip Tooltip;
    [SerializeField] private MVVMBindTooltipDescription BindDescription;

    [SerializeField, Tooltip("Property for a background image of the text link. Create the image object as a child of your LinkButton variant that should be displayed behind the link text and assign it to this property. When link area is created, it will be moved to the parent object to always stay behind the text component and not cover it.")]
    public GameObject ButtonAreaImage;

    public GameObject ButtonWithEventAreaImage;
    public TextMeshProLinkButton TooltipAreaImage;


    [SerializeField] private ColorBlock ColorsForAdditionalTooltipAreas;

    /// <summary>
    /// Filled by TextMeshProTextLink with one region per extra line of a wrapped link; these
    /// regions never have Set called on them.
    /// </summary>
    public List<TextMeshProLinkButton> AdditionalTooltipAreas = new();
    private TextMeshProLinkDefinition Definition;
    /// <summary>
    /// True only after Set configured a tooltip; DestroyTooltipObjects checks it to skip tooltip
    /// cleanup for links without a Description.
    /// </summary>
    private bool TooltipInitialized = false;

    /// <summary>
    /// Listeners are appended with AddListener, so each call adds invocations on top of earlier
    /// ones; the caller uses a freshly created button every time.
    /// </summary>
    public void Set(TextMeshProLinkDefinition definition, string param = "") {
      Definition = definition;
      if (!definition.Description) {
        Tooltip.enabled = false;
        TooltipInitialized = false;
      } else {
        Tooltip.enabled = true;
        Tooltip.Orientation = ETooltipOrientation.CenterXDownY;
        Tooltip.SetContentPrefab(definition.TooltipContent);
        Tooltip.Content<VMDescriptiveTooltipContent>()
          .Setup(definition.Description.Title, definition.Description.Header,
            definition.Description.Description, definition.Description.AdditionalInfo);
        Tooltip.TooltipIsNestable = definition.IsTooltipNestable;
        TooltipInitialized = true;
      }

      if (definition.EventToRaiseOnTextLinkClick)
        Button.onClick.AddListener(() => definition.EventToRaiseOnTextLinkClick.Invoke());
      // The parameterized event is wired only when a parameter exists: link id "item*sword" yields
      // "sword", while plain "item" yields "" and wires only the void event.
      if (definition.ParamEventToRaiseOnTextLinkClick && !param.IsNullOrEmpty())
        Button.onClick.AddListener(() => definition.ParamEventToRaiseOnTextLinkClick.Invoke(param));

      if (ButtonWithEventAreaImage)
        ButtonWithEventAreaImage.SetActive(definition.EventToRaiseOnTextLinkClick ||
                                           definition.ParamEventToRaiseOnTextLinkClick);
    }

    private void OnDisable() {
      if (ButtonAreaImage)
        ButtonAreaImage.TrySetActive(false);
    }

    private void OnEnable() {
      if (ButtonAreaImage)
        ButtonAreaImage.TrySetActive(true);
    }

    public void DestroyTooltipObjects() {
      foreach (var tooltipArea in AdditionalTooltipAreas) {
        Destroy(tooltipArea.gameObject);
      }

      AdditionalTooltipAreas.Clear();

      // Additional areas are removed even when no tooltip was set up; only the tooltip objects
      // depend on the flag.
      if (!TooltipInitialized) return;

      if (Tooltip.HaveContent)
        Destroy(Tooltip.Content().gameObject);
      if (Tooltip.HaveTooltip)
        Destroy(Tooltip.Tooltip.gameObject);
      Tooltip = null;
    }

    public void ApplyAdditionalTargetGraphics() {
      // A plain Button has no extra target graphics, so wrapped-line regions then keep their own
      // visuals.
      var btn = Button as VMMultiGraphicButton;
      if (btn == null) return;
      foreach (var tooltipArea in AdditionalTooltipAreas) {
        // Indexes 0 and 1 must exist on the button: background images go to the first list and
        // event-area images to the second.
        btn.AdditionalTargetGraphics[0].GraphicList.Add(
          tooltipArea.ButtonAreaImage.GetComponent<Image>());
        btn.AdditionalTargetGraphics[1].GraphicList.Add(
          tooltipArea.ButtonWithEventAreaImage.GetComponent<Image>());
        // Mirrors Set's rule for the main region, using the stored Definition, so every line
        // region of a link shows the event image the same way.
        tooltipArea.ButtonWithEventAreaImage.SetActive(Definition.EventToRaiseOnTextLinkClick ||
                                                       Definition.ParamEventToRaiseOnTextLinkClick);
        btn.ForceRefreshState();
      }
    }
  }
}
