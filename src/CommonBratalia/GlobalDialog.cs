/*
 * Provides one modal dialog, built from a prefab the first time Instance is read and kept across
 * scene loads. It has two layouts. The confirm layout shows the center button plus a close button,
 * and the select layout shows the left and right buttons. Each Display call first runs setup to
 * switch the visible buttons, then fills the image, the texts and the callbacks, and finally shows
 * the canvas. A button press hides the canvas before running its stored callback, so that callback
 * can open the dialog again. Callbacks stay in their slots between calls until a later call
 * overwrites them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CommonBratalia
{
	public class GlobalDialog : MonoBehaviour
	{
		[Serializable]
		public class ImageElement
		{
			public Sprite sprite;
			public Color color;
			public Vector2 size;
		}

		/// <summary>
		/// The values index buttons, btnTexts and callbacks. Num (3) is the slot count, so the
		/// inspector array needs at least three buttons in Left, Right, Center order.
		/// </summary>
		private enum ButtonType
		{
			Left = 0,
			Right = 1,
			Center = 2,
			Num,
		}

		#region インスタンス
		static GlobalDialog instance;

		/// <summary>
		/// The prefab root must carry a GlobalDialog component. init runs only here, so the
		/// listeners are added once.
		/// </summary>
		public static GlobalDialog Instance
		{
			get
			{
				if (instance == null)
				{
					// ダイアログのプレハブを生成
					var prefab = Resources.Load("_CommonBratalia/Prefabs/CanvasGlobalDialog") as GameObject;
					GameObject dialogObj = Instantiate(prefab) as GameObject;

					instance = dialogObj.GetComponent<GlobalDialog>();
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

		[Header("Buttons")]
		[SerializeField] private Button[] buttons;
		[SerializeField] private Button cancelButton;

		[Header("Text")]
		[SerializeField] private TextMeshProUGUI mainText;

		[Header("Image")]
		[SerializeField] private Image image;

		/// <summary>
		/// Copied to the canvas in init. A higher order draws above canvases that have lower
		/// values.
		/// </summary>
		[Header("SoritingOrder")]
		[SerializeField] private int sortingOrder = 800;
		#endregion

		#region メンバ変数
		TextMeshProUGUI[] btnTexts;
		Action[] callbacks;
		/// <summary>
		/// The callback for the close button, used only by the confirm layout.
		/// </summary>
		Action cbClose;
		#endregion


		/// <summary>
		/// 初期化
		/// </summary>
		void init()
		{
			Debug.Log("グローバルダイアログ初期化");

			btnTexts = new TextMeshProUGUI[(int)ButtonType.Num];
			callbacks = new Action[(int)ButtonType.Num];

			// ボタンリスナー追加
			for (int i = 0; i < (int)ButtonType.Num; i++)
			{
				// Copy the index per pass. The lambda would otherwise capture the shared loop
				// variable, and every button would see its final value of 3.
				var idx = i;
				buttons[i].onClick.AddListener(() => { onClick((ButtonType)idx); });
				btnTexts[i] = buttons[i].GetComponentInChildren<TextMeshProUGUI>();
			}

			cancelButton.onClick.AddListener(onClose);

			canvas.sortingOrder = sortingOrder;
			// Starts hidden, and stays hidden until a Display call.
			SetActiveCanvas(false);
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
		/// 確認ダイアログを表示
		/// </summary>
		/// <param name="image"></param>
		/// <param name="mainText"></param>
		/// <param name="centerBtnText"></param>
		/// <param name="cbConfirm"></param>
		/// <param name="cbClose"></param>
		public void DisplayConfirmDialog(Sprite sprite, string mainText, string centerBtnText, Action cbConfirm, Action cbClose)
		{
			setup(true);

			// White leaves the sprite's own colors unchanged. This overload does not touch the
			// size, so a size set by an earlier ImageElement call remains.
			this.image.color = Color.white;
			this.image.sprite = sprite;

			callbacks[(int)ButtonType.Center] = cbConfirm;
			this.cbClose = cbClose;

			// テキストを設定
			this.mainText.SetText(mainText);
			btnTexts[(int)ButtonType.Center].SetText(centerBtnText);


			// キャンバスを表示
			SetActiveCanvas(true);
		}

		/// <summary>
		/// 確認ダイアログを表示
		/// </summary>
		/// <param name="imgElement"></param>
		/// <param name="mainText"></param>
		/// <param name="centerBtnText"></param>
		/// <param name="cbConfirm"></param>
		/// <param name="cbClose"></param>
		public void DisplayConfirmDialog(ImageElement imgElement, string mainText, string centerBtnText, Action cbConfirm, Action cbClose)
		{
			setup(true);

			this.image.sprite = imgElement.sprite;
			this.image.color = imgElement.color;
			// A size of (0, 0) keeps the current sizeDelta. If either component is nonzero, the
			// whole vector is applied.
			if(imgElement.size.x != 0 || imgElement.size.y != 0)
			{
				this.image.rectTransform.sizeDelta = imgElement.size;
			}

			callbacks[(int)ButtonType.Center] = cbConfirm;
			this.cbClose = cbClose;

			// テキストを設定
			this.mainText.SetText(mainText);
			btnTexts[(int)ButtonType.Center].SetText(centerBtnText);


			// キャンバスを表示
			SetActiveCanvas(true);

		}


		/// <summary>
		/// 選択ダイアログを表示
		/// </summary>
		/// <param name="sprite"></param>
		/// <param name="mainText"></param>
		/// <param name="leftBtnText"></param>
		/// <param name="rightBtnText"></param>
		/// <param name="cbLeft"></param>
		/// <param name="cbRight"></param>
		public void DisplaySelectDialog(Sprite sprite, string mainText, string leftBtnText, string rightBtnText, Action cbLeft, Action cbRight)
		{
			// The select layout hides the close button, so this overload leaves cbClose as it was.
			setup(false);

			image.color = Color.white;
			image.sprite = sprite;

			callbacks[(int)ButtonType.Left] = cbLeft;
			callbacks[(int)ButtonType.Right] = cbRight;

			// テキストを設定
			this.mainText.SetText(mainText);
			btnTexts[(int)ButtonType.Left].SetText(leftBtnText);
			btnTexts[(int)ButtonType.Right].SetText(rightBtnText);

			// キャンバスを表示
			SetActiveCanvas(true);
		}

		/// <summary>
		/// 選択ダイアログを表示
		/// </summary>
		/// <param name="imgElement"></param>
		/// <param name="mainText"></param>
		/// <param name="leftBtnText"></param>
		/// <param name="rightBtnText"></param>
		/// <param name="cbLeft"></param>
		/// <param name="cbRight"></param>
		public void DisplaySelectDialog(ImageElement imgElement, string mainText, string leftBtnText, string rightBtnText, Action cbLeft, Action cbRight)
		{
			setup(false);

			image.sprite = imgElement.sprite;
			image.color = imgElement.color;
			if (imgElement.size.x != 0 || imgElement.size.y != 0)
			{
				this.image.rectTransform.sizeDelta = imgElement.size;
			}

			callbacks[(int)ButtonType.Left] = cbLeft;
			callbacks[(int)ButtonType.Right] = cbRight;

			// テキストを設定
			this.mainText.SetText(mainText);
			btnTexts[(int)ButtonType.Left].SetText(leftBtnText);
			btnTexts[(int)ButtonType.Right].SetText(rightBtnText);

			// キャンバスを表示
			SetActiveCanvas(true);
		}


		/// <summary>
		/// ボタンが押されたら呼ばれる
		/// </summary>
		/// <param name="type"></param>
		private void onClick(ButtonType type)
		{
			// Hiding comes before the callback, so a callback that shows a new dialog is not
			// hidden afterwards.
			SetActiveCanvas(false);
			callbacks[(int)type]();
		}

		/// <summary>
		/// ×ボタンが押されたとき
		/// </summary>
		private void onClose()
		{
			SetActiveCanvas(false);
			cbClose();
		}


		/// <summary>
		/// セットアップ
		/// </summary>
		/// <param name="isConfirmDialog"></param>
		private void setup(bool isConfirmDialog)
		{
			// Left and Right are always shown or hidden together, and always opposite to Center
			// and the close button.
			buttons[(int)ButtonType.Left].gameObject.SetActive(!isConfirmDialog);
			buttons[(int)ButtonType.Center].gameObject.SetActive(isConfirmDialog);
			buttons[(int)ButtonType.Right].gameObject.SetActive(!isConfirmDialog);
			cancelButton.gameObject.SetActive(isConfirmDialog);
		}
    }
}
