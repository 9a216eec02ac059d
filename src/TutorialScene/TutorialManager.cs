/*
 * Fills the tutorial description texts from the in-game text data and wires two buttons. Confirm
 * saves that the tutorial was seen and calls cbConfirm only when one is set, then hides the scene.
 * Language fades the screen out and then calls cbLanguage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CommonBratalia;
using IngameText;

namespace TutorialScene
{
    public class TutorialManager : SceneBase
    {
        [SerializeField] TextMeshProUGUI[] descriptionTexts;
        [SerializeField] Button confirmBtn;
        [SerializeField] Button languageBtn;

        public Action cbConfirm = null;
        public Action cbLanguage = null;

        public void Init()
        {
            var texts = IngameTextManager.Instance.Tutorial;
            // Descriptions is read with the same index, so it needs at least as many entries as
            // descriptionTexts.
            for( int i=0; i<descriptionTexts.Length; ++i )
            {
                descriptionTexts[i].SetText(texts.Descriptions[i]);
            }

            confirmBtn.onClick.AddListener(()=>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);

                if(cbConfirm != null)
                {
                    setPlayerConfirmedTutorial();
                    cbConfirm();
                }

                // Clearing it means a later click before it is reassigned neither saves nor calls
                // back again.
                cbConfirm = null;
                SetActive(false);
            });

            languageBtn.onClick.AddListener(()=>
            {
                SoundManager.Instance.PlaySe(SoundSeDefine.SE.PonConfirm);

                FadeManager.Instance.Close(()=>
                {
                    cbLanguage();
                }, 0.3f);
            });
        }
        // チュートリアルプレイしたことを保存しちゃう
        private void setPlayerConfirmedTutorial()
        {
            SaveManager.Instance.SaveBool(SaveKeyDefine.KEY_PLAYER_CONFIRM_TUTORIAL, true);
        }
    }
}
