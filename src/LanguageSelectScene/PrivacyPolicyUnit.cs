/*
 * Shows the privacy policy text for one of two languages and forwards presses of its policy
 * buttons to a single callback. Init wires the first two buttons, and SetLanguage shows one text
 * unit and hides the other.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace LanguageSelectScene
{
    /// <summary>
    /// プライバシーポリシーコンポーネント
    /// </summary>
    public class PrivacyPolicyUnit : MonoBehaviour
    {
#pragma warning disable CS0649
        [SerializeField]
        private GameObject[] textUnits;
        [SerializeField]
        private Button[] policyBtns;
#pragma warning restore CS0649

        private enum Language
        {
            Jpn,
            Eng,
            /// <summary>
            /// Num is the count of languages, so Init and SetLanguage need at least two buttons and
            /// two text units.
            /// </summary>
            Num
        }
        
        public Action cbBtn;

        public void Init()
        {
            for (int i = 0; i < (int)Language.Num; i++)
            {
                // Every policy button goes to the same handler, which just invokes cbBtn, so cbBtn
                // must be set before any button is clicked.
                policyBtns[i].onClick.AddListener(onButton);
            }
        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        public void SetLanguage(bool isJapanese)
        {
            textUnits[(int)Language.Jpn].SetActive(isJapanese);
            textUnits[(int)Language.Eng].SetActive(!isJapanese);
        }

        private void onButton()
        {
            cbBtn();
        }
    }
}
