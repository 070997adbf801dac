/*
 * Null-tolerant helpers; TrySetActive skips a missing or destroyed GameObject, since such an
 * object tests false.
 */
using UnityEngine;

namespace VM {
  public static class VMExtensions {
    public static bool IsNullOrEmpty(this string value)
      => string.IsNullOrEmpty(value);

    public static void TrySetActive(this GameObject gameObject, bool active) {
      if (gameObject) gameObject.SetActive(active);
    }
  }
}
