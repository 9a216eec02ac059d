/*
 * Sets one TextMeshPro UI font on this object's text and on every such text below it, inactive
 * ones included. The Chinese asset is used when IngameTextManager reports Chinese, and the
 * Japanese asset for any other language. It runs in Start and, if isOnEnableCheck is set, also on
 * each enable.
 */
using UnityEngine;
using System.Collections.Generic;

using TMPro;



//----------------------------------------------------------------
namespace CommonBratalia
{
	public class FontChecker : MonoBehaviour
	{
		/// <summary>
		/// 中国語のフォント
		/// </summary>
		[Header("Chinese Font")]
		[SerializeField] TMP_FontAsset fontAssetCh;

		/// <summary>
		/// 日本語のフォント
		/// </summary>
		[Header("Japanese Font")]
		[SerializeField] TMP_FontAsset fontAssetJp;

		/// <summary>
		/// OnEnable()時に、フォント再設定
		/// </summary>
		[Header("OnEnable Check")]
		[SerializeField] bool isOnEnableCheck = false;

		//================================================================
		void Start()
		{
			check();
		}


		//================================================================
		void OnEnable()
		{
			// 設定により、スルー
			if( !isOnEnableCheck){
				return;
			}

			check ();
		}

		//================================================================
		void check()
		{
			List<TextMeshProUGUI> objList = new List<TextMeshProUGUI>();

			// GetComponentsInChildren includes this object's own component too, so that text
			// appears twice in the list, which only sets the same font again.
			TextMeshProUGUI ownText = GetComponent<TextMeshProUGUI>();
			if( ownText != null ){
				objList.Add( ownText );
			}
			
			TextMeshProUGUI[] childTexts = GetComponentsInChildren<TextMeshProUGUI>(true);
			for(int i = 0; i < childTexts.Length; i++){
				objList.Add( childTexts[i] );
			}

			IngameTextManager.Language language = IngameTextManager.Instance.CurrSettingLanguage();

			TMP_FontAsset fontAsset;
			if(language == IngameTextManager.Language.Chinese){
				fontAsset = fontAssetCh;
			}else{
				fontAsset = fontAssetJp;
			}	

			for(int i = 0; i < objList.Count; i++){
				objList[i].font = fontAsset;
			}
		}
	}
}
