// Stand-in for the device's vibration motor, which this machine does not have:
// Vibrate writes one line naming the period to standard output instead.
using System;

namespace EvreRex.iMenu
{
    /// <summary>
    /// Stand-in for the device's vibration motor
    /// </summary>
    public class VibrationHelper
    {
        /// <summary>
        /// Vibrates for the given period; here it writes one line naming the period
        /// </summary>
        /// <param name="milliseconds">The period in milliseconds</param>
        public void Vibrate(int milliseconds)
        {
            Console.WriteLine("Vibrate: " + milliseconds + " ms");
        }
    }
}
