/*
 * Throttles progress notifications: IsProgressChangeDelay lets a call through only when at least
 * ProgressChangeDelayTime milliseconds (300 by default) have passed since the last call it let
 * through.
 */
using System;

namespace Shared
{
    public class BaseSeekBar : View
    {
        private int DelayTime = 300;
        DateTime delayDateTime = DateTime.MinValue;
        public int ProgressChangeDelayTime
        {
            set
            {
                DelayTime = value;
            }

            get
            {
                return DelayTime;
            }
        }

        public bool IsProgressChangeDelay()
        {
            if ((DateTime.Now - delayDateTime).TotalMilliseconds < DelayTime)
            {
                return true;
            }

            // Only accepted calls restart the window, so rejected calls never extend it.
            delayDateTime = DateTime.Now;
            return false;
        }
    }
}
