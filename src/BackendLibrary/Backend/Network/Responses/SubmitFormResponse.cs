/*
 * Reads a form submission reply: the success flag, the root's text as ResultText, and the id the
 * server assigned to the filled form.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    public class SubmitFormResponse : Response
    {
        public bool Success { get; set; }
        public string ResultText { get; set; }
        public int FilledFormId { get; set; }

        public SubmitFormResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Success = Convert.ToBoolean(RootElement.GetAttributeValue("success"));
            ResultText = RootElement.Value;
            // Runs after the two assignments above, so a missing or non-numeric id still leaves
            // Success and ResultText set.
            FilledFormId = Convert.ToInt32(RootElement.GetAttributeValue("filled-form-id"));
        }
    }
}
