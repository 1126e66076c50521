/*
 * Integer status codes for server responses, from normal (1) through error codes in the 90s and
 * rejection codes from 1001. Being const, each value is compiled into the code that reads it, so
 * changing one means rebuilding every assembly that uses it.
 */
namespace CalbeTia.CommunicationProtocol
{
    public static class ProtocolConst
    {
        public const int STATUS_NORMAL = 1;

        public const int STATUS_UNAUTHORIZED = 9;

        public const int STATUS_DECRYPT_KEY_ERROR = 94;

        public const int STATUS_DECRYPT_ERROR = 95;

        public const int STATUS_TOKEN_ERROR = 96;

        public const int STATUS_SESSION_ERROR = 97;

        public const int STATUS_MAINTENANCE = 98;

        public const int STATUS_SERVER_ERROR = 99;

        public const int STATUS_BETA_REJECTED = 1001;

        public const int STATUS_NG_WORD = 1003;

        public const int STATUS_NG_DATA = 1004;

        public const int STATUS_NG_BLANK = 1005;
    }
}
