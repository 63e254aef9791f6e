/*
 * Each instance is built from either a Form or a FormCard, and Generate branches on which field is
 * set. For a form, question fields go through the shared WriteQuestions helper. Every other field
 * that has an answer, text blocks excepted, is written here as its own entered-answer. For a form
 * card, only its FormQuestions are sent.
 */
using System.Linq;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;

namespace BackendLibrary.Backend.Network.Requests
{
    // submit-form: the answers of a form (form-id, version) or of a form card (card-id, version), as <entered-answer> elements.
    public class SubmitFormRequest : Request
    {
        private readonly Form _form;
        private readonly FormCard _formCard;

        public SubmitFormRequest(Form form) : base("submit-form")
        {
            _form = form;
        }

        public SubmitFormRequest(FormCard formCard) : base("submit-form")
        {
            _formCard = formCard;
        }

        public override void Generate()
        {
            StartRequest();

            // If the argument given to the constructor was null, both fields are null and the else
            // branch throws, so generation returns null.
            if (_form != null)
            {
                Writer.WriteAttributeString("form-id", _form.Id.ToString());
                Writer.WriteAttributeString("version", _form.Version.ToString());
                Writer.WriteQuestions(_form.Fields.OfType<QuestionField>().ToList());
                foreach (var field in _form.Fields.Where(field => !(field is QuestionField)))
                {
                    // Text blocks carry no answer, and a field whose answer is null or prints as
                    // an empty string is skipped, so no empty entered-answer is sent.
                    if (field.Type == ControlType.TextBlock || field.EnteredAnswer == null || field.EnteredAnswer.ToString() == "")
                        continue;
                    Writer.WriteStartElement("entered-answer");
                    Writer.WriteAttributeString("question-id", field.Id.ToString());
                    // LpBackendUtils turns the control type into the protocol's type name.
                    Writer.WriteAttributeString("type", LpBackendUtils.FormControlTypeToString(field.Type));
                    Writer.WriteStartElement("answer");
                    Writer.WriteCData(field.EnteredAnswer.ToString());
                    Writer.WriteEndElement();
                    Writer.WriteEndElement();
                }
            }
            else
            {
                Writer.WriteAttributeString("card-id", _formCard.Id.ToString());
                Writer.WriteAttributeString("version", _formCard.Version.ToString());
                Writer.WriteQuestions(_formCard.FormQuestions);
            }

            EndRequest();
        }
    }
}
