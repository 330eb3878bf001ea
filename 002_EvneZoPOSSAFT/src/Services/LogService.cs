/*
 * Appends log lines to a daily file named yyyy-MM-dd.log, in a folder under the user's
 * application-data directory. Init creates that folder if it is absent and must run first, because
 * until then the folder path is null and every write fails.
 */
using EvneZo.POS.SAFT.Interfaces;
using System;
using System.IO;
using System.Text;

namespace EvneZo.POS.SAFT.Services
{
    public class LogService : ILogService
    {
        #region Fields
        string logFileFolder;
        #endregion

        public void Init()
        {
            logFileFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SolRIASAFTLogs");
            if (!Directory.Exists(logFileFolder))
            {
                Directory.CreateDirectory(logFileFolder);
            }
        }

        public void Log(string info)
        {
            LogToFile(info);
        }

        /// <summary>
        /// Messages are written from the outermost exception down the inner chain, and only the
        /// outer stack trace is written.
        /// </summary>
        public void Log(Exception ex)
        {
            LogToFile("Start Exception log ");
            LogToFile(ex.Message);
            Exception tmpEx = ex.InnerException;
            while (tmpEx != null)
            {
                LogToFile(tmpEx.Message);
                tmpEx = tmpEx.InnerException;
            }
            LogToFile(ex.StackTrace);
            LogToFile("End Exception log ");
        }

        void LogToFile(string content)
        {
            // Each line reopens and appends to the file and starts with the local long time.
            File.AppendAllText(Path.Combine(logFileFolder, DateTime.Today.ToString("yyyy-MM-dd") + ".log"), $"{DateTime.Now.ToLongTimeString()}: {content}{Environment.NewLine}", Encoding.UTF8);
        }
    }
}
