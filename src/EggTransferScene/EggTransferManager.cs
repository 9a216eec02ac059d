/*
 * Runs the egg transfer screen. For export, Setup converts the population into TransferData,
 * serializes it with JsonUtility, passes the JSON through SimpleEncryption.EncryptAesBase64 and
 * puts the result in the export panel. For import, the code from the import panel is decrypted and
 * parsed into decryptedData. On success a confirmation dialog opens behind a front cover, and
 * accepting converts the data back into PenguinData and hands it to cbImport. Init must run before
 * Setup or Open, and the DNA scaling on export and import uses matching index rules.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CommonBratalia;
using HomeScene;
using System.Collections.Generic;

namespace EggTransferScene {
public class EggTransferManager : SceneBase {

    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private EggTransferStableUI stableUI;

    [SerializeField]
    private EggTransferSelectPanel selectPanel;

    [SerializeField]
    private EggTransferExportPanel exportPanel;

    [SerializeField]
    private EggTransferImportPanel importPanel;

    [SerializeField]
    private Sprite eggImg;

    [SerializeField]
    private GameObject frontCover;
    /// <summary>
    /// Receives the rebuilt population when the player confirms an import.
    /// </summary>
    public Action<PopulationData> cbImport;

    /// <summary>
    /// Filled by checkDecryptedData and read later by onDecideUseImportData, so the dialog's OK
    /// uses the last code that parsed.
    /// </summary>
    private TransferData.PopulationData decryptedData;

    public void Init () {

        closeButton.onClick.AddListener (onCloseBtn);

        //UIの初期化
        stableUI.Init ();

        selectPanel.cbExport = onExportSelectBtn;
        selectPanel.cbImport = onImportSelectBtn;
        selectPanel.Init ();
        selectPanel.SetActive (true);

        exportPanel.Init ();
        exportPanel.SetActive (false);

        importPanel.cbBtn = onImportBtn;
        importPanel.Init ();
        importPanel.SetActive (false);
    }

    public void Setup (PopulationData populationData) {
        //移住コードを発行してテキストに入れる
        string code = getExportCode (populationData);
        exportPanel.Setup (code);
    }

    private string getExportCode (PopulationData populationData) {

        //ペンギンデータをここで使用しているクラスに変換
        string json = getTransferDataJson (populationData);

        string encrypted = string.Empty;
        // The encrypted string is what the player copies, and checkImportedCode must reverse this
        // exact step.
        SimpleEncryption.EncryptAesBase64 (json, out encrypted);

        Debug.Log ("@@@@@@@ 引き継ぎコード発行 元のJson @@@@@@@");
        Debug.Log (json);
        Debug.Log ("@@@@@@@ 引き継ぎコード発行 暗号化文字 @@@@@@@");
        Debug.Log (encrypted);
        return encrypted;
    }

    private string getTransferDataJson (PopulationData populationData) {

        //コンバートするためのリスト
        List<TransferData.PenguinData> trPenDatas = new List<TransferData.PenguinData> ();

        //引き継ぎペンギンデータに変換していくリスト
        foreach (var penData in populationData.PenguinDatas) {

            //引き継ぎペンギンデータのインスタンス
            TransferData.PenguinData trPenData = new TransferData.PenguinData ();

            //引き継ぎデータに変換する
            trPenData.Id = penData.Id;
            trPenData.Name = penData.Name;
            // DNA travels as ints; see getTransferDnaIntArray for the scaling.
            trPenData.DnaIntList = getTransferDnaIntArray (penData.DnaFloatList);
            trPenData.LikePenId = penData.LikePenId;
            trPenData.HatePenId = penData.HatePenId;
            trPenData.IsMale = penData.IsMale;
            trPenData.PartnerId = penData.PartnerId;

            //リストにつめる
            trPenDatas.Add (trPenData);
        }

        //人口データ作成
        TransferData.PopulationData trPopData = new TransferData.PopulationData ();
        trPopData.PenguinDatas = trPenDatas.ToArray ();

        // JsonUtility writes the public fields of the serializable TransferData classes, so the
        // JSON shape follows those classes.
        return JsonUtility.ToJson (trPopData);
    }

    /// <summary>
    /// Scales each gene to an int by index: indices 0 to 8 are multiplied by 100, index 10 by
    /// 10000, and the rest are cast directly, truncating toward zero. For example, 0.456 at index 2
    /// becomes about 45.6 and is stored as 45, so two decimals survive there and four at index 10.
    /// getPenDnaFloatArray must keep the same index rules.
    /// </summary>
    private int[] getTransferDnaIntArray (float[] srcArray) {

        int[] result = new int[srcArray.Length];

        for (int i = 0; i < result.Length; i++) {

            if (i == 0 || i == 1 || i == 2 || i == 3 || i == 4 || i == 5 || i == 6 || i == 7 || i == 8) {
                result[i] = (int) (srcArray[i] * 100);
            } else if (i == 10) {
                result[i] = (int) (srcArray[i] * 10000);
            } else {
                result[i] = (int) srcArray[i];
            }

        }

        return result;
    }

    public void Open () {
        setActiveFrontCover (false);

        selectPanel.SetActive (true);
        exportPanel.SetActive (false);
        importPanel.SetActive (false);
        SetActive (true);
    }

    private void onExportSelectBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        selectPanel.SetActive (false);
        exportPanel.Open ();
    }

    private void onImportSelectBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
        selectPanel.SetActive (false);
        importPanel.Open ();
    }

    /// <summary>
    /// 読み込むボタンを押した時
    /// </summary>
    /// <param name="code"></param>
    private void onImportBtn (string code) {
        // When the check fails, no dialog opens and the error text has already been set on the
        // import panel.
        if (checkImportedCode (code)) {
            //確認ダイアログ
            IngameText.EggTransferText.DialogText t = IngameTextManager.Instance.EggTransfer.Dialog;
            // The cover stays up while the dialog is open; cancel lowers it, while OK leaves it up
            // and goes on to the import.
            setActiveFrontCover (true);
            GlobalDialog.Instance.DisplaySelectDialog (eggImg, t.Main, t.Cancel, t.OK,
                () => {
                    setActiveFrontCover (false);
                },
                onDecideUseImportData
            );
        }
    }

    private bool checkImportedCode (string code) {
        //復号化
        Debug.Log ("@@@@@@@ 引き継ぎデータ復号化開始 @@@@@@@");
        try {
            string decrypted = string.Empty;
            // An exception here goes to the catch below and shows Error:001; text that decrypts
            // goes on to JSON parsing, whose failures show Error:002.
            SimpleEncryption.DecryptAesBase64 (code, out decrypted);

            Debug.Log (decrypted);
            return checkDecryptedData (decrypted);

        } catch {
            Debug.LogError ("復号化失敗");
            importPanel.SetErrorText ("Error:001");
            return false;
        }
    }

    private bool checkDecryptedData (string json) {
        try {
            // If parsing throws, the assignment never happens and decryptedData keeps its previous
            // value.
            decryptedData = JsonUtility.FromJson<TransferData.PopulationData> (json);
            Debug.Log ("引き継ぎデータインスタンス化成功");
            return true;
        } catch {
            Debug.LogError ("インスタンス化失敗");
            importPanel.SetErrorText ("Error:002");
            return false;
        }
    }

    private void setActiveFrontCover (bool isActive) {
        frontCover.SetActive (isActive);
    }

    private void onDecideUseImportData () {

        //ペンギンデータのリスト
        List<PenguinData> penDatas = new List<PenguinData> ();

        //変換してつめる
        foreach (var trPenData in decryptedData.PenguinDatas) {

            //ペンギンデータのインスタンス
            PenguinData penData = new PenguinData (trPenData.Id);
            penData.Name = trPenData.Name;
            // Reverses the export scaling; for example, 45 at index 2 becomes 0.45 and 1234 at
            // index 10 becomes 0.1234.
            penData.DnaFloatList = getPenDnaFloatArray (trPenData.DnaIntList);
            penData.LikePenId = trPenData.LikePenId;
            penData.HatePenId = trPenData.HatePenId;
            penData.IsMale = trPenData.IsMale;
            penData.PartnerId = trPenData.PartnerId;

            //作成時間生成
            penData.InitCreatedTimeStr ();

            //リストにつめる
            penDatas.Add (penData);
        }

        // Each penguin gets a fresh creation time from InitCreatedTimeStr because TransferData has
        // no such field, and the assembled population then goes to cbImport.
        PopulationData popData = new PopulationData (penDatas.ToArray ());

        //コールバック
        cbImport.Invoke (popData);
    }

    /// <summary>
    /// Divides by 100 for indices 0 to 8 and by 10000 for index 10, the inverse of
    /// getTransferDnaIntArray, and converts other indices directly; digits lost to truncation on
    /// export do not come back.
    /// </summary>
    private float[] getPenDnaFloatArray (int[] srcArray) {

        float[] result = new float[srcArray.Length];

        for (int i = 0; i < result.Length; i++) {

            if (i == 0 || i == 1 || i == 2 || i == 3 || i == 4 || i == 5 || i == 6 || i == 7 || i == 8) {
                result[i] = (float) srcArray[i] / 100;
            } else if (i == 10) {
                result[i] = (float) srcArray[i] / 10000;
            } else {
                result[i] = (float) srcArray[i];
            }

        }

        return result;
    }

    private void onCloseBtn () {
        SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonCancel);
        // Only hides the screen; Open resets the panel states the next time it is shown.
        SetActive (false);
    }
}
}
