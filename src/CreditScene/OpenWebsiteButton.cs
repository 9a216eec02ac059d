/*
 * Opens the configured URL through Application.OpenURL whenever the assigned button is clicked;
 * the listener is added in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CreditScene {
public class OpenWebsiteButton : MonoBehaviour {

    [Header ("ボタン")]
    [SerializeField]
    private Button button;

    [Header ("URL")]
    [SerializeField]
    private string url;

    private void Start () {
        button.onClick.AddListener (() => {
            Application.OpenURL (url);
        });
    }
}
}
