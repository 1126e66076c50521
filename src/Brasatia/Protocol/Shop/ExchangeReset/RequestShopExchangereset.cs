using System;

namespace Brasatia.Protocol.Shop.ExchangeReset
{
    [Serializable]
    public partial class RequestShopExchangereset
    {
    }
}
