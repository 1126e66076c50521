/*
 * Payloads for "/profile/birthdayDisplay": the request sends the int birthday_display, and the
 * reply has no fields.
 */
using System;

namespace Brasatia.Protocol.Profile.BirthdayDisplay
{
    [Serializable]
    public class RequestProfileBirthdaydisplay
    {
        public int birthday_display;
    }

    [Serializable]
    public class ResponseProfileBirthdaydisplay
    {
    }
}
