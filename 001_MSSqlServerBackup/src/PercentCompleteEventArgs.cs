/*
 * Event data holding a percentage fixed at construction; no range check is made, so any int passes
 * through.
 */
namespace MSSqlServerBackup
{
    using System;

    public class PercentCompleteEventArgs : EventArgs
    {
        private readonly int _percent;

        public PercentCompleteEventArgs(int percent)
        {
            this._percent = percent;
        }

        public int Percent
        {
            get
            {
                return this._percent;
            }
        }
    }
}
