/*
 * Client side of the shop and payment server calls. Every public IEnumerator clears a flag, sends
 * one request, and yields a frame at a time until the matching Receive callback sets that flag. A
 * caller therefore yields on the coroutine and then reads the result. Results pass through
 * singletons: ShopSummaryData for shop info, ShopBuyCompleteData for buy and exchange,
 * ShopSellData for both sell calls, and PaymentCommonData for the verify status. The equip and
 * seat sell coroutines share the _sellEquip flag.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using System.Collections;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.Shop.Get;
using Brasatia.Protocol.Payment;
using Brasatia.Protocol.Shop.Exchange;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.Shop;
using CalbeTia.Manager;
using Brasatia.Protocol.Shop.Buy;
using CalbeTia.IAP;
using Brasatia.Protocol.Shop;
using Brasatia.Protocol.Shop.Sellequip;
using Brasatia.Protocol.Shop.Sellseat;
using UnityEngine;

namespace Brasatia.Shop
{
    public class ShopModel : BrasatiaModelBase
    {
        /// <summary>
        /// Completion flags: each coroutine clears its flag before sending, and its Receive
        /// callback sets it.
        /// </summary>
        private bool _initialized;
        private bool _buyCommon = false;
        private bool _buyExchange = false;
        private bool _sellEquip = false;
        private bool _sendBirthday = false;
        private bool _sendVerify = false;
        private bool _paymentItem = false;

        public ShopModel()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public IEnumerator Initialize()
        {
            // Cleared before sending so that a flag left true by an earlier call cannot end the
            // wait at once.
            _initialized = false;
            SendShopRequest();
            // yield return null resumes on the next frame, so this checks once per frame until the
            // callback runs.
            while (!_initialized)
                yield return null;

        }

        /// <summary>
        /// Public, so it can also be called alone to refresh shop data without waiting; the
        /// callback still stores the result.
        /// </summary>
        public void SendShopRequest()
        {
            var sendData = new RequestShopGet();
            Protocol_ShopGet.Send(sendData, ReceiveShopGetRequest, true);
        }


        #region Callback
        /// <summary>
        /// ショップ情報
        /// </summary>
        private void ReceiveShopGetRequest(ResponseCommon<ResponseShopGet> res)
        {
            // A failed response throws, leaving _initialized and the stored shop data unchanged.
            if(!res.IsSuccess)
            {
                throw new UnityException("responce is failed. status=" + res.status);
            }

            // ShopDiaView reads summary_payment from this data when it builds its rows.
            SingletonObject<ShopSummaryData>.Instance.shopGetData = res.data.result;
            SingletonObject<ShopSummaryData>.Instance.currentTime = res.time;

            _initialized = true;
        }
        #endregion

        #region Common
        /// <summary>
        /// 課金情報
        /// </summary>
        public IEnumerator SendShopCommonBuy(int product_id, int num)
        {
            _buyCommon = false;
            SendShopBuyRequest(product_id, num);
            while (!_buyCommon)
                yield return null;
        }

        /// <summary>
        /// Sends a single goods entry holding the product id and quantity.
        /// </summary>
        public void SendShopBuyRequest(int prodcut_id, int num)
        {
            var sendData = new RequestShopBuycommon();

            var goodsData = new List<RequestShopBuycommonGoods>();
            var goods = new RequestShopBuycommonGoods();
            goods.product_id = prodcut_id;
            goods.quantity = num;
            goodsData.Add(goods);
            sendData.goods = goodsData;

            Protocol_ShopBuycommon.Send(sendData, ReceiveShopBuyRequest, true);
        }

        private void ReceiveShopBuyRequest(ResponseCommon<ResponseShopBuycommon> res)
        {
            if (!res.IsSuccess)
            {
                throw new UnityException("response is failed. status=" + res.status);
            }

            // Only the first exchange entry is copied, matching the single goods entry that was
            // sent.
            var exchange = res.data.result.exchange;
            SingletonObject<ShopBuyCompleteData>.Instance.status = exchange[0].status;
            SingletonObject<ShopBuyCompleteData>.Instance.from = exchange[0].from;
            SingletonObject<ShopBuyCompleteData>.Instance.to = exchange[0].to;

            _buyCommon = true;

            // Unlike the exchange callback, this one also refreshes the header after a buy.
            HeaderManager.controller.UpdateHeader();
        }
        #endregion

        #region Exchange
        public IEnumerator SendShopExchangeBuy(int product_id, int num)
        {
            _buyExchange = false;
            SendShopExchangeRequest(product_id, num);
            while (!_buyExchange)
                yield return null;
        }

        /// <summary>
        /// Builds the same one-entry goods list as the common buy, but for the exchange protocol.
        /// </summary>
        public void SendShopExchangeRequest(int product_id, int num)
        {
            var sendData = new RequestShopExchange();

            var goodsData = new List<RequestShopExchangeGoods>();
            var goods = new RequestShopExchangeGoods();
            goods.product_id = product_id;
            goods.quantity = num;
            goodsData.Add(goods);
            sendData.goods = goodsData;

            Protocol_ShopExchange.Send(sendData, ReceiveShopExchangeRequest, true);
        }

        private void ReceiveShopExchangeRequest(ResponseCommon<ResponseShopExchange> res)
        {
            if (!res.IsSuccess)
            {
                throw new UnityException("response is failed. status=" + res.status);
            }

            // Results go into the same ShopBuyCompleteData singleton as a common buy, so the later
            // call's values replace the earlier ones.
            var exchange = res.data.result.exchange;
            SingletonObject<ShopBuyCompleteData>.Instance.status = exchange[0].status;
            SingletonObject<ShopBuyCompleteData>.Instance.from = exchange[0].from;
            SingletonObject<ShopBuyCompleteData>.Instance.to = exchange[0].to;

            _buyExchange = true;

        }
        #endregion

        #region Sell
        /// <summary>
        /// 鎮搾売却
        /// </summary>
        public IEnumerator SendSellEquip(int[] serial_ids)
        {
            _sellEquip = false;
            SendEquipSellRequest(serial_ids);
            while (!_sellEquip)
                yield return null;
        }

        /// <summary>
        /// serial_ids is placed into the request as a reference to the caller's array, not a copy.
        /// </summary>
        public void SendEquipSellRequest(int[] serial_ids)
        {
            var sendData = new RequestShopSellequip();
            sendData.serial_ids = serial_ids;

            Protocol_ShopSellequip.Send(sendData, ReceiveSellEquipRequest, true);
        }

        private void ReceiveSellEquipRequest(ResponseCommon<ResponseShopSellequip> res)
        {
            if (!res.IsSuccess)
            {
                throw new UnityException("sell response is failed. status=" + res.status);
            }

            // The exchange is read as ShopExchangeSell, and its status, from and to are copied to
            // ShopSellData.
            var exchangeData = res.data.result.exchange as ShopExchangeSell;
            SingletonObject<ShopSellData>.Instance.status = exchangeData.status;
            SingletonObject<ShopSellData>.Instance.from = exchangeData.from;
            SingletonObject<ShopSellData>.Instance.to = exchangeData.to;

            _sellEquip = true;
        }

        /// <summary>
        /// 座禅売却
        /// </summary>
        public IEnumerator SendSellSeat(int[] serial_ids)
        {
            // Uses the same flag as equip selling; ReceiveSellSeatRequest sets it.
            _sellEquip = false;
            SendSeatSellRequest(serial_ids);
            while (!_sellEquip)
                yield return null;
        }

        public void SendSeatSellRequest(int[] serial_ids)
        {
            var sendData = new RequestShopSellseat();
            sendData.serial_ids = serial_ids;

            Protocol_ShopSellseat.Send(sendData, ReceiveSellSeatRequest, true);
        }

        private void ReceiveSellSeatRequest(ResponseCommon<ResponseShopSellseat> res)
        {
            if (!res.IsSuccess)
            {
                throw new UnityException("sell response is failed. status=" + res.status);
            }

            // Copies into ShopSellData the same way as the equip sale, so callers read whichever
            // sale finished last.
            var exchangeData = res.data.result.exchange as ShopExchangeSell;
            SingletonObject<ShopSellData>.Instance.status = exchangeData.status;
            SingletonObject<ShopSellData>.Instance.from = exchangeData.from;
            SingletonObject<ShopSellData>.Instance.to = exchangeData.to;

            _sellEquip = true;
        }
        #endregion

        #region BirthDay
        public IEnumerator SendBirthDayInfo(string day)
        {
            _sendBirthday = false;
            SendBirthDayRequest(day);
            while (!_sendBirthday)
                yield return null;
        }

        /// <summary>
        /// The birthday string is sent as given; no parsing or format check happens here.
        /// </summary>
        public void SendBirthDayRequest(string bday)
        {
            var sendData = new Brasatia.Protocol.Payment.RequestPaymentBirthday();
            sendData.v = bday;

            Protocol_PaymentBirthday.Send(sendData, ReceiveBirthDayRequest, true);
        }

        private void ReceiveBirthDayRequest(ResponseCommon<ResponsePaymentBirthday> res)
        {
            if (!res.IsSuccess)
            {
                throw new UnityException("send birthday response is failed. status=" + res.status);
            }

            // Nothing from the response is stored; the flag only signals success.
            _sendBirthday = true;
        }
        #endregion

        #region 決済
        /// <summary>
        /// product_id here is a string, unlike the int ids used by the shop calls.
        /// </summary>
        public IEnumerator SendPaymentVerify(string product_id, int num)
        {
            _sendVerify = false;
            SendPaymentVerifyRequest(product_id, num);
            while (!_sendVerify)
                yield return null;
        }

        public void SendPaymentVerifyRequest(string product_id, int num)
        {
            var sendData = new RequestPaymentVerify();
            sendData.id = product_id;
            sendData.c = num;

            Protocol_PaymentVerify.Send(sendData, ReceivePaymentVerfiyRequest, true);
        }

        private void ReceivePaymentVerfiyRequest(ResponseCommon<ResponsePaymentVerify> res)
        {
            // The status is stored whether or not the call succeeded, so callers decide from
            // verifyStatus rather than from an exception.
            SingletonObject<PaymentCommonData>.Instance.verifyStatus = res.status;

            _sendVerify = true;
        }


        public IEnumerator SendPaymentCommit(PurchaseResult receipt)
        {
            _paymentItem = false;
            SendPaymentCommitRequest(receipt);
            while (!_paymentItem)
                yield return null;
        }

        /// <summary>
        /// Copies the receipt and signature from the store purchase result into the request.
        /// </summary>
        public void SendPaymentCommitRequest(PurchaseResult receipt)
        {
            var sendData = new RequestPaymentCommit();
            sendData.x = receipt.receipt;
            sendData.s = receipt.signature;
            Protocol_PaymentCommit.Send(sendData, ReceivePaymentCommitRequest, true);
        }

        private void ReceivePaymentCommitRequest(ResponseCommon<ResponsePaymentCommit> res)
        {
            // The response is not read here; setting the flag only releases SendPaymentCommit.
            _paymentItem = true;
        }
        #endregion
    }
}
