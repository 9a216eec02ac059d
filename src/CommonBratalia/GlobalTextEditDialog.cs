/*
 * Provides a text-entry dialog, built from a prefab on first access and kept across scene loads.
 * init wires the buttons, sets a standard single-line field and hides the canvas. Display fills
 * the field, the placeholder, the character limit, the labels and the two callbacks, then shows
 * the canvas. Confirm hides the canvas and passes the field's current text to its callback. The
 * close button hides the canvas and calls the cancel callback.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CommonBratalia
{
	public class GlobalTextEditDialog : MonoBehaviour
	{
		#region インスタンス
		static GlobalTextEditDialog instance;

		/// <summary>
		/// The prefab root must carry this component. init runs only on this first creation.
		/// </summary>
		public static GlobalTextEditDialog Instance
		{
			get
			{
				if (instance == null)
				{
					// GlobalTextEditDialogのプレハブを生成
					var prefab = Resources.Load("_CommonBratalia/Prefabs/CanvasGlobalTextEditDialog") as GameObject;
					GameObject dialogObj = Instantiate(prefab) as GameObject;

					instance = dialogObj.GetComponent<GlobalTextEditDialog>();
					DontDestroyOnLoad(dialogObj);

					// 初期化
					instance.init();
				}

				return instance;
			}
		}
		#endregion

		#region インスペクター
		[Header("Canvas")]
		[SerializeField] private Canvas canvas;

		[Header("InputField")]
		[SerializeField] private InputField inputField;

		[Header("Buttons")]
		[SerializeField] private Button confirmButton;
		[SerializeField] private Button cancelButton;

		[Header("Text")]
		[SerializeField] private TextMeshProUGUI mainText;

		[Header("Pos Tran")]
		[SerializeField] Transform defaultTran;
		[SerializeField] Transform shiftTran;

		[Header("SoritingOrder")]
		[SerializeField] private int sortingOrder = 700;
		#endregion

		#region メンバ変数
		/// <summary>
		/// The label inside the confirm button, so Display can rename it.
		/// </summary>
		TextMeshProUGUI confirmText;

		// inputFieldのテキストを受け取る
		System.Action<string> cbConfirm;

		// ×ボタンが押されたとき
		System.Action cbClose;

		/// <summary>
		/// The placeholder's legacy Text component. Display writes the empty-field hint into it.
		/// </summary>
		Text textPlaceHolder;
		#endregion

		/// <summary>
		/// 初期化
		/// </summary>
		void init()
		{
			Debug.Log("グローバルテキストエディットダイアログ初期化");

			confirmText = confirmButton.GetComponentInChildren<TextMeshProUGUI>();

			confirmButton.onClick.AddListener(onConfirm);
			cancelButton.onClick.AddListener(onClose);

			canvas.sortingOrder = sortingOrder;

			// Sets the defaults once. Display does not reset these settings, so a later
			// SetupInputField call stays in effect for every following Display.
			SetupInputField(InputField.ContentType.Standard, InputField.LineType.SingleLine);
			// The field's placeholder object must have a legacy Text component.
			textPlaceHolder = inputField.placeholder.GetComponent<Text>();

			SetActiveCanvas(false);
		}
		
		/// <summary>
		/// InputFieldのセットアップ
		/// </summary>
		/// <param name="contentType"></param>
		/// <param name="lineType"></param>
		public void SetupInputField(InputField.ContentType contentType, InputField.LineType lineType)
		{
			inputField.contentType = contentType;
			inputField.lineType = lineType;
		}


		/// <summary>
		/// ダイアログを表示
		/// </summary>
		/// <param name="mainText"></param>
		/// <param name="confirmText"></param>
		/// <param name="defaultInputText"></param>
		/// <param name="emptyText"></param>
		/// <param name="limit"></param>
		/// <param name="cbConfirm"></param>
		/// <param name="cbCancel"></param>
		public void Display(string mainText, string confirmText, string defaultInputText, string emptyText, int limit, System.Action<string> cbConfirm, System.Action cbCancel)
		{
			// 変数にセット
			inputField.text = defaultInputText;
			textPlaceHolder.text = emptyText;

			// 文字数制限
			inputField.characterLimit = limit;

			// デリゲートに登録
			this.cbConfirm = cbConfirm;
			this.cbClose = cbCancel;

			// テキストを設定
			this.mainText.SetText(mainText);
			this.confirmText.SetText(confirmText);

			// キャンバスを表示
            SetActiveCanvas(true);
		}


		/// <summary>
		/// キャンバスの表示、非表示を変更
		/// </summary>
		/// <param name="isActive"></param>
		public void SetActiveCanvas(bool isActive)
		{
			canvas.gameObject.SetActive(isActive);
		}


		/// <summary>
		/// 確定ボタンが押されたとき
		/// </summary>
		private void onConfirm()
		{
			SetActiveCanvas(false);
			// Reads the text after hiding. Deactivating the canvas does not clear the field.
			cbConfirm(inputField.text);
		}

		/// <summary>
		/// ×ボタンが押されたとき
		/// </summary>
		private void onClose()
		{
			SetActiveCanvas(false);
			cbClose();
		}
    }
}
