/*
 * Uploads buffered log entries to the log server in batches and trims the local log. When any
 * error is present, only windows of entries ending at each error are kept; otherwise entries are
 * filtered by the logger's minimum server level. Sending happens only after three hours since the
 * last send, a list of at least 250 entries, any error, or a forced send. Finally the stored log
 * is capped at 1000 entries by deleting from the front of the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SendLogsTask : Task
    {
        private readonly bool _isNecessarySend;

        public SendLogsTask(bool isNecessarySend, bool isNecessaryTask = false) : base("SendLogsTask", isNecessaryTask)
        {
            _isNecessarySend = isNecessarySend;
        }

        public override void ExecuteTask()
        {
            if (Engine.NetworkState == NetworkState.NoInternetConnection)
                return;
            
            const int maxLogsRequestSize = 50;
            const int requestLimit = 250;

            //time since logs were last sent to the server
            var unsendedTime = LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - LpLogger.LastSendingLogsTimestamp;

            //take all information from the logger for server
            var originaLog = LpLogger.GetLogs();
            
            //do we have errors
            var haveErrors = originaLog.Any(log => log.LogLev == LogLevel.Error);

            if (haveErrors)
            {
                var newLogList = new List<Log>();
                var logUnit = 0;
                // Walks from the highest index down, and each error resets the counter to 51, so
                // an error and the 50 entries before it are kept. Example: with one error at index
                // 100, indices 100 down to 50 are kept, in that reversed order.
                for (int i = originaLog.Count - 1; i >= 0; i--)
                {
                    if (originaLog[i].LogLev == LogLevel.Error) logUnit = maxLogsRequestSize + 1;
                    if (logUnit > 0)
                    {
                        newLogList.Add(originaLog[i]);
                        logUnit--;
                    }
                }
                originaLog = newLogList;
            }
            else originaLog = originaLog.Where(log => (int)log.LogLev >= LpLogger.MinLevelToServer).ToList();

            // 3*60*60*1000 is three hours in milliseconds, measured against
            // LastSendingLogsTimestamp.
            if (unsendedTime >= 3*60*60*1000 || originaLog.Count >= requestLimit || haveErrors || _isNecessarySend)
            {
                // Falls back to a fixed id when there is no engine or model.
                var userId = Engine.Instance != null && Engine.Instance.Model != null ? Engine.Instance.Model.ClientId : "cb14p76654d4bf3e98257135668d4904";

                // Each pass takes up to 250 entries. The stored copies are deleted only when the
                // reply is not "ERROR", but the batch leaves the list and the timestamp updates
                // either way, so a failed batch is not retried in this run.
                while (originaLog.Count > 0)
                {
                    var logForRequest = originaLog.Take(requestLimit).ToArray();

                    var logRequest = new LogRequest(logForRequest, null, userId);
                    var requestToServer = logRequest.GenerateRequestAndCatchExceptions();
                    if (!String.IsNullOrWhiteSpace(requestToServer))
                    {
                        var responseFromServer = LogServerRequester.SendPostRequest(requestToServer).Result;
                        if (responseFromServer != "ERROR")
                        {
                            LpLogger.DeleteLogs(logForRequest);
                        }
                    }
                    LpLogger.LastSendingLogsTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
                    originaLog.RemoveRange(0, logForRequest.Length);
                }
            }

            //delete logs when we have MaxLogCount is more then record count
            originaLog = LpLogger.GetLogs();
            var MaxLogCount = 1000;
            if (originaLog.Count > MaxLogCount)
                LpLogger.DeleteLogs(originaLog.Take(originaLog.Count - MaxLogCount).ToArray());
        }
    }
}
