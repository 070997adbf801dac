/*
 * Sets the sibling TextMeshProUGUI's text, then raises EventTextChanged so listeners see the new
 * text.
 */
using System;
using TMPro;
using UnityEngine;

namespace VM.MVVM {
  public class MVVMBindTextMeshPro : MonoBehaviour {
    public event Action EventTextChanged;

    public void SetText(string text) {
      GetComponent<TextMeshProUGUI>().text = text;
      EventTextChanged?.Invoke();
    }
  }
}
