/*
 * When the assigned button is clicked, builds a market details URL from the configured Android
 * package ID and opens it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CreditScene {
public class OpenStorePageButton : MonoBehaviour {

    [Header ("ボタン")]
    [SerializeField]
    private Button button;

    [Header ("各OSのID")]
    [SerializeField]
    private int iosID;

    [SerializeField]
    private string androidID;

    private void Start () {
        button.onClick.AddListener (() => {
            Application.OpenURL ("market://details?id=" + androidID);
        });
    }
}
}
