/*
 * Tracks a countdown from a start time in epoch seconds and a duration. It gives elapsed and
 * remaining seconds, percent done, whether it is still running, and an H:MM:SS label.
 * SetRemainTime restarts the countdown from the current time.
 */
using System;
using Jalsato.Ville.LitJson;

namespace Jalsato.Ville
{
    public class UITime
    {
        public int StartTime;
        public int Duration;

        public UITime()
        {
        }

        public int GetPercentage()
        {
            int percentage = 0;
            if (Duration > 0)
            {
                float elapsedSec = GetElapsedSec();
                // The truncated elapsed share of Duration is bounded to 0 and 100 by
                // MathUtil.Clamp, so 50 s of 200 gives 25. A zero or negative Duration skips this
                // and returns 0.
                percentage = MathUtil.Clamp(0, 100, (int)((elapsedSec * 100f) / Duration));
            }
            return percentage;
        }

        public override string ToString()
        {
            int time = RemainTime();
            if (0 > time)
            {
                time = 0;
            }

            if (0 < time) {
                // Hours are not padded but minutes and seconds are, so 3725 s gives 1:02:05.
                int hour = time / (Constants.MINUTE * Constants.SECOND);
                int min = (time - (hour * Constants.MINUTE * Constants.SECOND)) / Constants.MINUTE;
                int sec = time - (hour * Constants.MINUTE * Constants.SECOND) - (min * Constants.SECOND);
                string strMin = string.Empty;
                string strSec = string.Empty;
                if(Constants.MIN_DOUBLE_DIGIT > min ) {
                    strMin = "0" + min;
                }else {
                    strMin = min.ToString();
                }
                if(Constants.MIN_DOUBLE_DIGIT > sec ) {
                    strSec = "0" + sec;
                }else {
                    strSec = sec.ToString();
                }
                return hour + ":" + strMin + ":" + strSec;
            }

            // This is reached only when no time remains, since negatives were raised to 0, so it
            // prints a zero TimeSpan as 00:00:00.
            TimeSpan ts = TimeSpan.FromSeconds(time);
            return ts.ToString();
        }

        public bool IsActive()
        {
            float elapsedSec = GetElapsedSec();
             return elapsedSec < Duration;
        }

        public int RemainTime()
        {
            return Duration - (int)GetElapsedSec();
        }

        public void SetRemainTime(int tRemainTime)
        {
            StartTime = TimeLibrary.GetInstance().GetTimeInEpochSeconds();
            Duration = tRemainTime;
        }

        public float GetElapsedSec()
        {
            // The epoch value is divided by 1000 before StartTime is subtracted, and SetRemainTime
            // takes StartTime from the seconds clock. The fraction is kept here, and RemainTime
            // truncates it.
            double nowSec = TimeLibrary.GetInstance().GetTimeInEpoch() / 1000.0;
            return (float)(nowSec - StartTime);
        }
    }
}
