// Stand-in LP server: the external-integration server (client existence, registration, SMS code and its check).
using System;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public class ExternalAnswers
    {
        private readonly State _state;

        public ExternalAnswers(State state)
        {
            _state = state;
        }

        public string Answer(string type, string body)
        {
            XElement request = XElement.Parse(body);
            string phone = request.Descendants("phone").FirstOrDefault()?.Value;
            Client client = _state.Find((string)request.Attribute("client-id"));
            if (client == null || string.IsNullOrEmpty(phone))
                return null;
            var answer = new XElement("response", new XAttribute("type", type));
            bool known = _state.Data.Element("external-clients")?.Elements("client").Any(c => (string)c.Attribute("phone") == phone) == true
                         || _state.Clients.Values.Any(c => c.Phone == phone && c.Authorized);
            switch (type)
            {
                case "check-client-existence":
                    // a known client gets the SMS code at once: the app goes to the SMS screen
                    if (known)
                        SendSms(client, phone);
                    answer.Add(Tag("found", known));
                    break;
                case "register-new-client":
                    client.Name = request.Descendants("name").FirstOrDefault()?.Value;
                    client.Surname = request.Descendants("surname").FirstOrDefault()?.Value;
                    SendSms(client, phone);
                    answer.Add(Tag("accepted", true));
                    break;
                case "sms-code-request":
                    SendSms(client, phone);
                    answer.Add(Tag("result", true));
                    break;
                case "sms-verification":
                    string code = (string)request.Descendants("sms-code").FirstOrDefault()?.Attribute("value");
                    bool accepted = client.SmsCode != null && client.Phone == phone && code == client.SmsCode;
                    client.Authorized |= accepted;
                    answer.Add(Tag("accepted", accepted), accepted ? null : new XElement("message", new XCData("Wrong code")));
                    break;
                default:
                    return null;
            }
            return answer.ToString(SaveOptions.DisableFormatting);
        }

        private static void SendSms(Client client, string phone)
        {
            client.Phone = phone;
            client.SmsCode = new Random().Next(1000, 10000).ToString();
            Console.WriteLine("LpServer: SMS to " + phone + ": code " + client.SmsCode);
        }

        private static XElement Tag(string name, bool value) =>
            new XElement(name, new XAttribute("value", value ? "true" : "false"), value ? "true" : "false");
    }
}
