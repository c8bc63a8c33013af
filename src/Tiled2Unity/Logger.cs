/*
 * Disposable scope logger. Construction reports a Begin line and Dispose reports an End line with
 * the same message, so a using block brackets the work in the log.
 */
using System;

namespace Tiled2Unity
{
    public class Logger : IDisposable
    {
        // RAII type for logging
        private readonly string message;

        public Logger(string fmt, params object[] args)
            : this(String.Format(fmt, args))
        {
        }
        public Logger(string message)
        {
            this.message = message;
            Log.Report("[Tiled2Unity]Begin: {0}", this.message);
        }

        public void Dispose()
        {
            Log.Report("[Tiled2Unity]End: {0}", message);
        }
    }
}
