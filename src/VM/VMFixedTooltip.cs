/*
 * Shows a tooltip by activating a child object made on demand: Content creates that child
 * inactive, copies the content prefab into it once and returns the same copy afterwards. The
 * pointer handlers only toggle that child, so Content must run before either of them, and
 * SetContentPrefab must run before Content.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VM {
  public enum ETooltipOrientation {
    CenterXDownY
  }

  public class VMFixedTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    public ETooltipOrientation Orientation;
    public bool TooltipIsNestable;

    private VMFixedTooltipContent ContentPrefab, _Content;

    public GameObject Tooltip { get; private set; }

    /// <summary>
    /// True only once Content has run, which also means Tooltip exists.
    /// </summary>
    public bool HaveContent
      => _Content;

    public bool HaveTooltip
      => Tooltip;

    public void SetContentPrefab(VMFixedTooltipContent contentPrefab)
      => ContentPrefab = contentPrefab;

    public VMFixedTooltipContent Content() {
      if (!Tooltip) {
        Tooltip = new GameObject("Tooltip");
        Tooltip.SetActive(false);
        Tooltip.transform.SetParent(transform);
      }

      if (!_Content) _Content = Instantiate(ContentPrefab, Tooltip.transform);
      return _Content;
    }

    public T Content<T>() where T : VMFixedTooltipContent
      => (T)Content();

    public void OnPointerEnter(PointerEventData eventData)
      => Tooltip.SetActive(true);

    public void OnPointerExit(PointerEventData eventData)
      => Tooltip.SetActive(false);
  }
}
