/*
 * Declares a concrete card type with no fields or behavior of its own, passing all constructor
 * arguments to Card unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  [Serializable]
  [DataContract]
  public class BillPaymentCard : Card
  {
    public BillPaymentCard(int id,
      long version,
      string previewText, 
      int sectionId,
      long priority,
      string imageUrl) : base(id, version, previewText, sectionId, priority, imageUrl)
    {
    }
  }

}
