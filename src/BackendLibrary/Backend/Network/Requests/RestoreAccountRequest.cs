/*
 * Asks the server to restore an account. The user is identified by whichever of email and phone
 * were given, each as CDATA. Each Vkontakte, Facebook or Google account in the model that has an
 * id is also sent.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class RestoreAccountRequest : Request
    {
        private readonly string _email;
        private readonly string _phone;

        public RestoreAccountRequest(string email, string phone) : base("restore-account")
        {
            _email = email;
            _phone = phone;
        }

        public override void Generate()
        {
            StartRequest();
            // A null or empty value leaves out its element, so with neither given only the social
            // accounts identify the user.
            if (!string.IsNullOrEmpty(_email))
            {
                Writer.WriteStartElement("email");
                Writer.WriteCData(_email);
                Writer.WriteEndElement();
            }
            if (!string.IsNullOrEmpty(_phone))
            {
                Writer.WriteStartElement("phone");
                Writer.WriteCData(_phone);
                Writer.WriteEndElement();
            }
            var model = Engine.Instance.Model;
            // Odnoklassniki and Twitter accounts are not sent here, and accounts without an id are
            // skipped.
            foreach (var account in new[] { model.VkontakteAccount, model.FacebookAccount, model.GoogleAccount })
            {
                if (account != null && !string.IsNullOrEmpty(account.Id))
                {
                    Writer.WriteSocialNetworkInfo(account);
                }
            }
            EndRequest();
        }
    }
}
