/*
 * Base for loyalty cards validated with one-time ValidationInformation codes. ValidationInfos is
 * used as a stack at index 0: AddValidationInfo inserts at the front, GetLastValidationInfo reads
 * the front and RemoveLastValidationInfo removes it. The most recently added code is therefore
 * used first. BonusCard's multicode path re-adds a code when code generation fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  // An abstract "loyalty" card means that it can be turned into ValidationInformation.
  // This ValidationInformation then will be used to make a Pending.
  [DataContract]
  [KnownType(typeof(ValidationInformation))]
  [Serializable]
  public abstract class LoyaltyCard : Card
  {
    [DataMember]
    public readonly string TextToShowOnValidationScreen;

    [DataMember]
    public List<ValidationInformation> ValidationInfos = new List<ValidationInformation>();

    /// <summary>
    /// Marked NonSerialized and lacking DataMember, so both the binary and the data-contract
    /// serializers leave it out.
    /// </summary>
    [NonSerialized]
    public string DigitalCodeForCurrentQrCode;

    protected LoyaltyCard(
      int id, 
      long version,
      string previewText, 
      string textToShowOnValidationScreen,
      int sectionId, 
      int priority,
      string imageUrl) : base(id, version, previewText, sectionId, priority, imageUrl)
    {
      TextToShowOnValidationScreen = textToShowOnValidationScreen;

      // Subclasses may replace this preview image; PayWithPointsCard does so in its own
      // constructor.
      PreviewImage = LPImage.CreateSpecialCardPreviewImage(this, imageUrl);
    }

    public ValidationInformation GetLastValidationInfo()
    {
      // Returns null on an empty list. With codes [C, B, A], C is returned.
      return ValidationInfos.Count <= 0 ? null : ValidationInfos[0];
    }

    public ValidationInformation[] GetAllValidationInfos()
    {
      return ValidationInfos.ToArray();
    }

    public void AddValidationInfo(ValidationInformation validationInformation)
    {
      ValidationInfos.Insert(0, validationInformation);
    }

    public void RemoveLastValidationInfo()
    {
      // Removing from an empty or null list only logs an error and returns.
      if (ValidationInfos == null || ValidationInfos.Count == 0)
      {
        LpLogger.LOG_E("Cant remove last validation info because no validation infos were found");
        return;
      }

      ValidationInfos.RemoveAt(0);
    }

    public int ValidationInfoCount()
    {
      return GetAllValidationInfos() == null ? 0 : ValidationInfos.Count;
    }

    public bool HasValidationCodes()
    {
      return ValidationInfos.Count > 0;
    }
  }
}
