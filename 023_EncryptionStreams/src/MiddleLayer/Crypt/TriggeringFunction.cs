using System;

namespace MiddleLayer.Crypt {
    /// <summary>
    /// This class encapsulates data filtering for rsync-resistant crypto mechanisms.
    /// </summary>
    /// <remarks>
    /// This naive implementation implicitly uses window (= buffer) of default length
    /// </remarks>
    public class TriggeringFunction {
        /// <summary>
        /// Rolling sum of the last BufferLength values modulo Modulo. A chunk ends when the window
        /// is full and the sum is 0, so boundaries depend only on nearby content.
        /// </summary>
        private int[] data;
        private int currentSum;
        private uint windowPosition;
        private bool windowNotFilled;

        private int bufferLength = 8196;

        /// <summary>
        /// Buffer length used in functions internals.
        /// </summary>
        public int BufferLength {
            get { return bufferLength; }
            set {
                // A new length allocates a new window and clears the sums.
                bufferLength = value;
                Ctor();
            }
        }

        private int modulo = 4098;

        /// <summary>
        /// Modulo used to evaluate sum of window.
        /// </summary>
        public int Modulo {
            get { return modulo; }
            set {
                modulo = value;
                // Only the sums are reset. Old window values are overwritten before they are ever
                // subtracted.
                Reset();
            }
        }

        /// <summary>
        /// Current sum of values in window.
        /// </summary>
        public int CurrentSum { get { return currentSum; } }

        /// <summary>
        /// default constructor
        /// </summary>
        public TriggeringFunction() {
            Ctor();
        }

        /// <summary>
        /// Resets sums and flags.
        /// </summary>
        private void Reset() {
            currentSum = 0;
            windowPosition = 0;
            windowNotFilled = true;
        }

        /// <summary>
        /// Internal constructor creating data structures.
        /// Is called in constructor.
        /// </summary>
        private void Ctor() {
            data = new int[BufferLength];
            Reset();
        }

        /// <summary>
        /// Pushes data into window and evaluates sums.
        /// </summary>
        /// <param name="data">value of the next input byte</param>
        /// <returns>true if push caused end of block.</returns>
        public bool Push(int data) {
            if (!windowNotFilled) {
                // Once the window is full, the value leaving it is subtracted before the new one
                // is added.
                currentSum -= this.data[windowPosition];
            }

            currentSum = currentSum + data;
            this.data[windowPosition] = data;

            windowPosition++;
            if (windowPosition == BufferLength) {
                windowPosition = 0;
                windowNotFilled = false;
            }

            // The sum is kept in 0..Modulo-1. Subtracting the leaving value can make it negative,
            // which this loop corrects.
            for (; currentSum < 0; ) {
                currentSum += Modulo;
            }

            for (; currentSum >= Modulo; ) {
                currentSum -= Modulo;
            }

            // There is no trigger before the window is full, so every chunk but the last is at
            // least BufferLength bytes (8196 by default).
            bool triggered = !windowNotFilled && currentSum == 0;

            if (triggered) {
                // After a trigger the window restarts empty, so the next chunk needs another full
                // window.
                Reset();
            }

            return triggered;
        }
    }
}
