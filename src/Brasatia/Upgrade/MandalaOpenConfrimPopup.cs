/*
 * Fills a confirmation popup for opening one mandala square of a hotoke. SetSquareData stores the
 * square and the hotoke, then fills the category display and builds one MaterialNode per required
 * material. A story square shows the story text and clears both parameter texts. A stat square
 * shows its icon, the current value and the value after opening. Cancelling destroys the whole
 * popup object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Common.Master;
using CalbeTia;

namespace Brasatia.Upgrade
{
    public class MandalaOpenConfrimPopup : CommonPopup
    {
        /// <summary>
        /// Only Initialize sets this to true, after the base popup setup has run.
        /// </summary>
        private bool initialized;

        /// <summary>
        /// 初期化したかどうか
        /// </summary>
        public bool Initialized { get { return initialized; } }
        /// <summary>
        /// Must be assigned before SetSquareData, because CreateMaterialNode reads owned counts
        /// through it.
        /// </summary>
        public UpgradeModel model;

        public Image categoryImage;

        public MaterialNode materialNodePref;
        public Text beforeParam;
        public Text afterParam;
        public GameObject abilityValueOpen;//「能力値開放する」のテキストと周辺UIをまとめたオブジェクト
        public GameObject storyText;//「ストーリーを見る」のテキストと周辺UIをまとめたオブジェクト
        private MandalaSquareData squareData;
        private HotokeData targetHotoke;
        public VerticalLayoutGroup materialList;
        private List<MaterialNode> materialNodeBuffer;
        public Sprite atk;
        public Sprite def;
        public Sprite cri;



        public override void Initialize()
        {
            base.Initialize();

            initialized = true;
        }

        /// <summary>
        /// The square and hotoke are stored before the helpers run, since both helpers read these
        /// fields.
        /// </summary>
        public void SetSquareData(MandalaSquareData squareData, HotokeData hotoke)
        {
            this.squareData = squareData;
            this.targetHotoke = hotoke;
            SetCategoryImage();
            CreateMaterialNode(squareData.MasterData.Materials.Value.list);


        }


        /// <summary>
        /// For a stat square the before value is base plus bonus, and the after value adds
        /// param_value. For example, atk 100, atk_plus 20 and param_value 15 give "120" and a red
        /// "135" followed by "(+15)". A category outside 1–4 shows the ability block but sets no
        /// sprite or texts.
        /// </summary>
        private void SetCategoryImage()
        {
            int category = squareData.MasterData.category;
            var isScenario = category == SquareCategory.STORY;
            var isPower = !isScenario;
            storyText.SetActive(isScenario);
            abilityValueOpen.SetActive(isPower);
            if (isScenario)
            {
                beforeParam.text = string.Empty;
                afterParam.text = string.Empty;
            }
            else if (category == SquareCategory.ATK)
            {
                categoryImage.sprite = atk;
                beforeParam.text = (targetHotoke.data.atk + targetHotoke.data.atk_plus).ToString();
                SetAfterParam(targetHotoke.data.atk + targetHotoke.data.atk_plus + squareData.MasterData.param_value, squareData.MasterData.param_value);

            }
            else if (category == SquareCategory.DEF)
            {
                categoryImage.sprite = def;
                beforeParam.text = (targetHotoke.data.def + targetHotoke.data.def_plus).ToString();
                SetAfterParam(targetHotoke.data.def + targetHotoke.data.def_plus + squareData.MasterData.param_value,squareData.MasterData.param_value);
            }
            else if (category == SquareCategory.CRI)
            {
                categoryImage.sprite = cri;
                beforeParam.text = (targetHotoke.data.cri+targetHotoke.data.cri_plus).ToString();
                SetAfterParam(targetHotoke.data.cri+targetHotoke.data.cri_plus + squareData.MasterData.param_value, squareData.MasterData.param_value);
            }


        }




        /// <summary>
        /// Appends a node under materialList for each entry and starts a new buffer for them.
        /// </summary>
        private void CreateMaterialNode(List<MandalaSquareMaster.Material> list)
        {
            materialNodeBuffer = new List<MaterialNode>();

            for (int i = 0; i < list.Count; i++)
            {
                var element = list[i];
                var materialNode = Instantiate(materialNodePref, materialList.transform);
                materialNode.itemIcon.Id = element.object_id;
                materialNode.itemIcon.Load();
                // Find returns null when no Bill row has this bill_id, and reading name then
                // throws, so every material id must exist in the Bill master.
                materialNode.itemName.text = MasterDataManager.Data.Bill.Find(each => each.bill_id == element.object_id).name;
                // Shows the required count, then the owned count, for example "3/10".
                materialNode.itemNum.text = element.object_quantity + "/" + model.GetMaterialNum(element.object_id);
                materialNodeBuffer.Add(materialNode);
            }
        }

        /// <summary>
        /// 能力値開放時の値表示
        /// </summary>
        private void SetAfterParam(int enhanceParam, int addParam)
        {
            // Uses Unity rich-text color tags, so the Text component must have rich text enabled
            // for the markup to render instead of showing literally.
            afterParam.text = "<color=red>" + enhanceParam + "</color>" + "(+" + addParam + ")";
        }

        /// <summary>
        /// Destroys the popup's own GameObject after the base cancel, so the instance cannot be
        /// reused afterwards.
        /// </summary>
        protected override void Cancel()
        {
            base.Cancel();
            Destroy(gameObject);
        }

    }
}
