/*
 * Turns an XML server reply into typed model objects. The constructor loads the text, keeps the
 * document root, then runs the subclass's Parse and swallows any exception it throws, so a partly
 * parsed response still gets built; malformed XML is not caught and makes the constructor throw.
 * The shared helpers build questions, outlets, feedback types and byte arrays from whatever
 * element a subclass passes in. A bad question is logged and skipped on its own, while an outlet
 * error ends the outlet list at that point and keeps the outlets parsed so far.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.Network.Responses
{
    public abstract class Response
    {
        public XElement RootElement { get; }
        public string ProtocolVersion { get; set; }

        protected Response(string response)
        {
            // XDocument.Load throws on malformed text, and this sits outside the try, so the
            // exception reaches the caller.
            RootElement = XDocument.Load(new StringReader(response)).Root;
            try
            {
                // Parse is a virtual call made from the base constructor, so it runs before the
                // derived constructor body; only the derived class's field initializers have run
                // by then.
                Parse();
            }
            catch (Exception)
            {
            }
        }

        public abstract void Parse();

        public List<QuestionField> ParseQuestions(XElement rootElement, string questionsTagName)
        {
            var result = new List<QuestionField>();

            var elements = rootElement.GetElementsList(questionsTagName, "question");

            foreach (XElement element in elements)
            {
                // Starts at -1 so the log line shows -1 when the id attribute itself is what
                // failed to parse.
                int id = -1;

                try
                {
                    id = Convert.ToInt32(element.GetAttributeValue("id"));
                    var type = ParseQuestionType(element.GetAttributeValue("type"));
                    int priority = Convert.ToInt32(element.GetAttributeValue("priority"));
                    // A missing attribute means required; Convert.ToBoolean accepts only
                    // "true"/"false" in any letter case, so a value such as "1" throws and the
                    // question is dropped.
                    bool required = element.Attribute("required") != null ?  Convert.ToBoolean(element.GetAttributeValue("required")) : true;

                    // An unrecognised meta value falls back to Default through ParseMetaData
                    // instead of failing.
                    QuestionFieldMeta meta = element.Attribute("meta") != null ?
                                             ParseMetaData(element.GetAttributeValue("meta")) :
                                             QuestionFieldMeta.Default;

                    // The placeholder is optional and becomes an empty string, but value-to-show
                    // is read whether or not it is present.
                    var placeholder = element.Contains("placeholder") ? element.GetCData("placeholder") : "";
                    var valueToShow = element.GetCData("value-to-show");
                    var answers = new List<Answer>();
                    if (element.Contains("answer"))
                    {
                        // Descendants also finds answer elements nested deeper than direct
                        // children; an answer missing a numeric id or priority throws and drops
                        // the whole question.
                        var descendants = element.Descendants("answer");
                        foreach (XElement row in descendants)
                        {
                            var idAnswer = Convert.ToInt32(row.GetAttributeValue("id"));
                            var priorityAnswer = Convert.ToInt32(row.GetAttributeValue("priority"));
                            var message = row.Value;
                            var answer = new Answer(idAnswer, priorityAnswer, message);
                            answers.Add(answer);
                        }
                    }
                    // The match is case-sensitive, and an absent or unknown value both give
                    // Default.
                    var whenShow = WhenShow.Default;
                    if (element.Attribute("when-show") != null)
                    {
                        switch (element.Attribute("when-show").Value)
                        {
                            case "first-launch":
                                whenShow = WhenShow.FirstLaunch;
                                break;
                            case "second-launch":
                                whenShow = WhenShow.SecondLaunch;
                                break;
                            case "after-validation":
                                whenShow = WhenShow.AfterValidation;
                                break;
                            default:
                                whenShow = WhenShow.Default;
                                break;
                        }
                    }
                    var questionField = new QuestionField(id, type, priority, required, valueToShow, answers, meta, placeholder, whenShow);

                    // The entered answer is attached after construction because EnteredAnswer
                    // takes the finished question as an argument.
                    if (element.Contains("entered-answer"))
                    {
                        var answer = element.GetCData("entered-answer");
                        questionField.EnteredAnswer = new EnteredAnswer(questionField, answer);
                    }


                    result.Add(questionField);
                }
                catch (Exception e)
                {
                    // Only this question is lost; the loop goes on with the next element.
                    LpLogger.LOG_E("Error while parsing question: " + id, e);
                }
            }

            return result;
        }

        /// <summary>
        /// Unknown or null text throws NotSupportedException, which ParseQuestions catches, so a
        /// question of an unknown type is skipped.
        /// </summary>
        public static QuestionFieldType ParseQuestionType(string type)
        {
            switch (type)
            {
                case "edit-phone":
                    return QuestionFieldType.EditPhone;
                case "edit-email":
                    return QuestionFieldType.EditEmail;
                case "multiline-edit-text":
                    return QuestionFieldType.MutliLineEditText;
                case "edit-number":
                    return QuestionFieldType.EditNumber;
                case "edit-text":
                    return QuestionFieldType.EditText;
                case "date":
                    return QuestionFieldType.Date;
                case "time":
                    return QuestionFieldType.Time;
                case "toggle":
                    return QuestionFieldType.Toggle;
                case "combobox":
                    return QuestionFieldType.Combobox;
                case "password":
                    return QuestionFieldType.Password;
                case "text-only":
                    return QuestionFieldType.TextOnly;
                default:
                    throw new NotSupportedException("Unsupported question type: " + type);
            }
        }

        /// <summary>
        /// Unlike the question type, an unknown meta value is not an error and maps to Default.
        /// </summary>
        private QuestionFieldMeta ParseMetaData(string type)
        {
            switch (type)
            {
                case "name":
                    return QuestionFieldMeta.Name;
                case "surname":
                    return QuestionFieldMeta.Surname;
                case "birthday":
                    return QuestionFieldMeta.Birthday;
                case "phone":
                    return QuestionFieldMeta.Phone;
                case "email":
                    return QuestionFieldMeta.Email;
                case "zip":
                    return QuestionFieldMeta.Zip;
            }
            return QuestionFieldMeta.Default;
        }

        /// <summary>
        /// Any text other than the two known values, including null, yields Default.
        /// </summary>
        public static FeedbackType ParseFeedbackType(string feedbackType)
        {
            switch (feedbackType)
            {
                case "kitchen":
                    return FeedbackType.Kitchen;
                case "service":
                    return FeedbackType.Service;
            }
            return FeedbackType.Default;
        }

        /// <summary>
        /// Reads two hex digits per byte, starting at each even index: "0aFF" takes indices 0 and
        /// 2, giving {0x0A, 0xFF}. An empty string gives an empty array, and an odd length throws
        /// on the last Substring.
        /// </summary>
        public static byte[] StringToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        public List<Outlet> ParseOutlets(XElement rootElement)
        {
            // One try covers the whole loop, so the first bad outlet stops parsing but the outlets
            // already added are still returned.
            var result = new List<Outlet>();
            try
            {
                System.Collections.Generic.List<XElement> outletElements = rootElement.GetElementsList("outlets", "outlet");
                foreach (var outletElement in outletElements)
                {
                    // InvariantCulture keeps "55.75" parsing with a dot whatever the device
                    // culture is.
                    var latitude = Convert.ToDouble(outletElement.GetAttributeValue("latitude"), CultureInfo.InvariantCulture);
                    var longitude = Convert.ToDouble(outletElement.GetAttributeValue("longitude"), CultureInfo.InvariantCulture);
                    // The id comes from a child element rather than an attribute; if that element
                    // is missing, Element returns null and the outlet loop aborts.
                    var id = Convert.ToInt32(outletElement.Element("id").Value);
                    var name = outletElement.Contains("name") ? outletElement.GetCData("name") : "";
                    var address = outletElement.Contains("address") ? outletElement.GetCData("address") : "";
                    var openingHours = outletElement.Contains("opening-hours") ? outletElement.GetCData("opening-hours") : "";
                    // Station names are taken from each element's plain Value, without the CData
                    // helper used for the other text fields.
                    List<string> metroStations = outletElement.GetElementsList("metro-stations", "metro-station").Select(metroElement => metroElement.Value).ToList();
                    var phones = new List<Phone>();
                    foreach (var phoneElement in outletElement.GetElementsList("phones", "phone"))
                    {
                        // Both phone fields are read without a presence check, unlike name,
                        // address and opening hours.
                        var phoneToCall = phoneElement.GetCData("phone-to-call");
                        var phoneToShow = phoneElement.GetCData("phone-to-show");
                        phones.Add(new Phone(phoneToCall, phoneToShow));

                    }
                    result.Add(new Outlet(id, latitude, longitude, name, address, phones, metroStations, openingHours));
                }
            }
            catch (Exception exception)
            {
                LpLogger.LOG_E("Cant parse outlets element", exception);
            }
            return result;
        }
    }
}
