/*
 * A ScriptableObject asset holding the four strings of a descriptive tooltip.
 */
using UnityEngine;

namespace VM.MVVM {
  public class MVVMTooltipDescription : ScriptableObject {
    public string Title, Header, Description, AdditionalInfo;
  }
}
