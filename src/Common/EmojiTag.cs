/*
 * TextMeshPro sprite tags for showing the coin and rare coin icons inline in text.
 */
using UnityEngine;

namespace Common
{
    public class EmojiTag {
        public const string Coin = "<sprite=\"coin01ui\" index=0>";
        public const string RareCoin = "<sprite=\"coin02ui\" index=0>";

       
    }
}
