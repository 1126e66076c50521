/*
 * Holds the upgrade screen's material list and mandala state and wraps each server request the
 * screen makes. Initialize is a coroutine that sends the hotoke request and yields every frame
 * until the response handler sets _initialized. Each Send method builds a request, posts it, and
 * in its response callback refreshes cached data before invoking the caller's callback. That data
 * is either the hotoke and equip lists from the GameData singleton, or the mandala status, the
 * materials and one hotoke's data. Several methods turn on SceneSystemManager input blocking
 * before sending and turn it off after their callback. GetMaterialNum and IsMaterialOK read the
 * list that SaveResponseMaterials builds.
 */
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Equip.BillAwake;
using Brasatia.Protocol.Equip.BillGrow;
using Brasatia.Protocol.Equip.EquipAwake;
using Brasatia.Protocol.Equip.EquipGrow;
using Brasatia.Protocol.Mandala;
using Brasatia.Protocol.Mandala.Bonus;
using Brasatia.Protocol.Mandala.Openboard;
using Brasatia.Protocol.Mandala.Opensquare;
using Brasatia.Protocol.Tutorial.Mandala;
using Brasatia.Protocol.Hotoke;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using CalbeTia.Manager;
using CalbeTia.Object;

namespace Brasatia.Upgrade
{
    public class UpgradeModel : BrasatiaModelBase
    {
        #region LocalData
        /// <summary>
        /// Rebuilt as a whole by SaveResponseMaterials on each mandala response and null before the
        /// first, so GetMaterialNum and IsMaterialOK need a save to have happened.
        /// </summary>
        public List<EnhanceMaterialData> materialsList { get; private set; }
        /// <summary>
        /// Replaced by SaveResponseMandalaStatus; SendProtocolMandalaBonus writes into it, so a
        /// status must have been saved before that response arrives.
        /// </summary>
        public MandalaData mandalaData { get; private set; }
        #endregion

        #region Protocol
        /// <summary>
        /// Set false by Initialize and true only in ReceiveProtocolHotoke; the wait loop in
        /// Initialize ends on this flag.
        /// </summary>
        private bool _initialized = false;

        public IEnumerator Initialize()
        {
            // Reset before sending so a true left over from an earlier run cannot end the wait at
            // once.
            _initialized = false;

            SendProtocolHotoke();

            // Yields one frame per check with no timeout, so the coroutine keeps waiting for as
            // long as no response arrives.
            while (!_initialized)
            {
                yield return null;
            }
        }

        private void SendProtocolHotoke()
        {
            var request = new RequestHotoke();
            Protocol_Hotoke.Send(request, ReceiveProtocolHotoke);
        }

        private void ReceiveProtocolHotoke(ResponseCommon<ResponseHotoke> res)
        {
            // The hotoke and equip lists are read from the GameData singleton rather than from
            // res; only party comes from the response itself.
            SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
            SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
            SaveResponseParty(res.data.result.party);
            // Set last, so Initialize resumes only after all three saves have run.
            _initialized = true;
        }

        public void SendProtocolEquipEquipAwake(int serialID, int materialSerialID, UnityAction callback)
        {
            // Input stays blocked until the response callback below clears it.
            SceneSystemManager.SetInputBlocking(true);
            var request = new RequestEquipEquipawake()
            {
                serial_id = serialID,
                material_serial_id = materialSerialID
            };

            Protocol_EquipEquipawake.Send(request, (ResponseCommon<ResponseEquipEquipawake> res) =>
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                // The caller's callback runs while input is still blocked and is unblocked right
                // after.
                callback.Invoke();
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        /// <summary>
        /// Same flow as the awake request, but several materials are consumed at once through
        /// material_serial_ids.
        /// </summary>
        public void SendProtocolEquipEquipgrow(int serialID, int[] materialSerialIDs, UnityAction callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            var request = new RequestEquipEquipgrow()
            {
                serial_id = serialID,
                material_serial_ids = materialSerialIDs
            };

            Protocol_EquipEquipgrow.Send(request, (ResponseCommon<ResponseEquipEquipgrow> res) =>
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                callback.Invoke();
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        public void SendProtocolMandalaBonus(int hotokeID, UnityAction<int> callback)
        {
            SceneSystemManager.SetInputBlocking(true);
            var request = new RequestMandalaBonus()
            {
                hotoke_id = hotokeID
            };

            Protocol_MandalaBonus.Send(request, (ResponseCommon<ResponseMandalaBonus> res) =>
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                // Marks the bonus as taken in the local mandalaData rather than waiting for a new
                // mandala status, so later reads see it at once.
                mandalaData.data.is_got_bonus = (int)MandalaBonusSetStatus.BONUS_ON;
                // The caller receives the equip_id from the response.
                callback.Invoke(res.data.result.equip_id);
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        public void SendProtocolBillAwake(int serialID, int billID, UnityAction callback)
        {
            var request = new RequestEquipBillawake()
            {
                serial_id = serialID,
                bill_id = billID
            };

            Protocol_EquipBillawake.Send(request, (ResponseCommon<ResponseEquipBillawake> res) =>
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                callback.Invoke();
                SceneSystemManager.SetInputBlocking(false);
            });
        }

        public void SendProtocolTutorialMandala(UnityAction callback)
        {
            var request = new RequestTutorialMandala()
            {
                flag = (int)Consts.TutorialProgress.MANDALA
            };

            Protocol_TutorialMandala.Send(request, (ResponseCommon<ResponseTutorialMandala> receive) =>
            {
                // Updates the local tutorial flag before SaveResponseMaterials runs, and that
                // method's material override depends on this flag.
                GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.MANDALA);
                SaveResponseMandalaStatus(receive.data.result.mandala);
                SaveResponseMaterials(receive.data.result.materials);
                // Takes the current data of the hotoke with id Consts.Character.TAISHAKUTEN from
                // GameData and overwrites its cached copy.
                UserHotoke userHotoke = SingletonObject<GameData>.Instance.hotoke.Find((each) => { return each.hotoke_id == (int)Consts.Character.TAISHAKUTEN; });
                OverWriteHotokeData(userHotoke);
                callback.Invoke();
            });
        }

        public void SendProtocolBillGlow(int serialID, Dictionary<int, int> materials, UnityAction callback)
        {
            var request = new RequestEquipBillgrow();
            request.serial_id = serialID;

            var sendMaterials = new List<EquipBillgrow>();
            // Each entry becomes one material with the key as bill_id and the value as quantity,
            // so {3: 2, 7: 1} sends two entries and an empty dictionary sends an empty list.
            foreach (var kv in materials)
            {
                var material = new EquipBillgrow();
                material.bill_id = kv.Key;
                material.quantity = kv.Value;
                sendMaterials.Add(material);
            }
            request.materials = sendMaterials;

            Protocol_EquipBillgrow.Send(request, (ResponseCommon<ResponseEquipBillgrow> res) =>
            {
                SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
                SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
                callback.Invoke();
                SceneSystemManager.SetInputBlocking(false);
            });
        }
        #endregion Protocol

        #region DataHandle
        private void CreateDummyEquip(List<UserEquip> list)
        {
            var data = new UserEquip();
            data.serial_id = list.Count + 1;
            data.equip_id = 1;
            data.is_protected = 0;
            data.is_awakened = 0;
            data.is_awakened_image = 0;
            data.level = 1;
            list.Add(data);
        }

        public void SaveResponseMandalaStatus(MandalaStatus mandala)
        {
            mandalaData = new MandalaData(mandala);
        }

        public void SaveResponseMaterials(List<UserEnhanceMaterial> materials)
        {
            // Discards the previous list and builds a new one from the response.
            materialsList = materials.Select(each => new EnhanceMaterialData(each)).ToList();
            // Until the mandala tutorial flag is cleared, each material required by square 1
            // (rarity 2, circle_step 0) of that hotoke's mandala is set to exactly the master's
            // required quantity.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.MANDALA))
            {
                HotokeMaster taisyakuten = MasterDataManager.Data.Hotoke.Find((each) => { return each.hotoke_id == ((int)Consts.Character.TAISHAKUTEN); });
                List<MandalaSquareMaster.Material> taisyakutenSquare1Materials = MasterDataManager.Data.MandalaSquare.Find((each) =>
                { return ((each.mandala_id == taisyakuten.mandala_id) && (each.rarity == 2) && (each.circle_step == 0) && each.square_id == 1); }).Materials.Value.list;
                foreach (var each in taisyakutenSquare1Materials)
                {
                    // A missing material is added with the required amount and an existing one is
                    // overwritten with it, even if more was held: with 5 required, holding 8
                    // becomes 5, and holding none becomes 5.
                    if (!materialsList.Any(m => m.data.material_id == each.object_id))
                    {
                        UserEnhanceMaterial userEnhance = new UserEnhanceMaterial();
                        userEnhance.material_id = each.object_id;
                        userEnhance.quantity = each.object_quantity;
                        materialsList.Add(new EnhanceMaterialData(userEnhance));
                    }
                    else
                    {
                        var targetMaterial = materialsList.Find(m => m.data.material_id == each.object_id);
                        targetMaterial.data.quantity = each.object_quantity;
                    }
                }
            }
        }
        #endregion DataHandle

        #region Send
        public void SendProtocolMandalaOpensquare(int hotoke_id, MandalaSquareMaster master, Action<int[]> completeCallback)
        {
            var request = new RequestMandalaOpensquare();
            request.hotoke_id = hotoke_id;
            request.rarity = master.rarity;
            request.circle_step = master.circle_step;
            request.square_id = master.square_id;
            var callback = new UnityAction<ResponseCommon<ResponseMandalaOpensquare>>((receive) =>
            {
                SaveResponseMandalaStatus(receive.data.result.mandala);
                SaveResponseMaterials(receive.data.result.materials);
                // hotoke_id is the method parameter captured by the lambda, so the hotoke whose
                // square was opened is the one refreshed.
                UserHotoke userHotoke = SingletonObject<GameData>.Instance.hotoke.Find((each) => { return each.hotoke_id == hotoke_id; });
                OverWriteHotokeData(userHotoke);
                // Passes the scenes array from the response to the caller after all the local data
                // is updated.
                completeCallback(receive.data.result.scenes);
            });

            Protocol_MandalaOpensquare.Send(request, callback);
        }

        public void SendProtocolMandalaOpenboard(int hotoke_id, int rarity, UnityAction completeCallback)
        {
            var request = new RequestMandalaOpenboard();
            request.hotoke_id = hotoke_id;
            request.rarity = rarity;

            var callback = new UnityAction<ResponseCommon<ResponseMandalaOpenboard>>((receive) =>
            {
                SaveResponseMandalaStatus(receive.data.result.mandala);
                SaveResponseMaterials(receive.data.result.materials);
                UserHotoke userHotoke = SingletonObject<GameData>.Instance.hotoke.Find((each) => { return each.hotoke_id == hotoke_id; });
                OverWriteHotokeData(userHotoke);
                completeCallback();
            });

            Protocol_MandalaOpenboard.Send(request, callback);
        }

        public bool IsMaterialOK(List<MandalaSquareMaster.Material> requiredList)
        {
            // True when every required material is held in at least the required amount, and All
            // gives true for an empty list; needing 3 of id 10 while holding 2 gives false.
            return requiredList.All(each => each.object_quantity <= GetMaterialNum(each.object_id));
        }

        public int GetMaterialNum(int id)
        {
            // Returns the quantity of the first entry with that id, or 0 when there is none;
            // entries after the first with the same id are not counted.
            if (materialsList.Any(each => each.data.material_id == id))
            {
                return materialsList.Find(each => each.data.material_id == id).data.quantity;
            }
            return 0;
        }
        #endregion Send
    }
}
