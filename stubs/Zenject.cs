// Stand-in for Zenject: the container fills [Inject] fields from the bound instances.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject {
  public class InjectAttribute : System.Attribute;

  public class DiContainer {
    private readonly List<object> Instances = new();

    public DiContainer() {
      BindInstance(this);
    }

    public void BindInstance<T>(T instance)
      => Instances.Add(instance);

    /// <summary>
    /// Fills fields only, from the first bound instance of a fitting type; Zenject resolves by the
    /// bound contract type instead.
    /// </summary>
    public void Inject(object target) {
      foreach (var field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        if (field.IsDefined(typeof(InjectAttribute)))
          field.SetValue(target, Instances.First(field.FieldType.IsInstanceOfType));
    }

    public T InstantiatePrefabForComponent<T>(T prefab, Transform parent) where T : Component {
      var instance = Object.Instantiate(prefab, parent);
      foreach (var behaviour in instance.gameObject.GetComponentsInChildren<MonoBehaviour>())
        Inject(behaviour);
      return instance;
    }
  }

  public abstract class MonoInstaller : MonoBehaviour {
    [Inject] protected DiContainer Container;

    public abstract void InstallBindings();
  }
}
