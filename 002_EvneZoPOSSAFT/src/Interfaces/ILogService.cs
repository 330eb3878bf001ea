/*
 * Logging contract; Init prepares the log store before any Log call.
 */
using System;

namespace EvneZo.POS.SAFT.Interfaces
{
    public interface ILogService
    {
        void Init();
        void Log(string info);
        void Log(Exception ex);
    }
}
