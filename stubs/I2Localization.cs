// Stand-in for I2 Localization: setting the current language raises the localize event.
using System;

namespace I2.Loc {
  public static class LocalizationManager {
    public static event Action OnLocalizeEvent;

    public static string CurrentLanguage {
      get;
      set {
        field = value;
        OnLocalizeEvent?.Invoke();
      }
    }
  }
}
