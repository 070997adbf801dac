/*
 * Runs the link setup once from the command line, taking the label text as the first argument and
 * an optional width, 400 by default, as the second. Sending Update builds the link buttons. Each
 * button is printed, its tooltip is shown and read when it has content, and the button is then
 * clicked, which prints any event raised.
 */
using System;
using TextLinks;
using TextLinks.Example;
using UnityEngine;
using VM;
using VM.UI;

var scene = new Scene(args[0], args.Length > 1 ? float.Parse(args[1]) : 400);
scene.Shop.EventRaised += () => Console.WriteLine("  raised shop");
scene.Item.EventRaised += param => Console.WriteLine($"  raised item with {param}");
scene.Label.SendMessage("Update");
foreach (var linkButton in scene.Label.GetComponentsInChildren<TextMeshProLinkButton>()) {
  var rect = linkButton.GetComponent<RectTransform>();
  Console.WriteLine($"{linkButton.gameObject.name} at {rect.anchoredPosition}, size {rect.sizeDelta}, event area shown: {linkButton.ButtonWithEventAreaImage.activeSelf}");
  var tooltip = linkButton.GetComponent<VMFixedTooltip>();
  if (tooltip.HaveContent) {
    tooltip.OnPointerEnter(null);
    var content = tooltip.Content<VMDescriptiveTooltipContent>();
    Console.WriteLine($"  tooltip: {content.Title.text} | {content.Header.text} | {content.Description.text} | {content.AdditionalInfo.text}");
  }

  linkButton.Button.OnPointerClick(null);
}
