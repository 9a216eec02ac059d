/*
 * Shows a popup with an image, a title and a description. The popup fades in, stays for two
 * seconds, fades out and hides itself, then runs an optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Common
{
    public class ImageDialog : MonoBehaviour {

        [SerializeField]
        private TextMeshProUGUI titleText;

        [SerializeField]
        private TextMeshProUGUI descriptionText;

        [SerializeField]
        private Image image;

        [SerializeField]
        private CanvasGroup canvasGroup;


        public void Init() {
            setActive(false);
        }


        public void Show(Sprite sprite, string titleTxt, string descriptionTxt, float delay = 0f, Action cb = null) {
            // Alpha is set to zero before activation so the dialog does not appear at full opacity
            // before the fade starts.
            canvasGroup.alpha = 0f;

            image.sprite = sprite;
            titleText.SetText(titleTxt);
            descriptionText.SetText(descriptionTxt);
            

            // The object must be active before StartCoroutine, because Unity cannot start a
            // coroutine on an inactive GameObject.
            setActive(true);

            
            StartCoroutine(corShow(delay, cb));
        }


        private IEnumerator corShow(float delay, Action cb = null) {

            yield return new WaitForSeconds(delay);

            while(canvasGroup.alpha < 1f) {
                // Steps of 0.05 per frame, so each fade takes about 20 frames.
                canvasGroup.alpha += 0.05f;
                yield return null;
            }

            yield return new WaitForSeconds(2f);

            while (canvasGroup.alpha > 0f) {
                canvasGroup.alpha -= 0.05f;
                yield return null;
            }
            // Makes the dialog fully transparent before it is hidden, whatever value the last step
            // left.
            canvasGroup.alpha = 0f;

            setActive(false);

            if (cb != null) {
                cb();
            }

        }

        private void setActive(bool isActive) {
            gameObject.SetActive(isActive);
        }
    }
}
