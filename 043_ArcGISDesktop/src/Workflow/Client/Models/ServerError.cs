/*
 * Turns an error object returned by the workflow server into an exception. CreateException picks
 * the class named by the error's type within the namespace of WorkflowManagerServerException. It
 * falls back to that base class when the type is missing or unknown, is not derived from it, or
 * cannot be built. When the error has a name, AsException then replaces the localized message with
 * text looked up by that name and filled with the error details.
 */
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    class ServerError
    {
        public string Type { get; set; }
        public string Message { get; set; }
        public string Name { get; set; }
        public List<string> Details { get; set; }
    }

    static class ServerErrorExtension
    {
        public static WorkflowManagerServerException AsException(this ServerError err)
        {
            // Never null here, since every path of CreateException constructs an exception.
            var exception = CreateException(err);
            if (exception != null && err?.Name != null)
            {
                var localizedMessage = ServerStringResources.GetExceptionErrorMessage(err.Name, null);
                if (err.Details != null && err.Details.Count > 0)
                {
                    // The details fill the localized text's numbered placeholders in order, so
                    // details ["J1"] put J1 where {0} stands.
                    exception.LocalizedMessage = String.Format(localizedMessage, err.Details.ToArray());
                }
                else
                {
                    exception.LocalizedMessage = localizedMessage;
                }
            }
            return exception;
        }

        private static WorkflowManagerServerException CreateException(this ServerError err)
        {
            // A null error or one without a type gives a base exception with no server message;
            // every later path passes err.Message along.
            if (err is null || String.IsNullOrEmpty(err.Type))
            {
                return new WorkflowManagerServerException();
            }

            Logger.Log(() => $"Received error of type {err.Type}, turning into equivalent exception", VerbosityLevel.Debug, nameof(CreateException));

            Type exceptionType;
            try
            {
                // Type X resolves only to a class named X in that namespace of this assembly, and
                // GetType returns null rather than throwing when there is none.
                exceptionType = System.Reflection.Assembly.GetExecutingAssembly().GetType($"{namespacePrefix}.{err.Type}");
            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Error while trying to translate exception: {ex.Message}", VerbosityLevel.Info, nameof(CreateException));
                return new WorkflowManagerServerException(err.Message);
            }

            if (exceptionType is null)
            {
                Logger.Log(() => $"Provided exception type is not found. Returning generic WorkflowManagerServerException", VerbosityLevel.Debug, nameof(CreateException));
                return new WorkflowManagerServerException(err.Message);
            }

            try
            {
                // Needs a public constructor that takes a single string; any other shape throws
                // and lands in the catch below.
                var exceptionInstance = Activator.CreateInstance(exceptionType, err.Message);

                if (exceptionInstance is WorkflowManagerServerException wsException)
                {
                    return wsException;
                }

                Logger.Log(() => $"Provided exception type is not a WorkflowManagerServerException. Returning generic WorkflowManagerServerException", VerbosityLevel.Debug, nameof(CreateException));
                return new WorkflowManagerServerException(err.Message);

            }
            catch (Exception ex)
            {
                Logger.Log(() => $"Error while trying to translate exception: {ex.Message}", VerbosityLevel.Info, nameof(CreateException));
                return new WorkflowManagerServerException(err.Message);
            }
        }

        /// <summary>
        /// Set once from the base exception's type, so server error types must name classes in that
        /// same namespace.
        /// </summary>
        private static string namespacePrefix = typeof(WorkflowManagerServerException).Namespace;
    }
}
