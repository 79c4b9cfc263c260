// Replacement for the BitFactory logging library: the Logger members that the plug-in calls and a
// FileLogger that appends a dated line per entry.
namespace BitFactory.Logging
{
    using System;
    using System.IO;

    /// <summary>A logger that writes entries with a level, a category and a message.</summary>
    public abstract class Logger
    {
        /// <summary>Logs an error.</summary>
        public void LogError(string category, object message) => this.WriteEntry("Error", category, message);

        /// <summary>Logs a critical error.</summary>
        public void LogCritical(string category, object message) => this.WriteEntry("Critical", category, message);

        /// <summary>Writes one entry.</summary>
        protected abstract void WriteEntry(string level, string category, object message);
    }

    /// <summary>A logger that appends its entries to a file.</summary>
    public class FileLogger : Logger
    {
        private readonly string fileName;

        /// <summary>Initializes a new instance of the <see cref="FileLogger"/> class.</summary>
        public FileLogger(string fileName)
        {
            this.fileName = fileName;
        }

        /// <inheritdoc/>
        protected override void WriteEntry(string level, string category, object message) =>
            File.AppendAllText(this.fileName, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} [{category}] {message}{Environment.NewLine}");
    }
}
