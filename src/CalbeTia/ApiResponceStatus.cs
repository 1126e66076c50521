/*
 * Names the status codes a response's status field can carry: 1 to 14 describe how a request
 * turned out, such as found, over a limit, expired or already existing, and 94 to 99 cover key,
 * decryption, token, session, maintenance and general errors.
 */
using UnityEngine;

namespace CalbeTia
{
    // ステータス定義
    internal class ApiResponceStatus {
        /// <summary>
        /// These constants are private, so ResponseCommon.IsSuccess repeats the literal 1 instead
        /// of naming SUCCESS.
        /// </summary>
        const	int		SUCCESS			= 1;
        const	int		FOUND			= 2;
        const	int		NOT_FOUND		= 3;
        const	int		LIMIT			= 4;
        const	int		OVER			= 5;	//!< 容量オーバー
        const   int     EXPIRE          = 6;    //!< 期限切れ
        const	int		ENOUGH			= 7;	//!< 足りてる
        const	int		NOT_ENOUGH		= 8;	//!< 足りてない
        const	int		UNAUTHORIZED	= 9;	//!< 認証していない
        const	int		MATCH			= 10;	//!< マッチ
        const	int		NOT_MATCH		= 11;	//!< マッチしていない
        const	int		ALREADY			= 12;	//!< すでに存在する
        const	int		STATUS			= 13;   //!< ステータスのエラー
        const	int		PARAMS			= 14;	//!< パラメータがおかしい
        const   int     ENCRYPT_KEY     = 94;   //!< 暗号鍵エラー
        const   int     DECRYPT         = 95;   //!< 復号エラー
        const	int		TOKEN			= 96;	//!< おかしいトークン
        const	int		SESSION			= 97;	//!< セッション切れ
        const   int     MAINTENANCE     = 98;   //!< メンテナンス中
        const   int     ERROR           = 99;   //!< エラー
    }
}
