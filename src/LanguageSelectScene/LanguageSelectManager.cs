/*
 * Runs the language selection screen and then moves on to the home scene. Start first loads the
 * policy scene additively and waits, frame by frame, for its manager to be initialised and hidden,
 * and only then fades in and wires the buttons, so onButtonPolicy always has a policy manager to
 * show. Choosing a language changes which buttons can be pressed and which policy text is visible.
 * Confirming applies language index 1, saves that the language was set, and fades out into the
 * home scene.
 */
using PolicyScene;
using TMPro;
using CommonBratalia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanguageSelectScene
{
    /// <summary>
    /// 言語選択シーンのマネージャー
    /// </summary>
    public class LanguageSelectManager : MonoBehaviour
    {
#pragma warning disable CS0649
        [SerializeField]
        private TextMeshProUGUI titleText;
        [SerializeField]
        private string[] titleStrs;

        [SerializeField]
        private Button[] selectButtons;
        [SerializeField]
        private Button confirmButton;

        [SerializeField]
        private PrivacyPolicyUnit policyUnit;
#pragma warning restore CS0649

        private PolicyManager policyMan;

        private int currIdx;

        private System.Collections.IEnumerator Start()
        {
            bool isLoadedPolicy = false;
            // The callback receives the loaded scene's manager; it is cast to PolicyManager and
            // kept hidden until the policy button is pressed.
            SceneLoader.Instance.LoadSceneAsyncAdditive("ScenePolicy", (man) =>
            {
                policyMan = man as PolicyManager;
                policyMan.Init();
                policyMan.SetActive(false);
                isLoadedPolicy = true;
            });

            // Keeps the fade and the button wiring from running until the policy scene has loaded,
            // so nothing can be pressed before policyMan exists.
            while (!isLoadedPolicy)
            {
                yield return null;
            }

            var fade = FadeManager.Instance;

            fade.SetAlphaOne();
            fade.Open(null, 0.3f);

            for (int i = 0; i < selectButtons.Length; i++)
            {
                // Copied into a local so each lambda keeps its own index rather than the loop
                // variable's final value.
                int index = i;
                selectButtons[i].onClick.AddListener(() =>
                {
                    SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
                    onButton(index);
                });
            }

            confirmButton.onClick.AddListener(onButtonConfirm);

            policyUnit.cbBtn = onButtonPolicy;

            policyUnit.Init();

            setup();
        }

        private void setup()
        {
            IngameTextManager.Instance.CurrSettingLanguage();
            // Starts with index 1 selected, which also sets the matching policy text.
            onButton(1);
        }

        /// <summary>
        /// 言語ボタンが押された時の処理
        /// </summary>
        /// <param name="idx">対象のインデックス</param>
        private void onButton(int idx)
        {
            currIdx = idx;

            // The title always uses the second entry of titleStrs, whatever idx is.
            titleText.SetText(titleStrs[1]);

            // 選択された言語のボタンはInteractableをFalseにして、非選択にする
            for (int i = 0; i < selectButtons.Length; i++)
            {
                selectButtons[i].interactable = (i != idx);
            }

            // The policy unit treats index 1 as Japanese.
            policyUnit.SetLanguage(currIdx == 1);
        }

        /// <summary>
        /// 決定ボタンが押された時の処理
        /// </summary>
        private void onButtonConfirm()
        {
            //英語だけやめました。
            currIdx = 1;

            SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);
            // currIdx is cast directly to the Language enum, so button order must match the enum
            // values.
            IngameTextManager.Instance.ChangeLanguage((IngameTextManager.Language)currIdx);
            // Setting this flag makes the logo scene go straight to the home scene on later
            // launches.
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_IS_DONE_SET_LANGUAGE, true);

            FadeManager fade = FadeManager.Instance;
            fade.SetAlphaOne();
            fade.Close(() =>
            {
                SceneManager.LoadScene("SceneHome");
            }, 0.3f);
        }

        private void onButtonPolicy()
        {
            policyMan.Setup(currIdx == 0);
            policyMan.SetActive(true);
        }
    }
}
