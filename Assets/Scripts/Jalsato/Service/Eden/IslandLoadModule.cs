/*
 * Declares only the response-type enum for island list requests, valued 1 to 4, plus an empty
 * constructor.
 */
using UnityEngine;
using Jalsato.Ville.LitJson;
using Jalsato.Unity;

namespace Jalsato.Service.Eden
{
    public class IslandLoadModule
    {
        // 島一覧の取得レスポンスタイプ
        public enum Type
        {
            // 客間表示
            Follow = 1,
            // 客間表示(訪問者一覧)
            Folower = 2,
            // フォトクエスト一括表示
            Recommend = 3,
            // ランキング
            Ranking = 4,
        }

        public IslandLoadModule()
        {
        }
    }
}
