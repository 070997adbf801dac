// Stand-in for the Unity engine: the object model TextLinks calls, with OnEnable/OnDisable as Unity calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
  public class Object {
    private static readonly MethodInfo CloneMethod =
      typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    public string name;
    private bool Destroyed;

    public static implicit operator bool(Object obj)
      => obj is { Destroyed: false };

    /// <summary>
    /// Destroys at once and accepts only a GameObject; Unity's Destroy accepts any Object and
    /// completes after the current frame.
    /// </summary>
    public static void Destroy(GameObject gameObject) {
      gameObject.SetActive(false);
      gameObject.transform.SetParent(null);
      foreach (var destroyed in gameObject.Hierarchy()) destroyed.Destroyed = true;
    }

    /// <summary>
    /// Copies every field of each object in the hierarchy, not only serialized ones, and calls
    /// OnEnable but not Awake, which Unity calls first.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent) where T : Object {
      var root = original as GameObject ?? (original as Component).gameObject;
      var copies = root.Hierarchy().ToDictionary(obj => (object)obj, obj => CloneMethod.Invoke(obj, null));
      foreach (var copy in copies.Values.ToList())
        PointAtCopies(copy, copies);
      var clone = (GameObject)copies[root];
      clone.transform.SetParent(parent);
      if (clone.activeInHierarchy) clone.Broadcast("OnEnable");
      return (T)copies[original];
    }

    private static void PointAtCopies(object copy, Dictionary<object, object> copies) {
      for (var type = copy.GetType(); type != null; type = type.BaseType)
        foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                             BindingFlags.DeclaredOnly))
          field.SetValue(copy, Copied(field.GetValue(copy), copies));
    }

    private static object Copied(object value, Dictionary<object, object> copies) {
      if (value == null) return null;
      if (copies.TryGetValue(value, out var copy)) return copy;
      var type = value.GetType();
      if (value is IList list && type.IsGenericType) {
        var listCopy = (IList)Activator.CreateInstance(type);
        foreach (var item in list) listCopy.Add(Copied(item, copies));
        return listCopy;
      }

      if (value is Object or string || !type.IsClass || !type.IsDefined(typeof(SerializableAttribute), false))
        return value;
      copies[value] = copy = CloneMethod.Invoke(value, null);
      PointAtCopies(copy, copies);
      return copy;
    }
  }

  public class GameObject : Object {
    internal List<Component> Components = new();

    /// <summary>
    /// Every object gets a RectTransform here; in Unity, new GameObject gets a plain Transform.
    /// </summary>
    public GameObject(string name) {
      this.name = name;
      AddComponent<RectTransform>();
    }

    public bool activeSelf { get; private set; } = true;

    public bool activeInHierarchy
      => activeSelf && transform.parent?.gameObject.activeInHierarchy != false;

    public GameObject gameObject
      => this;

    public Transform transform
      => (Transform)Components[0];

    /// <summary>
    /// Unity calls Awake before OnEnable here; this stub calls only OnEnable.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() {
      var component = new T { gameObject = this };
      Components.Add(component);
      if (activeInHierarchy) component.Call("OnEnable");
      return component;
    }

    public T GetComponent<T>()
      => Components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Includes inactive objects; Unity's overload without an argument skips them.
    /// </summary>
    public T[] GetComponentsInChildren<T>()
      => Hierarchy().OfType<T>().ToArray();

    public void SetActive(bool value) {
      var wasActive = activeInHierarchy;
      activeSelf = value;
      if (wasActive != activeInHierarchy) Broadcast(value ? "OnEnable" : "OnDisable");
    }

    public void SendMessage(string message)
      => Components.ForEach(component => component.Call(message));

    internal IEnumerable<Object> Hierarchy()
      => Components.Prepend<Object>(this).Concat(transform.Children.SelectMany(child => child.gameObject.Hierarchy()));

    internal void Broadcast(string message) {
      Components.OfType<Behaviour>().Where(behaviour => behaviour.enabled).ToList().ForEach(behaviour => behaviour.Call(message));
      transform.Children.Where(child => child.gameObject.activeSelf).ToList().ForEach(child => child.gameObject.Broadcast(message));
    }
  }

  public class Component : Object {
    public GameObject gameObject { get; internal set; }

    public Transform transform
      => gameObject.transform;

    public T GetComponent<T>()
      => gameObject.GetComponent<T>();

    internal void Call(string method)
      => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
  }

  public class Behaviour : Component {
    public bool enabled {
      get;
      set {
        var wasActive = isActiveAndEnabled;
        field = value;
        if (wasActive != isActiveAndEnabled) Call(value ? "OnEnable" : "OnDisable");
      }
    } = true;

    public bool isActiveAndEnabled
      => enabled && gameObject.activeInHierarchy;
  }

  public class MonoBehaviour : Behaviour;

  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject, new()
      => new();
  }

  public class Transform : Component {
    internal List<Transform> Children = new();

    public Transform parent { get; private set; }

    public void SetParent(Transform newParent) {
      parent?.Children.Remove(this);
      parent = newParent;
      newParent?.Children.Add(this);
    }

    public int GetSiblingIndex()
      => parent.Children.IndexOf(this);

    public void SetSiblingIndex(int index) {
      parent.Children.Remove(this);
      parent.Children.Insert(index, this);
    }
  }

  public class RectTransform : Transform {
    public Vector2 pivot = new(0.5f, 0.5f), sizeDelta, anchoredPosition;
  }

  public record struct Vector2(float x, float y) {
    public override string ToString()
      => $"({x}, {y})";
  }

  public record struct Vector3(float x, float y);

  public record struct Color(float r, float g, float b, float a);

  public static class Mathf {
    public static float Abs(float value)
      => Math.Abs(value);
  }

  public record RectOffset(int left, int right, int top, int bottom) {
    public int horizontal
      => left + right;

    public int vertical
      => top + bottom;
  }

  public class SerializeFieldAttribute : Attribute;

  public class TooltipAttribute(string tooltip) : Attribute;

  public class RequireComponentAttribute(Type type) : Attribute;

  public class CreateAssetMenuAttribute : Attribute {
    public string fileName, menuName;
  }
}

namespace UnityEngine.Serialization {
  internal class Imported; // TextMeshProLinkDefinition.cs imports it
}

namespace UnityEngine.Events {
  [Serializable]
  public class UnityEvent {
    private Action Listeners;

    public void AddListener(Action call)
      => Listeners += call;

    public void Invoke()
      => Listeners?.Invoke();
  }
}

namespace UnityEngine.EventSystems {
  public class PointerEventData;

  public interface IPointerEnterHandler {
    void OnPointerEnter(PointerEventData eventData);
  }

  public interface IPointerExitHandler {
    void OnPointerExit(PointerEventData eventData);
  }
}

namespace UnityEngine.UI {
  public class Graphic : MonoBehaviour {
    /// <summary>
    /// Starts as all zeros here; in Unity, a Graphic starts white.
    /// </summary>
    public Color color;
  }

  public class Image : Graphic;

  public struct ColorBlock {
    public Color normalColor;
  }

  public class Button : MonoBehaviour {
    public UnityEvent onClick = new();

    /// <summary>
    /// Ignores eventData; Unity's Button reads its button field to accept only left clicks, so a
    /// null argument would fail there.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData) {
      if (isActiveAndEnabled) onClick.Invoke();
    }
  }
}
