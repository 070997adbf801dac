// Stand-in for Odin Inspector: the serialized ScriptableObject base and the collection helpers TextLinks calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sirenix.OdinInspector {
  /// <summary>
  /// Empty, unlike Odin's dictionary-serializing base.
  /// </summary>
  public class SerializedScriptableObject : ScriptableObject;
}

namespace Sirenix.Utilities {
  public static class CollectionExtensions {
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action) {
      foreach (var item in source) action(item);
    }

    public static bool IsNullOrEmpty<T>(this IList<T> list)
      => list is not { Count: > 0 };
  }
}
