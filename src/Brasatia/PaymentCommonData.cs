/*
 * Holds one shared instance that carries a payment verification status as a plain integer.
 */
using CalbeTia.Object;

namespace Brasatia
{
    public class PaymentCommonData : SingletonObject<PaymentCommonData>
    {
        public int verifyStatus;
    }
}
