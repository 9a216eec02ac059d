namespace Common
{
    /// <summary>
    /// シーン名
    /// </summary>
    public class SceneName
    {
        /// <summary>
        /// ロゴ
        /// </summary>
        public const string Logo = "SceneBrataliaLogo";

        /// <summary>
        /// ホームシーン
        /// </summary>
        public const string Home = "SceneHome";

        /// <summary>
        /// アイテムスロットシーン
        /// </summary>
        public const string ItemSlot = "SceneItemSlot";

        /// <summary>
        /// ショップシーン
        /// </summary>
        public const string ItemShop = "SceneItemShop";

        /// <summary>
        /// プレゼントシーン
        /// </summary>
        public const string Present = "ScenePresent";

        /// <summary>
        /// イベント開催告知シーン
        /// </summary>
        public const string EventNotice = "SceneEventNotice";

        /// <summary>
        /// クレジットシーン
        /// </summary>
        public const string Credit = "SceneCredit";

        /// <summary>
        /// チュートリアルシーン
        /// </summary>
        public const string Tutorial = "SceneTutorial";

        /// <summary>
        /// 言語選択シーン
        /// </summary>
        public const string LanguageSelect = "SceneLanguageSelect";

        /// <summary>
        /// プライバシーポリシーシーン
        /// </summary>
        public const string Policy = "ScenePolicy";

        /// <summary>
        /// エッグトランスファーシーン
        /// </summary>
        public const string EggTransfer = "SceneEggTransfer";

        /// <summary>
        /// 年号キャプチャシーン
        /// </summary>
        public const string NengoCapture = "SceneNengoCapture";
    }
}
