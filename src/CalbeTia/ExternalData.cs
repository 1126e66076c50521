/*
 * Keeps a local cache of downloadable data files in persistentDataPath, each stored under the
 * lowercase MD5 hex of its virtual name and encrypted with its own IV. An info list, saved as the
 * file "v", records each file's name, hash, IV and size, and its entries are themselves encrypted
 * into the list's data field. Loads need that list in memory, which only UpdateCache fills: it
 * downloads the newest list, deletes local files that were removed or changed, and rewrites the
 * list. The Load methods then decrypt a cached file with its IV from the list, and the download
 * helpers fetch only files not yet on disk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CalbeTia.Net;
using MessagePack;
using UnityEngine;
using UniRx;

namespace CalbeTia
{
    public class ExternalData
    {
        public const string EncryptKey = "YOUR_16CHAR_KEY_";

        /// <summary>
        /// Drops the last six characters of Application.dataPath, its Assets folder in the editor,
        /// so these folders sit in the project root.
        /// </summary>
        public static readonly string InputPath = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "ExternalData";
        public static readonly string OutputPath = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "EncryptedExternalData";
        public static readonly string LocalPath = Application.persistentDataPath + "/";

        public const string VersionFileName = "v";

        private const bool IsLocalMode = false;

        /// <summary>
        /// Holds the current decrypted list; LoadInfoList replaces the whole object rather than
        /// changing it, which UpdateCache relies on.
        /// </summary>
        public static ExternalDataInfoList infoList = new ExternalDataInfoList();

        private static MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

        public static IObservable<DownloadProgressEventArgs> OnDownloadProgress => _onDownloadProgress;
        private static Subject<DownloadProgressEventArgs> _onDownloadProgress = new Subject<DownloadProgressEventArgs>();

        public static Crypt Crypter => new Crypt(EncryptKey, Crypt.KeySize.SIZE_128);

        private static string url => FrameworkConfigure.EXTERNAL_DATA_URL;

        #region External API
        public static string GetActualName(string name)
        {
            // The 16-byte MD5 becomes 32 lowercase hex characters, which serve both as the file
            // name on disk and as the key looked up in infoList.
            return md5.ComputeHash(name).ToByteString().ToLower();
        }

        public static bool Exists(string virtualName)
        {
            Debug.Log("path=" + LocalPath + GetActualName(virtualName));
            return File.Exists(LocalPath + GetActualName(virtualName));
        }

        public static byte[] LoadAsBytes(string virtualName)
        {
            var actualName = GetActualName(virtualName);
            var path = LocalPath + actualName;
            try
            {
                var data = File.ReadAllBytes(path);
                // Single throws unless exactly one list entry has this name, and that failure,
                // like a failed decrypt, lands in the catch below.
                var decrypted = Crypter.Decrypt(data, infoList.list.Single(a => a.name == actualName).iv);
                return decrypted;
            }
            catch (Exception e)
            {
                // Deleting the file makes Exists false and lets DownloadIfRequired fetch it again;
                // the exception still reaches the caller.
                File.Delete(path);
                Debug.LogErrorFormat("Load failed. externalData {0}({1}) is corrupted? deleted for re-download.", virtualName, actualName);
                throw e;
            }
        }

        public static T LoadAsObject<T>(string virtualName)
        {
            var a = LoadAsBytes(virtualName);
            return LZ4MessagePackSerializer.Deserialize<T>(a);
        }

        public static string LoadAsString(string virtualName)
        {
            var a = LoadAsBytes(virtualName);
            return StringEncoding.UTF8.GetString(a);
        }

        public static IEnumerator UpdateCache()
        {
            // With no saved list there is nothing old to compare, so the list is just downloaded
            // and loaded.
            if (!File.Exists(LocalPath + VersionFileName))
            {
                yield return DownloadInfoList();
                LoadInfoList();
                yield break;
            }

            StringBuilder stringBuilder = new StringBuilder();
            LoadInfoList();
            // The old object survives because the next LoadInfoList assigns a new one, so both
            // lists can be compared.
            var oldInfoList = infoList;
            yield return DownloadInfoList();
            LoadInfoList();
            // Only old entries are checked; names new to the list have no local file yet and are
            // left for DownloadIfRequired.
            foreach (var oldInfo in oldInfoList.list)
            {
                var newInfo = infoList.list.SingleOrDefault(a => a.name == oldInfo.name);
                if (newInfo == null)
                {
                    stringBuilder.AppendLine(" deleted: " + oldInfo.name);
                    File.Delete(LocalPath + oldInfo.name);
                }
                else if (oldInfo.hash != newInfo.hash)
                {
                    stringBuilder.AppendLine(" changed: " + oldInfo.name);
                    File.Delete(LocalPath + oldInfo.name);
                }
                else
                {
                    // An unchanged file stays on disk, so the IV it was decrypted with before is
                    // kept for it.
                    newInfo.iv = oldInfo.iv;
                    stringBuilder.AppendLine(" same: " + oldInfo.name);
                }
            }

            Debug.Log("ExternalData.UpdateCache:\n" + stringBuilder.ToString());

            // 暗号化してセーブ。IVも更新する
            var serializedData = LZ4MessagePackSerializer.Serialize(infoList.list);
            // Encrypt hands back the IV it used through infoList.iv, which is saved beside data so
            // Decrypt can reverse it on the next load.
            infoList.data = Crypter.Encrypt(serializedData, out infoList.iv);
            File.WriteAllBytes(LocalPath + VersionFileName, LZ4MessagePackSerializer.Serialize(infoList));
        }

        private static IEnumerator DownloadInfoList()
        {
            // forceDownload is true so the list is fetched even when a copy exists; it is
            // requested directly by its stored name "v".
            yield return Download(new string[] { "v" }, true);
        }

        private static void LoadInfoList()
        {
            try
            {
                infoList = LZ4MessagePackSerializer.Deserialize<ExternalDataInfoList>(File.ReadAllBytes(LocalPath + VersionFileName));
                infoList.Decrypt();
            }
            catch (Exception e)
            {
                // With an empty list UpdateCache deletes nothing, and LoadAsBytes finds no entry
                // for any name.
                Debug.LogWarning("ExternalData.LoadInfoList: failed to load list. corrupted or lost compatibility? continue as blank list. \n" + e);
                infoList = new ExternalDataInfoList();
            }
        }

        public static string[] GetLackingDataNames()
        {
            return infoList.list.Where(a => !File.Exists(LocalPath + a.name)).Select(a => a.name).ToArray();
        }

        public static IEnumerator DownloadIfRequired(string[] fileNames, bool byActualName = false)
        {
            Debug.Log("ExternalData.DownloadIfRequired:\n" + string.Join("\n", fileNames));
            // With byActualName false each virtual name is hashed first; names whose file already
            // exists are dropped, and if none remain nothing is downloaded.
            string[] targets = fileNames.Select(a => byActualName ? a : GetActualName(a)).Where(a => !File.Exists(LocalPath + a)).ToArray();
            if (targets.Length == 0) yield break;
            yield return Download(targets);
        }

        public static int GetSize(string[] fileNames, bool byActualName = false)
        {
            var names = fileNames.Select(a => byActualName ? a : GetActualName(a));
            // Only names present in the list count, each list entry at most once, so unknown names
            // add 0 and repeated names are not summed twice.
            return infoList.list.Where(a => names.Contains(a.name)).Sum(a => a.sizeBytes);
        }
        #endregion

        #region Downloader
        /// <summary>
        /// Polls every frame until the completion callback fires. A failure ends this loop and
        /// throws from the callback.
        /// </summary>
        private static IEnumerator Download(string[] actualNames, bool forceDownload = false)
        {
            Debug.Log("ExternalData.Download:\n" + string.Join("\n", actualNames));
            var isDone = false;
            // Progress events are forwarded to OnDownloadProgress; both the completion and the
            // error callback set isDone so the loop below ends.
            AssetDownloadManager.StartDownload(url, actualNames, (_1, _2) => { isDone = true; }, (e, handler) => _onDownloadProgress.OnNext(handler), (_1, _2) => { isDone = true; throw new Exception("ExternalData Download failed."); },forceDownload);
            while (!isDone)
            {
                yield return null;
            }
        }
        #endregion
    }

    /// <summary>
    /// One list entry: hash is compared by UpdateCache, iv decrypts the cached file, and sizeBytes
    /// is summed by GetSize.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class ExternalDataInfo
    {
        public string name;
        public string hash;
        public byte[] iv;
        public int sizeBytes;

        public ExternalDataInfo() { }
    }

    [MessagePackObject(keyAsPropertyName: true)]
    public class ExternalDataInfoList
    {
        public List<ExternalDataInfo> dummy;

        /// <summary>
        /// Not serialized; it is stored only in encrypted form through data, so it stays empty
        /// after deserializing until Decrypt runs.
        /// </summary>
        [IgnoreMember]
        public List<ExternalDataInfo> list = new List<ExternalDataInfo>();

        public byte[] data;
        public string hash;
        public byte[] iv;

        public void Decrypt()
        {
            byte[] t = ExternalData.Crypter.Decrypt(data, iv);
            list = LZ4MessagePackSerializer.Deserialize<List<ExternalDataInfo>>(t);
        }
    }
}
