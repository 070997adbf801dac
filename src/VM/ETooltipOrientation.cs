namespace VM {
  public enum ETooltipOrientation {
    CenterXDownY
  }
}
