using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // A button of a multi-item card: its text (PreviewText) and what it does (ActionText: url or phone).
  [Serializable]
  [DataContract]
  public class ButtonItem
  {
    [DataMember] public int Priority;
    [DataMember] public string PreviewText;
    [DataMember] public string ActionText;
    [DataMember] public string GroupId;

    /// <summary>
    /// Values are kept as given, nulls included, and ActionText is not checked.
    /// </summary>
    public ButtonItem(int priority, string previewText, string actionText, string groupId)
    {
      Priority = priority;
      PreviewText = previewText;
      ActionText = actionText;
      GroupId = groupId;
    }
  }
}
