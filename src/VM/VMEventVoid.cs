/*
 * An asset event without a value; Invoke does nothing when nobody subscribes.
 */
using System;
using UnityEngine;

namespace VM {
  public class VMEventVoid : ScriptableObject {
    public event Action EventRaised;

    public void Invoke()
      => EventRaised?.Invoke();
  }
}
