/*
 * Defines a coupon that carries a form: a header, submit button text, text for the processing
 * screen and a list of QuestionField entries, all stored as given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Consists of an HTML form and a text to show on the request-processing screen.
  [Serializable]
  [DataContract]
  public class FormCard : Coupon
  {
    [DataMember]
    public string Header;

    [DataMember]
    public string SubmitButtonText;
    
    [DataMember]
    public string FormProcessingText;

    [DataMember]
    public List<QuestionField> FormQuestions;

    /// <summary>
    /// Passes null for the coupon's short description and offer details. formQuestions is stored as
    /// the caller's list reference, so later changes to that list show here.
    /// </summary>
    public FormCard(
      int id, 
      long version, 
      string previewText,
      int priority,
      int sectionId,
      string header,
      string submitButtonText,
      string formProcessingText,
      List<QuestionField> formQuestions, 
      string imageUrl) : base(id, version, previewText, null, null, priority, sectionId, imageUrl)
    {
      Header = header;
      SubmitButtonText = submitButtonText;
      FormProcessingText = formProcessingText;
      FormQuestions = formQuestions;
    }
  }
}
