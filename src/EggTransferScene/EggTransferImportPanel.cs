/*
 * Collects a transfer code typed by the player and passes it to cbBtn when the import button is
 * clicked. Init wires the button and localizes its label and the field placeholder. Open clears
 * the field and the error text and disables the button. The button is enabled again only when an
 * edit ends with non-empty text, and SetErrorText lets the owner report a failed import on this
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using CommonBratalia;

namespace EggTransferScene {
public class EggTransferImportPanel : MonoBehaviour {

    [SerializeField]
    private InputField inputField;

    [SerializeField]
    private Button importButton;

    [SerializeField]
    private TextMeshProUGUI errorText;

    /// <summary>
    /// Receives the raw field text on a click, so it must be assigned before the panel is used.
    /// </summary>
    public Action<string> cbBtn;
    public void Init () {

        importButton.onClick.AddListener (onImportBtn);
        inputField.onEndEdit.AddListener ((_) => checkInputIsValid ());

        //テキストの設定
        IngameText.EggTransferText.ContentText.ImportUIText t = IngameTextManager.Instance.EggTransfer.Content.ImportUI;
        TextMeshProUGUI btntext = importButton.GetComponentInChildren<TextMeshProUGUI> ();
        btntext.SetText (t.Import);
        inputField.placeholder.GetComponent<Text> ().text = t.InputField;
    }

    private void checkInputIsValid () {
        // Runs on every end of edit, so clearing the field disables the button again.
        setInteractableBtn (inputField.text != string.Empty);
    }

    public void Open () {
        inputField.text = string.Empty;
        setInteractableBtn (false);
        SetErrorText (string.Empty);

        SetActive (true);
    }

    public void SetActive (bool isActive) {
        gameObject.SetActive (isActive);
    }

    private void setInteractableBtn (bool isInteractable) {
        importButton.interactable = isInteractable;
    }

    public void SetErrorText (string text) {
        errorText.SetText (text);
    }

    private void onImportBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        cbBtn.Invoke (inputField.text);
    }

}
}
