/*
 * Sets the title and explanation texts shared across the transfer screen from the current
 * localized transfer text when Init is called.
 */
using UnityEngine;
using TMPro;
using CommonBratalia;

namespace EggTransferScene {
public class EggTransferStableUI : MonoBehaviour {

    [SerializeField]
    private TextMeshProUGUI textTitle;

    [SerializeField]
    private TextMeshProUGUI textExplanation;

    public void Init () {
        IngameText.EggTransferText.ContentText.StableUIText s = IngameTextManager.Instance.EggTransfer.Content.StableUI;
        textTitle.SetText (s.Title);
        textExplanation.SetText (s.Explanation);
    }
}
}
