/*
 * Binds the link manager from its serialized field, and a prefab factory over the same container,
 * for later injection.
 */
using UnityEngine;
using VM;
using Zenject;

namespace TextLinks {
  public class TextLinksInstaller : MonoInstaller {
    [SerializeField] private TextMeshProTextLinkManager LinkManager;

    public override void InstallBindings() {
      Container.BindInstance(LinkManager);
      Container.BindInstance(new GenericMonoFactory(Container));
    }
  }
}
