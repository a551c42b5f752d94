/*
 * Describes a log record from a device: a three-level severity, the device and version strings, a
 * message, a stack trace and an optional nested exception.
 */
using System;
using System.Collections;

namespace ZendaVia.Web.Api.Models.Account
{
    public enum LogLevel
    {
        Info,
        Warn,
        Error
    }

    public class DeviceLogEntry
    {
        public string Device { get; set; }
        public string Version { get; set; }
        public LogLevel LogLevel { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public DeviceException Exception { get; set; }
    }

    /// <summary>
    /// Holds an exception chain as plain data: InnerException nests recursively, Data is a
    /// non-generic IDictionary, and the attribute marks the class for runtime serialization.
    /// </summary>
    [Serializable]
    public class DeviceException
    {
        public string Message { get; set; }
        public IDictionary Data { get; set; }
        public DeviceException InnerException { get; set; }
        public string Source { get; set; }
    }
}
