/*
 * Runs a unit of engine work and sorts its failures. DoTaskAndCatchExceptions calls the subclass's
 * ExecuteTask, unwraps nested AggregateExceptions and passes the innermost one to HandleException.
 * Network and server failures are reported through FailEventsHandler; anything else is logged for
 * an optional task or rethrown for a necessary one. Equality by runtime type and name makes two
 * instances of the same task compare equal.
 */
using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// A unit of work of the engine, run by a Worker of the TaskDispatcher.
    /// Network failures are turned into the messages of FailEventsHandler here; other failures of a necessary task
    /// are thrown on to the worker (which stops the loading), of an optional task only logged.
    /// </summary>
    public abstract class Task
    {
        private readonly string _name;

        public bool IsNecessaryTask { get; }

        protected Task(string name, bool isNecessaryTask = false)
        {
            _name = name;
            IsNecessaryTask = isNecessaryTask;
        }

        public abstract void ExecuteTask();

        /// <summary>
        /// Runs synchronously and returns an already completed Task, so a failure either escapes
        /// from this call as an exception or is handled here, never carried in the returned Task.
        /// </summary>
        public System.Threading.Tasks.Task DoTaskAndCatchExceptions()
        {
            try
            {
                LpLogger.LOG_D("Task started: " + this);
                ExecuteTask();
            }
            catch (Exception exception)
            {
                // Walks down AggregateExceptions, as thrown by .Result on a network call, to the
                // innermost one; for example, Aggregate(Aggregate(LpNoInternetException)) is
                // matched as LpNoInternetException.
                var e = exception;
                while (e is AggregateException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                if (!HandleException(e))
                {
                    // Rethrows the original, still-wrapped exception with its stack trace, not the
                    // unwrapped one.
                    throw;
                }
            }
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>True when the failure was handled (reported to the user or only logged)</summary>
        private bool HandleException(Exception e)
        {
            switch (e)
            {
                // Matches only when the unexpected response is an ErrorResponse; any other
                // unexpected response falls through to the necessary/optional rule below.
                case LpUnexpectedResponseException unexpected when unexpected.Response is ErrorResponse errorResponse:
                    LpLogger.LOG_W("Error response came: " + errorResponse.ErrorType, task: ToString());
                    FailEventsHandler.HandleErrorResponse(errorResponse, this);
                    return true;
                case LpNetworkTurnedOffException _:
                    LpLogger.LOG_W("Networks are turned off", e, ToString());
                    FailEventsHandler.OnNoAvailableNetworks();
                    return true;
                case LpWiFiCaptivePortalException _:
                    LpLogger.LOG_W("Captive portal", e, ToString());
                    FailEventsHandler.OnWiFiCaptivePortalDetected();
                    return true;
                case LpServiceUnavaliableException _:
                    LpLogger.LOG_W("LP server unavailable", e, ToString());
                    FailEventsHandler.OnCantPingLpServerButHasInternet();
                    return true;
                case LpNoInternetException _:
                    LpLogger.LOG_W("No internet", e, ToString());
                    FailEventsHandler.OnNoInternet();
                    return true;
                case LpNoResponseException _:
                    LpLogger.LOG_W("No response", e, ToString());
                    FailEventsHandler.OnNoResponse();
                    return true;
                case LpErrorResponseStatusException status:
                    LpLogger.LOG_W("Error response status: " + status.Code, e, ToString());
                    FailEventsHandler.OnErrorResponseStatus();
                    return true;
            }

            // Reached for every exception that no case above matched.
            if (IsNecessaryTask)
            {
                return false;
            }
            LpLogger.LOG_W("Optional task failed", e, ToString());
            return true;
        }

        public override string ToString()
        {
            return _name;
        }

        public override bool Equals(object obj)
        {
            // Equal only when both runtime type and name match; GetHashCode uses the name alone,
            // which stays consistent with this, and a null name hashes like an empty one.
            return obj is Task task && task.GetType() == GetType() && task._name == _name;
        }

        public override int GetHashCode()
        {
            return (_name ?? "").GetHashCode();
        }
    }
}
