/*
 * An empty MonoBehaviour base for the content that a fixed tooltip copies.
 */
using UnityEngine;

namespace VM {
  public class VMFixedTooltipContent : MonoBehaviour;
}
