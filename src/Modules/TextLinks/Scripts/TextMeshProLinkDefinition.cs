/*
 * Serializable data for one link id: its tooltip prefab and text, optional click events, and
 * whether the tooltip can nest.
 */
using System;
using VM;
using VM.MVVM;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace TextLinks {
  [Serializable]
  public class TextMeshProLinkDefinition {
    public VMFixedTooltipContent TooltipContent;
    public MVVMTooltipDescription Description;
    public VMEventVoid EventToRaiseOnTextLinkClick;
    public VMEventOneParameter<string> ParamEventToRaiseOnTextLinkClick;

    public bool IsTooltipNestable = true;
  }
}
