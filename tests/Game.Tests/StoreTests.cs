using System.Collections.Generic;
using CalbeTia.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        [Fact]
        public void PurchaseThroughTheStoreIsRefusedUnpaid()
        {
            IAPManager.SetupStoreData(new List<IAPItemInfo> { new IAPItemInfo { id = "gem_100", type = ProductType.Consumable } });
            string answer = null;
            IAPManager.Purchase("gem_100", _ => answer = "paid", () => answer = "cancelled", () => answer = "failed");
            EngineLoop.RunFrames(5);
            Assert.Equal("failed", answer);
        }
    }
}
