/*
 * Holds one ResponseMailboxReceiveResult. A non-null constructor argument is stored through
 * SetData. A null one leaves data null until SetData is called.
 */
using Brasatia.Protocol.Mailbox.Receive;

namespace Brasatia
{
    [System.Serializable]
    public class MailBoxReceiveData
    {
        public ResponseMailboxReceiveResult data { get; private set; }

        public MailBoxReceiveData(ResponseMailboxReceiveResult value = null)
        {
            if (value != null)
            {
                SetData(value);
            }
        }

        public void SetData(ResponseMailboxReceiveResult value)
        {
            data = value;
        }
    }
}
