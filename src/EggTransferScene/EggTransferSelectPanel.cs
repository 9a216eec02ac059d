/*
 * Offers the choice between exporting and importing. Init wires both buttons and sets their
 * localized labels, and each click plays the confirm sound and then invokes cbExport or cbImport,
 * which the owner assigns before calling Init.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonBratalia;
using System;

namespace EggTransferScene {
public class EggTransferSelectPanel : MonoBehaviour {

    [SerializeField]
    private Button exportButton;

    [SerializeField]
    private Button importButton;

    public Action cbExport;
    public Action cbImport;
    public void Init () {
        exportButton.onClick.AddListener (onExportBtn);
        importButton.onClick.AddListener (onImportBtn);

        //テキスト設定
        IngameText.EggTransferText.ContentText.SelectUIText t = IngameTextManager.Instance.EggTransfer.Content.SelectUI;
        exportButton.GetComponentInChildren<TMPro.TextMeshProUGUI> ().SetText (t.Export);
        importButton.GetComponentInChildren<TMPro.TextMeshProUGUI> ().SetText (t.Import);
    }

    public void SetActive (bool isActive) {
        gameObject.SetActive (isActive);
    }

    private void onExportBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        cbExport.Invoke ();
    }

    private void onImportBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        cbImport.Invoke ();
    }

}
}
