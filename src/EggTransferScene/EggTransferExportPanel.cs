/*
 * Shows a transfer code in an input field and copies it to the system clipboard. Init must run
 * first because it wires the button and caches the copy button's label. Setup fills in the code,
 * and Open re-enables the button with the copy text and shows the panel. A click copies the field
 * text, disables the button and relabels it as copied until the next Open.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using CommonBratalia;

namespace EggTransferScene {
public class EggTransferExportPanel : MonoBehaviour {

    [SerializeField]
    private InputField inputField;

    [SerializeField]
    private Button copyButton;

    private TextMeshProUGUI copyBtnText;

    public void Init () {

        copyButton.onClick.AddListener (onCopyBtn);
        copyBtnText = copyButton.GetComponentInChildren<TextMeshProUGUI> ();
    }

    public void Setup (string code) {
        inputField.text = code;
    }

    public void Open () {
        setInteractableCopyBtn (true);
        setTextCopyBtn (IngameTextManager.Instance.EggTransfer.Content.ExportUI.Copy);

        SetActive (true);
    }

    public void SetActive (bool isActive) {
        gameObject.SetActive (isActive);
    }

    private void onCopyBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        GUIUtility.systemCopyBuffer = inputField.text;
        setInteractableCopyBtn (false);
        setTextCopyBtn (IngameTextManager.Instance.EggTransfer.Content.ExportUI.Copied);
    }

    private void setInteractableCopyBtn (bool isInteractable) {
        copyButton.interactable = isInteractable;
    }

    private void setTextCopyBtn (string text) {
        copyBtnText.SetText (text);
    }
}
}
