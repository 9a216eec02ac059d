/*
 * Shows the title image in the current setting language and, when StartFadeout is called, fades
 * its alpha to zero over about one second at a fixed step rate, then destroys the title object.
 */
using System.Collections;
using CommonBratalia;
using UnityEngine;
using UnityEngine.UI;

namespace HomeScene
{
	// タイトル
	public class Title : MonoBehaviour 
	{
		// 画像
		[SerializeField] private Image image;
		// スプライト
		[SerializeField] private Sprite[] sprites;

		// 開始
		void Start () 
		{
			// 設定言語のスプライトに差し替え
			var lang=IngameTextManager.Instance.CurrSettingLanguage();
			// The language enum's integer value indexes sprites, so the array must be ordered to
			// match it.
			image.sprite=sprites[(int)lang];
		}
		// フェードアウト開始
		public void StartFadeout()
		{
			StartCoroutine(corFadeout());
		}
		// フェードアウト
		private IEnumerator corFadeout()
		{
			float fadeTime=1;
			float fadeToAlpha=0;
			// Example: starting alpha 1 gives deltaAlpha -1, spread over 1*60 = 60 steps of about
			// -0.0167 each, one step every 1/60 second.
			float deltaAlpha=fadeToAlpha-image.color.a;
			float currFrameRate=60;
			// N秒で変わる量を決める
			float time=fadeTime*currFrameRate;
			var changeAlphaAmount=deltaAlpha/time;
			var waitTime=new WaitForSeconds(1/currFrameRate);
			// 現在の値
			Color currColor=new Color(0,0,0);
			// 更新
			currColor=image.color;
			bool isFadeComp=false;
			// 透明になるまでやる
			while(true){
				// 透明になったら抜ける
				if(currColor.a<=fadeToAlpha){
					// Once alpha reaches 0 one more step and wait run, then alpha is clamped to 0
					// and the object destroyed; if alpha is already 0, the step is 0 and
					// destruction follows after one wait.
					isFadeComp=true;
				}
				currColor.a+=changeAlphaAmount;
				image.color=currColor;
				yield return waitTime;
				if(isFadeComp){
					// 最終値にして破棄
					currColor.a=fadeToAlpha;
					image.color=currColor;
					Destroy(gameObject);
					break;
				}
			}
		}

	}
}
