/*
 * Makes prefab copies through the DI container it was built with, so that container can inject
 * each copy as it is created.
 */
using UnityEngine;
using Zenject;

namespace VM {
  public class GenericMonoFactory {
    private readonly DiContainer Container;

    public GenericMonoFactory(DiContainer container) {
      Container = container;
    }

    public T Create<T>(T prefab, Transform parent) where T : MonoBehaviour
      => Container.InstantiatePrefabForComponent(prefab, parent);
  }
}
