/*
 * Builds one Form from a get-form answer, accepting the form either wrapped in a form element or
 * spread over the root itself. Fields come from two sources in order: first the questions from the
 * shared ParseQuestions helper, then each fields/field element. A field that fails to parse is
 * logged and dropped, so one bad field does not lose the whole form. Errors converting the form
 * id, version or a field id still throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.Network.Responses
{
    // get-form: <form id version> (or the root with form-id, version): CDATA header, submit-button, form-processing-text;
    // <fields><field id type subtype priority required><title/><answer id priority/>*<entered-answer/></field>*</fields> and/or <questions> (as in sync).
    public class GetFormResponse : Response
    {
        public Form Form { get; set; }

        public GetFormResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            XElement formElement = RootElement.Contains("form") ? RootElement.GetElement("form") : RootElement;
            // form-id takes precedence over id; if neither exists, Convert yields 0.
            int formId = Convert.ToInt32(formElement.GetAttributeValue("form-id") ?? formElement.GetAttributeValue("id"));
            long version = Convert.ToInt64(formElement.GetAttributeValue("version"));
            string header = formElement.GetCData("header");
            string submitButton = formElement.GetCData("submit-button");
            string formProcessingText = formElement.GetCData("form-processing-text");

            var fields = new List<Field>();
            fields.AddRange(ParseQuestions(formElement, "questions"));
            foreach (XElement fieldElement in formElement.GetElementsList("fields", "field"))
            {
                // The id is read outside the try so the catch can name the failing field in the
                // log. A bad id here therefore throws out of Parse.
                int id = Convert.ToInt32(fieldElement.GetAttributeValue("id"));
                try
                {
                    var type = LpBackendUtils.FormStringToControlType(fieldElement.GetAttributeValue("type"));
                    var subtype = LpBackendUtils.FormStringToControlSubtype(fieldElement.GetAttributeValue("subtype"));
                    int priority = Convert.ToInt32(fieldElement.GetAttributeValue("priority"));
                    // An absent required attribute makes the field optional.
                    bool required = fieldElement.Attribute("required") != null && Convert.ToBoolean(fieldElement.GetAttributeValue("required"));
                    string title = fieldElement.GetCData("title");
                    // Answer text is each answer element's full text. Answers keep document order,
                    // and no sorting by priority happens here.
                    var answers = fieldElement.Elements("answer")
                        .Select(answer => new Answer(Convert.ToInt32(answer.GetAttributeValue("id")),
                            Convert.ToInt32(answer.GetAttributeValue("priority")), answer.Value))
                        .ToList();
                    var field = new Field(id, type, subtype, title, required, priority, answers);
                    if (fieldElement.Contains("entered-answer"))
                    {
                        string entered = fieldElement.GetCData("entered-answer");
                        // Select fields hold the chosen answer ids as a comma list: "3, ,7" skips
                        // the blank part and yields [3, 7]. Other checkbox fields hold a boolean
                        // string, and every other field keeps the raw text.
                        if (type == ControlType.Select)
                            field.EnteredAnswer = new EnteredAnswer(field, entered.Split(',').Where(part => !string.IsNullOrWhiteSpace(part)).Select(part => Convert.ToInt32(part.Trim())).ToList());
                        else if (subtype == ControlSubtype.Checkbox)
                            field.EnteredAnswer = new EnteredAnswer(field, Convert.ToBoolean(entered));
                        else
                            field.EnteredAnswer = new EnteredAnswer(field, entered);
                    }
                    fields.Add(field);
                }
                catch (Exception e)
                {
                    // Skipping the field keeps the rest of the form usable; the exception detail
                    // goes only to the log.
                    LpLogger.LOG_E("Cant parse form field: " + id, e);
                }
            }

            Form = new Form(formId, version, header, submitButton, formProcessingText, fields);
        }
    }
}
