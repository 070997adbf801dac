/*
 * A Button with extra groups of graphics, each with its own colours; ForceRefreshState paints
 * every graphic of each group in only that group's normal colour.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace VM.UI {
  public class VMMultiGraphicButton : Button {
    public List<TargetGraphics> AdditionalTargetGraphics = new();

    public void ForceRefreshState() {
      foreach (var target in AdditionalTargetGraphics)
        target.GraphicList.ForEach(graphic => graphic.color = target.Colors.normalColor);
    }

    [Serializable]
    public class TargetGraphics {
      public ColorBlock Colors;
      public List<Graphic> GraphicList = new();
    }
  }
}
