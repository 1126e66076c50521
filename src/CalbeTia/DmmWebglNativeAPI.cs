/*
 * Static methods with login, session, payment JSON, notice, data-link and copy-text parameters;
 * every body is empty, so each call returns at once and does nothing.
 */
namespace CalbeTia
{
    public class DmmWebglNativeAPI
    {
        public static void Login(int platformType, string key, long unixTime)
        {
        }

        public static void Session(string userId, string sessionId)
        {
        }

        public static void CreatePayment(string json)
        {
        }

        public static void Notice(int type, string noticeData)
        {
        }

        public static void DatalinkConfirm(int type, string key, int t, int id, string pw)
        {
        }

        public static void DatalinkConnect(int type, string key, int t, int id, string pw)
        {
        }

        public static void ExeCopy(string str)
        {
        }
    }
}
