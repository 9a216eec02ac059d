/*
 * Shows a time-limited event banner. Init hides the view and compares the time from TimeManager
 * with the begin and end dates from EventBannerSetting. It fills the title and content from arrays
 * indexed by the current language. Outside the window the scene unloads itself and no buttons are
 * wired. Inside it, the banner opens the view and the cover closes it again, each toggling the
 * banner and calling cbShow or cbHide.
 */
using CommonBratalia;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace EventNotice {
public class EventNoticeManager : SceneBase {

    //バナーボタン
    [SerializeField]
    private Button btnBanner;

    //イベント情報ビュー
    [SerializeField]
    private GameObject view;

    //ビューを閉じるボタン。
    [SerializeField]
    private Button btnCover;

    //タイトル
    [SerializeField]
    private TextMeshProUGUI titleText;

    //内容
    [SerializeField]
    private TextMeshProUGUI contentText;

    //言語別のタイトル
    [SerializeField]
    private string[] titleStrs;

    //言語別の表示するテキスト
    [Multiline]
    [SerializeField]
    private string[] contentStrs;

    //日付
    private DateTime dateBegin;
    private DateTime dateEnd;
    private bool isShowDate;

    public void Init () {

        //ビューを非表示
        view.SetActive (false);
        setActiveBanner (false);

        //日付を確認
        checkLimitDate ();

        //◆テキスト作成
        IngameTextManager.Language language = IngameTextManager.Instance.CurrSettingLanguage ();
        // The language enum value is the array index, so both arrays need an entry for every
        // language in enum order.
        contentText.SetText (contentStrs[(int) language]);
        titleText.SetText (titleStrs[(int) language]);

        //日付内に収まっていなかったら以下処理の走る必要がないので終わる
        if (isShowDate == false) {
            SceneLoader.Instance.UnloadAddSceneAsync ("SceneEventNotice", null);
            return;
        }

        //ボタンを登録
        btnBanner.onClick.AddListener (
            () => {
                SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonConfirm);
                view.SetActive (true);
                setActiveBanner (false);
                // Lets the owner react when the view opens; cbHide does the same when it closes.
                cbShow.Invoke ();
            }
        );

        btnCover.onClick.AddListener (
            () => {
                SoundManager.Instance.PlaySe (SoundSeDefine.SE.PonCancel);
                view.SetActive (false);
                setActiveBanner (true);
                cbHide.Invoke ();
            }
        );

    }

    public Action cbShow;
    public Action cbHide;

    /// <summary>
    /// 日付をチェック
    /// </summary>
    private void checkLimitDate () {
        DateTime begin = Common.EventBannerSetting.Instance.BeginDate ();
        DateTime end = Common.EventBannerSetting.Instance.EndDate ();

        // Both bounds are exclusive, so at exactly the begin or end time the banner stays hidden.
        DateTime now = TimeManager.Instance.Now ();

        //日付の判定
        isShowDate = now > begin && now < end;

        //バナーのオンオフ
        setActiveBanner (isShowDate);
    }

    private void setActiveBanner (bool isActive) {
        btnBanner.gameObject.SetActive (isActive);
    }

}
}
