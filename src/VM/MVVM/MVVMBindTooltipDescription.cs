/*
 * An empty MonoBehaviour that adds no members of its own.
 */
using UnityEngine;

namespace VM.MVVM {
  public class MVVMBindTooltipDescription : MonoBehaviour;
}
