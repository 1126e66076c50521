/*
 * Maps each login day to the RewardIconView placed for it, and fills one view from a day's reward:
 * it sets the item, loads the icon, sizes it, and marks whether that day has been received.
 */
using System;
using UnityEngine;

namespace Brasatia.Bonus
{
    /// <summary>
    /// ログイン日数ごとの報酬アイコンを保持するテーブル
    /// </summary>
    [Serializable]
    public class LoginRewardIconTable : Serialize.TableBase<int, RewardIconView, LoginRewardPair>
    {
        public RewardIconView GetIconView(int day)
        {
            return GetTable()[day];
        }

        public void SetViewData(int loginToDay, int day, LoginBonusData data)
        {
            RewardIconView view = GetTable()[day];
            view.itemId = data.itemId;
            view.num = data.num;
            view.icon.SetData(data.type, data.itemId);
            view.icon.Load();

            Vector3 spriteSize = view.icon.sprite.bounds.size;
            RectTransform frame = view.GetComponent<RectTransform>();
            // Centres the icon at native size only when its sprite bounds times 100 fit the frame
            // on both axes: bounds of 0.8 by 0.8 give 80 by 80, which fits a 100 by 100 frame.
            if (spriteSize.x * 100f <= frame.sizeDelta.x && spriteSize.y * 100f <= frame.sizeDelta.y)
            {
                RectTransform iconRect = view.icon.GetComponent<RectTransform>();
                iconRect.anchorMin = new Vector2(0.5f, 0.5f);
                iconRect.anchorMax = new Vector2(0.5f, 0.5f);
                view.icon.SetNativeSize();
            }

            // With loginToDay 3, days 1 to 3 are marked received and only day 3 plays the stamp
            // animation; day 4 onward is not received.
            if (day <= loginToDay)
            {
                view.receive = true;
                if (day == loginToDay)
                {
                    view.StampAnimationPlay();
                }
            }
            else
            {
                view.receive = false;
            }
        }
    }

    [Serializable]
    public class LoginRewardPair : Serialize.KeyAndValue<int, RewardIconView>
    {
        public LoginRewardPair(int key, RewardIconView value) : base(key, value)
        {
        }
    }
}
