/*
 * Keeps the three option groups as JSON strings in PlayerPrefs and mirrors them in shared static
 * objects. InitOption writes defaults for any group never saved, then loads all three, so
 * afterwards the statics hold the saved values. The save methods write only to PlayerPrefs; a
 * static changes only when its matching load method runs.
 */
using UnityEngine;

namespace Brasatia.Option
{
    /// <summary>
    /// オプション設定の保存
    /// Each setting is kept as JSON in PlayerPrefs. Loading overwrites the current object, so
    /// whoever holds volumeData, textSpeed or otherOption sees the loaded values.
    /// </summary>
    public static class OptionPrefs
    {
        /// <summary>
        /// Each key holds one group's JSON; renaming a key makes InitOption treat that group as
        /// never saved and write its defaults.
        /// </summary>
        private const string VOLUME_KEY = "OptionVolume";
        private const string TEXT_SPEED_KEY = "OptionTextSpeed";
        private const string OTHER_KEY = "OptionOther";

        public static Volume volumeData = new Volume();
        public static TextSpeed textSpeed = new TextSpeed();
        public static OtherOption otherOption = new OtherOption();

        /// <summary>
        /// 全設定の読み込み。Settings never saved are written with their defaults.
        /// </summary>
        public static void InitOption()
        {
            // Writing defaults first means each load below finds its key.
            if (!PlayerPrefs.HasKey(VOLUME_KEY))
            {
                SaveVolumeOption(new Volume());
            }
            if (!PlayerPrefs.HasKey(TEXT_SPEED_KEY))
            {
                SaveSpeedOption(new TextSpeed());
            }
            if (!PlayerPrefs.HasKey(OTHER_KEY))
            {
                SaveOtherOption(new OtherOption());
            }
            LoadVolumeOption();
            LoadTextSpeed();
            LoadOtherOption();
        }

        public static void LoadVolumeOption()
        {
            Load(VOLUME_KEY, volumeData);
        }

        public static void SaveVolumeOption(Volume data)
        {
            Save(VOLUME_KEY, data);
        }

        public static void LoadTextSpeed()
        {
            Load(TEXT_SPEED_KEY, textSpeed);
        }

        public static void SaveSpeedOption(TextSpeed data)
        {
            Save(TEXT_SPEED_KEY, data);
        }

        public static void LoadOtherOption()
        {
            Load(OTHER_KEY, otherOption);
        }

        public static void SaveOtherOption(OtherOption data)
        {
            Save(OTHER_KEY, data);
        }

        private static void Load(string key, object target)
        {
            // A missing key leaves the target's current values untouched.
            if (PlayerPrefs.HasKey(key))
            {
                // Fields absent from the stored JSON keep their current values in the target.
                JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(key), target);
            }
        }

        private static void Save(string key, object data)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
            // Flushes PlayerPrefs to disk on every save instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }
    }
}
