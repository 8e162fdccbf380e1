/*
 * Four logging levels, each taking a message string and an optional object that defaults to null.
 */
namespace ELTENIA
{
    using System;

    internal interface ILoger
    {
        void Warn(string str, Object msg = null);
        void Info(string str, Object msg = null);
        void Debug(string str, Object msg = null);
        void Error(string str, Object msg = null);
    }
}
