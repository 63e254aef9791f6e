/*
 * Reports an unhandled exception given as two strings. Unless the event text mentions
 * QuitException, it joins both strings with a newline into an LpUnhandledException, logs it, and
 * awaits SendLogsTask on the thread pool.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.Exceptions
{
    public class LpUnhandledExceptionHandler
    {
        public static async void StartLpUnhandledExceptionHandler(object sender, string exceptionObject, string unhandledExceptionEventArgs)
        {
            try
            {
                if (unhandledExceptionEventArgs.Contains("QuitException"))
                {
                    return;
                }
                
                LpUnhandledException exception = new LpUnhandledException(exceptionObject + "\n" + unhandledExceptionEventArgs);
                LpLogger.LOG_E("== UNHANDLED EXCEPTION WAS CAUGHT ==", exception);
                await System.Threading.Tasks.Task.Run(() => new SendLogsTask(true, false).DoTaskAndCatchExceptions());
            }
            finally
            {
                // Runs on every path, including the QuitException return, so the restart message
                // is built after the logs are sent or after any failure.
                MessagesConstructor.CreatePleaseRestartAppMessage();
            }
        }
    }
}
