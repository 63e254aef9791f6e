/*
 * Fetches the gift certificate designs and denominations from the server and replaces the model's
 * two lists with them. ExecuteTask builds the request, posts it, and parses the reply with
 * SyncGiftCertificatesResponse. It then swaps in both lists under Model.Lock and schedules a save
 * of the model. The exceptions it throws become user messages or log records in the base Task's
 * DoTaskAndCatchExceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// Загружает дизайны и номиналы подарочных сертификатов (sync-gift-certificates), когда sync сообщил об изменениях.
    /// </summary>
    public class SyncGiftCertificatesTask : Task
    {
        public SyncGiftCertificatesTask(bool isNecessaryTask) : base("SyncGiftCertificatesTask", isNecessaryTask)
        {
        }

        public override void ExecuteTask()
        {
            // An empty request body counts as a failure before anything is sent;
            // LpEmptyRequestException is not a case of Task.HandleException, so a necessary task
            // throws it on to the worker and an optional one only logs it.
            var requestContent = new SyncGiftCertificatesRequest().GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestContent))
                throw new LpEmptyRequestException();

            // Blocks the worker's thread until the post completes, and a failure arrives wrapped
            // in AggregateException, which DoTaskAndCatchExceptions unwraps. The last argument is
            // 3 for a necessary task and 1 for an optional one.
            var result = ServerRequester.SendPostRequest(requestContent, "sync-gift-certificates", IsNecessaryTask ? 3 : 1).Result;
            // A blank reply becomes LpNoResponseException, which HandleException reports through
            // FailEventsHandler.OnNoResponse.
            if (string.IsNullOrWhiteSpace(result))
                throw new LpNoResponseException();

            var response = new SyncGiftCertificatesResponse(result);
            // Both lists are assigned inside one lock, so a reader holding Model.Lock never sees
            // new images paired with old items.
            lock (Model.Lock)
            {
                Engine.Instance.Model.GiftCertificateImages = response.GiftCertificateImages;
                Engine.Instance.Model.GiftCertificateItems = response.GiftCertificateItems;
            }
            LpLogger.LOG_I("Gift certificates were updated. Images: " + response.GiftCertificateImages.Count + ", items: " + response.GiftCertificateItems.Count);
            Engine.ScheduleSaveModelImmediately();
        }
    }

    /// <summary>
    /// &lt;response type="sync-gift-certificates"&gt;
    ///   &lt;certificate-images&gt;&lt;certificate-image id="" version="" priority="" image-url-part=""/&gt;&lt;/certificate-images&gt;
    ///   &lt;certificates&gt;&lt;certificate id="" priority="" price="1000.00"&gt;&lt;name/&gt;&lt;description/&gt;&lt;/certificate&gt;&lt;/certificates&gt;
    /// &lt;/response&gt;
    /// </summary>
    public class SyncGiftCertificatesResponse : Response
    {
        public List<GiftCertificateImage> GiftCertificateImages { get; set; }
        public List<GiftCertificateItem> GiftCertificateItems { get; set; }

        public SyncGiftCertificatesResponse(string response) : base(response)
        {
        }

        /// <summary>
        /// Starts from two fresh lists, so entries missing from the reply disappear from the model
        /// instead of being merged with earlier data.
        /// </summary>
        public override void Parse()
        {
            GiftCertificateImages = new List<GiftCertificateImage>();
            GiftCertificateItems = new List<GiftCertificateItem>();

            foreach (var imageElement in RootElement.GetElementsList("certificate-images", "certificate-image"))
            {
                // Each image is parsed in its own try block: a bad id or version drops only that
                // image with a warning, and the loop goes on.
                try
                {
                    GiftCertificateImages.Add(new GiftCertificateImage(
                        Convert.ToInt32(imageElement.GetAttributeValue("id")),
                        Convert.ToInt64(imageElement.GetAttributeValue("version")),
                        Convert.ToInt64(imageElement.GetAttributeValue("priority")),
                        imageElement.GetAttributeValue("image-url-part")));
                }
                catch (Exception ex)
                {
                    LpLogger.LOG_W("Cannot parse gift certificate image: " + imageElement.GetAttributeValue("id"), ex);
                }
            }

            foreach (var itemElement in RootElement.GetElementsList("certificates", "certificate"))
            {
                try
                {
                    // A certificate without a name or description element gets an empty string for
                    // it. The price is read with the invariant culture, so "1000.00" gives
                    // 1000.00m whatever the device's locale.
                    GiftCertificateItems.Add(new GiftCertificateItem(
                        Convert.ToInt32(itemElement.GetAttributeValue("id")),
                        Convert.ToInt64(itemElement.GetAttributeValue("priority")),
                        itemElement.Element("name") != null ? itemElement.GetCData("name") : "",
                        itemElement.Element("description") != null ? itemElement.GetCData("description") : "",
                        decimal.Parse(itemElement.GetAttributeValue("price"), CultureInfo.InvariantCulture)));
                }
                catch (Exception ex)
                {
                    LpLogger.LOG_W("Cannot parse gift certificate: " + itemElement.GetAttributeValue("id"), ex);
                }
            }
        }
    }
}
