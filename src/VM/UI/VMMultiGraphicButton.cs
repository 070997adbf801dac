using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VM.UI {
  public class VMMultiGraphicButton : Button {
    public List<TargetGraphics> AdditionalTargetGraphics = new();

    public void ForceRefreshState() {
      foreach (var target in AdditionalTargetGraphics)
        target.GraphicList.ForEach(graphic =>
          graphic.color = interactable ? target.Colors.normalColor : target.Colors.disabledColor);
    }

    [Serializable]
    public class TargetGraphics {
      public ColorBlock Colors;
      public List<Graphic> GraphicList = new();
    }
  }
}
