/*
 * Shows a random shop tip at start and replaces it every 360 frames, choosing from the tip array
 * of the current in-game text set.
 */
using UnityEngine;
using TMPro;
using CommonBratalia;

namespace ItemShopScene
{
    public class TipsManager : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI textTips;


        void Start()
        {
            changeText();
        }


        void Update()
        {
            if (Time.frameCount % 360 == 0)
            {
                changeText();
            }
        }


        private void changeText()
        {
            var textList = IngameTextManager.Instance.ItemShop.Tips;
            // The same tip can be picked twice in a row.
            var index = RandomManager.Instance.IntRandomRange(0, textList.Length);
            textTips.SetText(textList[index]);
        }


    }
}
