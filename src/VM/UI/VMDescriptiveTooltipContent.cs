/*
 * Tooltip content made of four text labels; Setup fills them in order and throws if any label is
 * unassigned.
 */
using TMPro;

namespace VM.UI {
  public class VMDescriptiveTooltipContent : VMFixedTooltipContent {
    public TextMeshProUGUI Title, Header, Description, AdditionalInfo;

    public void Setup(string title, string header, string description, string additionalInfo) {
      Title.text = title;
      Header.text = header;
      Description.text = description;
      AdditionalInfo.text = additionalInfo;
    }
  }
}
