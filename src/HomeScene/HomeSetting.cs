/*
 * Holds the home scene's collider tag strings, layer numbers and numeric tuning values as
 * compile-time constants. Other code refers to them through the class name, for example the touch
 * manager compares hit tags with these strings and the UI compares money with the meal cost. The
 * class derives from MonoBehaviour but holds no instance state or methods.
 */
using UnityEngine;

namespace HomeScene
{
    /// <summary>
    ///  ホームシーンでの文字列・定数定義
    /// </summary>
    public class HomeSetting : MonoBehaviour
    {

        /// <summary>オブジェクトタグ定義</summary>
        /// <summary>根元を固定（現状）しているタグ</summary>
        public const string TagBottomPlane = "BottomPlane";
        /// <summary>エサ箱消去対象となる浮かんでいるオブジェクト</summary>
        public const string TagField = "Field";
        /// <summary>エサタグ</summary>
        public const string TagMeal = "Meal";
        /// <summary>ペンギンタグ</summary>
        public const string TagPenguin = "Penguin";
        /// <summary>生産物タグ</summary>
        public const string TagProduct = "Product";
        /// <summary>家具タグ</summary>
        public const string TagFurniture = "Furniture";
        /// <summary>家具収納移動を考慮して再配置するために纏めるEmptyなどに指定するタグ</summary>
        public const string TagObjectGather = "ObjectGather";

        /// <summary>
        /// オブジェクトレイヤー一覧を和名でメンテしやすい形で列挙
        /// （内部的にint型にキャストしていることに注意!）
        /// </summary>
        public enum ObjectLayer
        {
            /// <summary>
            /// Values are layer indices and are used after casting to int. A raycast or culling
            /// mask for one layer would be 1 &lt;&lt; value, so Penguin (8) gives 256. Default (0)
            /// and IgnoreRaycast (2) are Unity's built-in layers.
            /// </summary>
            Default = 0,
            IgnoreRaycast = 2,
            Penguin = 8,
            Meal = 9,
            Furniture = 10,
            DeadPen = 13,
            Attractor = 14
        }

        /// <summary>
        /// Radius of the ground that destinations and placed things are kept within.
        /// </summary>
        public const float RadiusGround = 19f;

        /// <summary>初期配布の通常貨幣額</summary>
        public const int FirstNormalMoney = 180;

        /// <summary>初期配布の希少貨幣額</summary>
        public const int FirstRareMoney = 0;

        /// <summary>
        /// 最初からいるペンギンの数
        /// </summary>
        public const int FixPenCount = 5;

        /// <summary>
        /// Declared without a description here, so the name is the only guide to its use.
        /// </summary>
        public const int FixNormalCoinCount = 20;

        /// <summary>
        /// Each colour has a ProductCoin_ value and a FixedProductCoin_ value. The fixed value is
        /// never larger: Blue 3/1, Red 4/2, Purple 5/2, Yellow 6/3.
        /// </summary>
        public const int ProductCoin_Blue = 3;

        public const int ProductCoin_Red = 4;

        public const int ProductCoin_Purple = 5;

        public const int ProductCoin_Yellow = 6;

        public const int FixedProductCoin_Blue = 1;

        public const int FixedProductCoin_Red = 2;

        public const int FixedProductCoin_Purple = 2;

        public const int FixedProductCoin_Yellow = 3;

        /// <summary>
        /// 生産物の小を大の代替えとする割合
        /// </summary>
        public const int SmallProduct_Rate = 3;

        /// <summary>
        /// ペンギンケアに必要な通常貨幣額
        /// </summary>
        public const int FixNormalCoinMealCost = 50;

        /// <summary>長時間指定時間</summary>
        public const int Min15 = 15;
        /// <summary>長時間指定時間</summary>
        public const int Min30 = 30;
        /// <summary>長時間指定時間</summary>
        public const int Min60 = 60;
        /// <summary>１日の分数</summary>
        public const int MinADay = 1440;

        /// <summary>１日の時間</summary>
        public const int HourADay = 24;

        /// <summary>７日分の日数</summary>
        public const int Day7 = 7;

        /// <summary>1分を秒にする単位</summary>
        public const float SecsPerMin = 60f;

        /// <summary>
        /// 生成チェック間隔
        /// </summary>
        public const float PenFormCheckInterval = 3f;

        /// <summary>ペンギン呼び名リミットサイズ</summary>
        public const int PenNameLimit = 6;

        /// <summary>ペンギン呼び名リミットサイズ</summary>
        public const int PenNameLimitEn = 10;
    }
}
