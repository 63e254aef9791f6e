/*
 * A multi-item card whose buttons carry its call targets; it adds no state and passes everything
 * to MultiItemCard.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Events;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Calls one of its phones.
  [Serializable]
  [DataContract]
  public class MakeCallCard : MultiItemCard
  {
    public MakeCallCard(int id, long version, string previewText, int priority, List<ButtonItem> buttons, int sectionId, string imageUrl)
      : base(id, version, previewText, priority, buttons, sectionId, imageUrl)
    {
    }
  }
}
