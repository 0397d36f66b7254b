/*
 * Reads ClosedAt as "yyyy/MM/dd HH:mm:ss" after turning dashes into slashes. The pack counts as
 * open while that time is still after the current time.
 */
using System;
using UnityEngine;

namespace Jalsato.Service.Eden
{
    public partial class UserInvitePackModel
    {
        public System.DateTime GetClosedAtTime()
        {
            try
            {
                var format = ClosedAt.Replace("-", "/");
                return System.DateTime.ParseExact(format, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch(FormatException)
            {
                // Text that cannot be parsed maps to tick 0, so RestTime is negative and IsOpen is
                // false.
                return new System.DateTime(0);
            }
        }

        public System.TimeSpan RestTime()
        {
            var closeAt = GetClosedAtTime();
            var time    = new TimeModule().GetCurrentTime();

            return closeAt - time;
        }

        public bool IsOpen()
        {
            // The test is strictly greater than zero, so the pack is already closed at the exact
            // closing moment.
            return TimeSpan.Compare(RestTime(), new System.TimeSpan(0)) > 0;
        }

        public void Close()
        {
            Remove(false);
        }
    }
}
