/*
 * Asset mapping link ids to definitions and supplying the button prefab and area padding. Ids may
 * carry a parameter after '*'. HasLink checks only the part before it, while GetLinkDefinition
 * needs that part already split off and throws KeyNotFoundException for unknown ids.
 */
using System.Collections.Generic;
using VM;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TextLinks {
  [CreateAssetMenu(fileName = "TextMeshProTextLinkManager", menuName = "VM/TextMeshProTextLinkManager")]
  public class TextMeshProTextLinkManager : SerializedScriptableObject {
    [SerializeField] private TextMeshProLinkButton ButtonPrefab;

    [SerializeField] private Dictionary<string, TextMeshProLinkDefinition> LinkDefinitionsById = new();

    [SerializeField] public RectOffset TextLinkTooltipAreaPadding;

    public const char SplitLinkParamChar = '*';

    public TextMeshProLinkButton Button
      => ButtonPrefab;

    public TextMeshProLinkDefinition GetLinkDefinition(string id)
      => LinkDefinitionsById[id];

    public bool HasLink(string id) {
      // "item*sword" checks "item"; an id without '*' is checked whole.
      string[] definitionWithParam = id.Split(SplitLinkParamChar);
      return LinkDefinitionsById.ContainsKey(definitionWithParam[0]);
    }
  }
}
