/*
 * Shows a panel whose close label depends on the language. It can slide in and out with two
 * PlayableDirectors indexed by AnimType, SlideIn at 0 and SlideOut at 1. Init must run first: it
 * wires the close button and makes the SlideOut director's stop event deactivate the scene.
 */
using CommonBratalia;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PolicyScene
{
    /// <summary>
    /// メイン
    /// </summary>
    public class PolicyManager : SceneBase
    {
        [SerializeField] bool isAnimate;
        [SerializeField] UnityEngine.Playables.PlayableDirector[] directors;
        [SerializeField] Button closeButton;
        [SerializeField] TextMeshProUGUI closeText;
        private enum AnimType { SlideIn, SlideOut, }

        public void Init()
        {
            closeButton.onClick.AddListener(onCloseButton);

            var director = directors[(int)AnimType.SlideOut];
            if(director != null)
            {
                director.stopped += _ =>
                {
                    SetActive(false);
                };
            }
        }
        public void Setup( bool isJapanese )
        {
            if(isJapanese) closeText.SetText("閉じる");
            else closeText.SetText("close");
        }

        public override void SetActive(bool isActive)
        {
            base.SetActive(isActive);

            // アニメーションする用途ならアニメ
            if(isAnimate)
            {
                // Only showing plays an animation; hiding through here is immediate.
                if (isActive)
                {
                    directors[(int)AnimType.SlideIn].Play();
                }
            }
        }


        private void onCloseButton()
        {
            // With animation on, deactivation is left to the SlideOut stopped handler set in Init.
            if (isAnimate)
            {
                directors[(int)AnimType.SlideOut].Play();
            }
            else
            {
                SetActive(false);
            }
        }
    }
}
