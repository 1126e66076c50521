/*
 * ReceiveIconImage is an AssetBundleLoadImage whose asset bundle ID, atlas name and file name are
 * plain public fields, returned as they stand from the three overrides. A caller such as the
 * mailbox view's LoadImage sets the fields and then calls Load.
 */
using UnityEngine;
using CalbeTia;
using CalbeTia.Manager;
using UnityEngine.Events;
using UnityEngine.UI;
using Brasatia.Protocol.Mailbox.Receive;
using Brasatia.Protocol.Home.Info;
using CalbeTia.CommunicationProtocol;
using UniRx;
using Brasatia.Common;
using CalbeTia.MVC;

namespace Brasatia.MailBox
{
    public class ReceiveIconImage : AssetBundleLoadImage
    {
        /// <summary> アセットバンドルID </summary>
        public string assetBundleID;

        /// <summary> アトラス名 </summary>
        public string atlasName;

        /// <summary> ファイル名 </summary>
        public string fileName;

        /// <summary> アセットバンドルから読み込むアセットバンドルID </summary>
        protected override string GetAssetBundleID()
        {
            return assetBundleID;
        }

        /// <summary> アセットバンドルから読み込むアトラス名です </summary>
        protected override string GetAtlasName()
        {
            return atlasName;
        }

        /// <summary> アセットバンドルから読み込むアセットバンドルファイル名 </summary>
        protected override string GetFileName()
        {
            return fileName;
        }
    }
}
