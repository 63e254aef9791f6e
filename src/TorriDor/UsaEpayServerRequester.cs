/*
 * Saves a card with USAePay through two SOAP calls made in order: addCustomer creates an empty
 * customer, then addCustomerPaymentMethod attaches the card to the returned customer number. That
 * customer number becomes the ResponseResult value. Every request carries a security token whose
 * pin hash is the MD5 of the source key, a fresh seed and the pin. The month, year and seed live
 * in static fields shared by all instances. SaveCustomer sets them first, and GenerateToken and
 * AddCustomerPaymentMethodRequest read them afterward, so both requests must be built after
 * SaveCustomer has set them.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using RestSharp;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.SocialNetworks;

namespace TorriDor
{
    public class UsaEpayServerRequester : BaseGateServerRequester
    {
        private const string Body = @"<?xml version=""1.0"" encoding=""UTF-8""?><SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:ns1=""urn:usaepay"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:SOAP-ENC=""http://schemas.xmlsoap.org/soap/encoding/"" SOAP-ENV:encodingStyle=""http://schemas.xmlsoap.org/soap/encoding/""><SOAP-ENV:Body>{0}</SOAP-ENV:Body></SOAP-ENV:Envelope>";
        /// <summary>
        /// Written at the start of SaveCustomer and read while building both requests of the same
        /// call.
        /// </summary>
        private static string _month, _year, _seed;


        public UsaEpayServerRequester(string cvv, string pan, int month, int year, BankCard.Types type) : base(cvv, pan, month, year, type)
        {
        }
        
        public override async Task<ResponseResult> SaveCustomer()
        {
            try
            {
                // The month is zero-padded to two digits, e.g. 7 gives "07", and the year is kept
                // in full, so the expiration sent later is "072027".
                _month = month < 10 ? "0" + month : "" + month;
                _year = "" + year;
                // A new GUID without dashes, 32 hex characters, serves as the seed for both token
                // hashes of this call.
                _seed = Guid.NewGuid().ToString().Replace("-", "");
                var gateInfo = (PaymentModule.Instance.GateInfo as UsaEpayGateInfo);
                var url = gateInfo.ApiUrl;

                var response = await SendRequest(url, AddCustomerRequest());
                // A non-200 reply or an empty customer number stops the flow before the card is
                // attached; a failure of the second call leaves the created customer in place and
                // returns Fail.
                if (response.Item1 != HttpStatusCode.OK)
                {
                    LpLogger.LOG_W("UsaEpay did not create customer " + response.Item1 + " " + response.Item2, null, null);
                    return ResponseResult.Fail;
                }
                var customerNumber = GetCustomerNumber(response.Item2);
                if (String.IsNullOrWhiteSpace(customerNumber))
                {
                    LpLogger.LOG_W("UsaEpay: no customer number: " + response.Item2,null,null);
                    return ResponseResult.Fail;
                }
                var responseMethod = await SendRequest(url, AddCustomerPaymentMethodRequest(customerNumber));
                if (responseMethod.Item1 != HttpStatusCode.OK)
                {
                    LpLogger.LOG_W("UsaEpay did not create payment method " + responseMethod.Item1 + " " + responseMethod.Item2,null,null);
                    return ResponseResult.Fail;
                }
                LpLogger.LOG_I("UsaEpay has created payment method and customer", null, null);

                return new ResponseResult(true, customerNumber);
            }
            catch (Exception ex)
            {
                // Exceptions, including XML parse errors from GetCustomerNumber and a GateInfo
                // that is not a UsaEpayGateInfo, are logged as warnings and fall through to Fail.
                LpLogger.LOG_W("UsaEpay exception", ex, null);
            }
            return ResponseResult.Fail;
        }

        private static string GetCustomerNumber(string response)
        {
            //we have to parse result of SOAP operation addCustommer
            if (String.IsNullOrWhiteSpace(response))
            {
                return null;
            }
            // DTD processing is prohibited, so a reply containing a DTD throws instead of being
            // expanded.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (var reader = XmlReader.Create(new StringReader(response), settings))
            {
                var doc = XDocument.Load(reader);
                // Root.Value concatenates every text node under the root element, so the customer
                // number is the envelope's whole text content; no element is selected by name.
                return doc.Root.Value;
            }
        }

        private static async Task<Tuple<HttpStatusCode, string>> SendRequest(string urlString, string body)
        {
            HttpStatusCode status;
            string content;
            var restRequest = new RestRequest
            {
                Method = Method.POST
            };
            restRequest.Parameters.Clear();
            var restClient = new RestClient
            {
                BaseUrl = new Uri(urlString)
            };
            restClient.ClearHandlers();
            restClient.FollowRedirects = false;
            // The SOAP envelope is sent as the raw request body with an application/xml content
            // type, and redirects are not followed.
            restRequest.AddParameter("application/xml", body, ParameterType.RequestBody);
            var responce = await AbstractSimpleServerRequester.LpExecuteTaskAsyncMethod(restClient, restRequest);
            status = responce.StatusCode;
            content = responce.Content;
            return new Tuple<HttpStatusCode, string>(status, content);
        }

        private static string GenerateToken()
        {
            var gateInfo = PaymentModule.Instance.GateInfo as UsaEpayGateInfo;
            var pin = gateInfo.Pin;
            var sourceKey = gateInfo.SourceKey;
            // The hash input is the source key, seed and pin joined in that order; the seed is
            // also sent in clear beside the hash.
            var pinHash = GenerateHash(sourceKey + _seed + pin);
            return String.Format(@"<Token xsi:type=""ns1:ueSecurityToken""><ClientIP xsi:type=""xsd:string""></ClientIP><PinHash xsi:type=""ns1:ueHash""><HashValue xsi:type=""xsd:string"">{0}</HashValue><Seed xsi:type=""xsd:string"">{1}</Seed><Type xsi:type=""xsd:string"">md5</Type></PinHash><SourceKey xsi:type=""xsd:string"">{2}</SourceKey></Token>", pinHash, _seed, sourceKey);
        }

        private static string AddCustomerRequest()
        {
            var token = GenerateToken();
            var methodWithBody = @"<ns1:addCustomer>" + token + @"<CustomerData/></ns1:addCustomer>";
            return String.Format(Body, methodWithBody);
        }

        private string AddCustomerPaymentMethodRequest(string customerNumber)
        {
            var token = GenerateToken();
            var methodWith = @"<ns1:addCustomerPaymentMethod>" + token + @"<CustNum xsi:type=""xsd:integer"">{0}</CustNum><PaymentMethod xsi:type=""ns1:PaymentMethod""><CardExpiration xsi:type=""xsd:string"">{1}</CardExpiration><CardNumber xsi:type=""xsd:string"">{2}</CardNumber><CardCode xsi:type=""xsd:string"">{3}</CardCode></PaymentMethod></ns1:addCustomerPaymentMethod>";
            // Fills CustNum, CardExpiration (month and year joined, e.g. "072027"), CardNumber and
            // CardCode, then wraps the call in the envelope.
            methodWith = String.Format(methodWith, customerNumber, (_month + _year), pan, cvv);
            return String.Format(Body, methodWith); 
        }

        private static string GenerateHash(string input)
        {
            var md5 = MD5.Create();
            var hashInBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
            var sb = new StringBuilder();
            for (var i = 0; i < hashInBytes.Length; i++)
            {
                // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a 32-character
                // string.
                sb.Append(hashInBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
