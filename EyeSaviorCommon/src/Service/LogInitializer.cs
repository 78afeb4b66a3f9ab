/*
 * Sets up log4net with a size-rolling UTF-8 file appender and a console appender that share one
 * layout. It also hooks process-wide handlers that log unhandled exceptions and unobserved task
 * exceptions.
 */
using System;
using System.Threading.Tasks;
using EyeSaviorCommon.Extension;
using log4net;
using log4net.Appender;
using log4net.Config;
using static log4net.Appender.RollingFileAppender;

namespace EyeSaviorCommon.Service
{
    public class LogInitializer
    {
        // ReSharper disable once MemberCanBePrivate.Global
        public static void Configure(string fullLogPath)
        {
            // Rolls at 10 MB and keeps two backups, so the log takes roughly 30 MB at most;
            // StaticLogFileName keeps writes on the given path, with older content moved to
            // numbered backups.
            var rfAppender = new RollingFileAppender
            {
                MaxFileSize = 10 * 1024 * 1024,
                RollingStyle = RollingMode.Size,
                AppendToFile = true,
                MaxSizeRollBackups = 2,
                Encoding =  System.Text.Encoding.UTF8,
                Layout = Constants.DefaultLayout,
                File = fullLogPath,
                StaticLogFileName = true,
            };
            rfAppender.ActivateOptions();
            // Each logged event is flushed to the file as it is written, so entries are not lost
            // in a buffer when the process dies.
            rfAppender.ImmediateFlush = true;

            var consoleAppender = new ConsoleAppender
            {
                Layout = Constants.DefaultLayout
            };

            BasicConfigurator.Configure(rfAppender, consoleAppender);
        }

        private static readonly ILog Log = LogManager.GetLogger(typeof(LogInitializer));
        /// <summary>
        /// Call this once: each call adds both handlers again, and every exception would then be
        /// logged once per call.
        /// </summary>
        public static void LogUncaughtExceptions()
        {
            AppDomain.CurrentDomain.UnhandledException += AppDomainOnUnhandledException;
            // TaskSchedulerOnUnobservedTaskException
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
        }

        /// <summary>
        /// Only logs; SetObserved is not called, so the runtime's own handling of the exception is
        /// unchanged.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object? sender, UnobservedTaskExceptionEventArgs e)
        {
            Log.Error("TaskSchedulerOnUnobservedTaskException", e.Exception);
        }

        private static void AppDomainOnUnhandledException(object? sender, UnhandledExceptionEventArgs e)
        {
            // The exception itself is null when the thrown object is not an Exception.
            Log.Error($"Unhandled exception, sender = {sender}, isTerminating = {e.IsTerminating}", e.ExceptionObject as Exception);
        }
    }
}
