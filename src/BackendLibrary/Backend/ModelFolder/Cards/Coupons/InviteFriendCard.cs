/*
 * Holds what an invite-friend card needs to spread the personal link: the link itself, an optional
 * QR code link, plain and per-length wall texts, an sms text and the bonuses. The constructor
 * replaces null lists with empty ones and orders the bonuses by priority. Each text method
 * includes LpLink and prefers the structured WallTexts over the plain WallTextString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Invites friends: a personal link (LpLink, QR code), wall texts for social networks, an sms text and the bonuses.
  [Serializable]
  [DataContract]
  public class InviteFriendCard : Coupon
  {
    [Serializable]
    [DataContract]
    public class InviteFriendBonus
    {
      [DataMember] public string Text;
      [DataMember] public int Priority;
      [DataMember] public int PointsForSender;

      public InviteFriendBonus(string text, int priority, int pointsForSender)
      {
        Text = text;
        Priority = priority;
        PointsForSender = pointsForSender;
      }
    }

    [Serializable]
    [DataContract]
    public class WallText
    {
      [DataMember] public string Text;
      [DataMember] public string LinkTail;
      /// <summary>
      /// GetWallText gives long texts to every network other than Twitter and short ones to
      /// Twitter.
      /// </summary>
      [DataMember] public bool IsLong;

      public WallText(string text, string linkTail, bool isLong)
      {
        Text = text;
        LinkTail = linkTail;
        IsLong = isLong;
      }
    }

    [DataMember] public string WallTextString;
    [DataMember] public string LpLink;
    [DataMember] public List<SocialAccount.SocialNetworkType> NetworkList;
    [DataMember] public string Header;
    [DataMember] public List<InviteFriendBonus> Bonuses;
    [DataMember] public string QrCodeLink;
    [DataMember] public string SmsText;
    [DataMember] public List<WallText> WallTexts;

    public InviteFriendCard(int id, long version, string previewText, string shortDescription, string offerDetails, int priority,
      int sectionId, string wallText, string lpLink, List<SocialAccount.SocialNetworkType> networkList, string header,
      List<InviteFriendBonus> bonuses, string qrCodeLink, string smsText, string imageUrl, List<WallText> wallTexts)
      : base(id, version, previewText, shortDescription, offerDetails, priority, sectionId, imageUrl)
    {
      WallTextString = wallText;
      LpLink = lpLink;
      NetworkList = networkList ?? new List<SocialAccount.SocialNetworkType>();
      Header = header;
      // Highest priority comes first; equal priorities keep their input order, because
      // OrderByDescending is stable.
      Bonuses = (bonuses ?? new List<InviteFriendBonus>()).OrderByDescending(bonus => bonus.Priority).ToList();
      QrCodeLink = qrCodeLink;
      SmsText = smsText;
      WallTexts = wallTexts ?? new List<WallText>();
    }

    public string LpLinkWithoutPrefix
    {
      get
      {
        // A null or empty link comes back unchanged; the scheme checks below are case-sensitive.
        if (string.IsNullOrEmpty(LpLink))
          return LpLink;
        if (LpLink.StartsWith("https://"))
          return LpLink.Substring("https://".Length);
        if (LpLink.StartsWith("http://"))
          return LpLink.Substring("http://".Length);
        return LpLink;
      }
    }

    // Twitter gets the short text, the other networks the long one; the link (with the text's tail) ends the text.
    public string GetWallText(SocialAccount.SocialNetworkType type)
    {
      bool needLong = type != SocialAccount.SocialNetworkType.Twitter;
      // When no text has the wanted length, the first text of either length is used. Example: with
      // only a short text "Join" and tail "?s=1", a network other than Twitter gets "Join " +
      // LpLink + "?s=1".
      WallText wallText = WallTexts.FirstOrDefault(text => text.IsLong == needLong) ?? WallTexts.FirstOrDefault();
      if (wallText == null)
        return string.IsNullOrEmpty(WallTextString) ? LpLink : WallTextString + " " + LpLink;
      return wallText.Text + " " + LpLink + wallText.LinkTail;
    }

    public string GetSmsText()
    {
      // Same rule for sms: the text, a space and the link, or just the link.
      return string.IsNullOrEmpty(SmsText) ? LpLink : SmsText + " " + LpLink;
    }
  }
}
