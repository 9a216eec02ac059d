/*
 * Builds the credits screen. Init starts a coroutine that loads the policy scene additively and
 * waits until its manager is initialized and hidden. It then fades the screen in, shows the app
 * version, wires both close buttons and the policy button, and fills the localized texts. Closing
 * fades out, unloads the policy and credit scenes, and fades back in once the credit scene is
 * gone. The policy manager reference is shared between the load callback and the policy button
 * handler, and that handler is wired only after loading has finished.
 */
using CommonBratalia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LanguageSelectScene;
using PolicyScene;

namespace CreditScene {
public class CreditManager : SceneBase {

    [SerializeField]
    private Button backCoverBtn;

    [SerializeField]
    private Button backBtn;

    [SerializeField]
    private TextMeshProUGUI textVesion;

    [SerializeField]
    private TextMeshProUGUI textTitle;

    [SerializeField]
    private TextMeshProUGUI textCenter;

    [SerializeField]
    private TextMeshProUGUI textReviewBtn;

    [SerializeField]
    private TextMeshProUGUI textSupportBtn;

    [SerializeField]
    private PrivacyPolicyUnit policyUnit;

    /// <summary>
    /// Set in the load callback inside corInit and read by onPolicyButton.
    /// </summary>
    private PolicyManager policyMan;

    public void Init () {
        StartCoroutine (corInit ());
    }

    IEnumerator corInit () {
        bool isJapanese = IngameTextManager.Instance.CurrSettingLanguage () == IngameTextManager.Language.Japanese;

        //ポリシーシーンのロード
        bool isLoadedPolicy = false;
        SceneLoader.Instance.LoadSceneAsyncAdditive (
            "ScenePolicy",
            (man) => {
                // The loader passes the loaded scene's manager, which is cast to PolicyManager and
                // kept hidden until the policy button is pressed.
                policyMan = man as PolicyManager;
                policyMan.Init ();
                policyMan.Setup (isJapanese);
                policyMan.SetActive (false);
                isLoadedPolicy = true;
            });

        // Polls once per frame until the load callback sets the flag, so everything below runs
        // with policyMan ready.
        while (!isLoadedPolicy)
            yield return null;

        //表示のフレードイン
        FadeManager.Instance.Open (null, 0.3f);

        //バージョン表示
        textVesion.SetText (string.Format ("version:{0}", Application.version));

        //閉じるボタンの登録
        backCoverBtn.onClick.AddListener (closeScene);
        backBtn.onClick.AddListener (closeScene);

        //ポリシーボタンを登録して初期化
        policyUnit.cbBtn = onPolicyButton;
        policyUnit.Init ();
        policyUnit.SetLanguage (isJapanese);

        //テキスト設定
        IngameText.CreditText ct = IngameTextManager.Instance.Credit;

        textTitle.SetText (ct.Title);
        textCenter.SetText (ct.Center);
        textReviewBtn.SetText (ct.Review);
        textSupportBtn.SetText (ct.Support);

    }

    private void closeScene () {
        Action reserve = () => {
            // corInit loads the policy scene on every opening, so it goes with the credits.
            SceneLoader.Instance.UnloadAddSceneAsync ("ScenePolicy");
            SceneLoader.Instance.UnloadAddSceneAsync (
                "SceneCredit",
                () => {
                    FadeManager.Instance.Open (null, 0.3f);
                });
        };

        // The unloads run as the fade-out callback, so the screen is covered before the scenes go
        // away, and the fade-in waits for the credit scene unload to finish.
        FadeManager.Instance.Close (reserve, 0.3f);
    }

    /// <summary>
    /// ポリシーボタンが押されたとき
    /// </summary>
    private void onPolicyButton () {
        policyMan.SetActive (true);
    }

}

}
