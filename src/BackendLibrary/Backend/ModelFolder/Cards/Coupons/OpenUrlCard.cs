/*
 * A multi-item card whose buttons open urls, with settings for the full browser, a secure token
 * type and the trigger checks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Events;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Opens one of its urls; a "trigger" card reports to the server (sync) when the page matches TriggerHtmlRegex.
  [Serializable]
  [DataContract]
  public class OpenUrlCard : MultiItemCard
  {
    [DataMember] public bool OpenInFullBrowser;
    [DataMember] public string SecureTokenType;
    [DataMember] public string TriggerNavigatingUrl;
    [DataMember] public string TriggerHtmlRegex;

    public OpenUrlCard(int id, long version, string previewText, int priority, List<ButtonItem> buttons, bool openInFullBrowser,
      int sectionId, string imageUrl, string secureTokenType, string triggerNavigatingUrl, string triggerHtmlRegex)
      : base(id, version, previewText, priority, buttons, sectionId, imageUrl)
    {
      OpenInFullBrowser = openInFullBrowser;
      SecureTokenType = secureTokenType;
      TriggerNavigatingUrl = triggerNavigatingUrl;
      TriggerHtmlRegex = triggerHtmlRegex;
    }

    public bool IsTriggerCard()
    {
      // Only the regex decides: a card with TriggerNavigatingUrl set but no TriggerHtmlRegex is
      // not a trigger card.
      return !string.IsNullOrEmpty(TriggerHtmlRegex);
    }
  }
}
