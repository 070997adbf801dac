/*
 * An asset event whose Invoke hands its value to any subscribers.
 */
using System;
using UnityEngine;

namespace VM {
  public class VMEventOneParameter<T> : ScriptableObject {
    public event Action<T> EventRaised;

    public void Invoke(T param)
      => EventRaised?.Invoke(param);
  }
}
