/*
 * Captures a centered square of the screen at the end of a frame, writes it as a PNG to a fixed
 * file under persistentDataPath and passes the texture to a callback. Init must run first. It
 * sizes the square from the screen dimensions at that moment, allocates the texture and reports
 * the file path. A saving flag rejects a second capture until the first has finished writing and
 * waiting.
 */
using System.Collections;
using UnityEngine;

namespace CommonBratalia
{
    /// <summary>
    /// スクリーンショットマネージャー
    /// </summary>
    public class ScreenShotManager : MonoBehaviour
    {
        #region 変数

        /// <summary>
        /// 正方形のRect情報
        /// </summary>
        private Rect squareRect;

        /// <summary>
        /// 正方形のテクスチャ
        /// </summary>
        private Texture2D squareTex;

        /// <summary>
        /// 正方形にする横幅の割合
        /// </summary>
        private const float widthRate = 0.9f;

        /// <summary>
        /// 保存中かどうか
        /// </summary>
        private bool isSaving;

		/// <summary>
		/// デバイスからのイメージパス
		/// </summary>
		private string imagePath;

        /// <summary>
        /// ウェイト
        /// </summary>
        private WaitForSeconds wait = new WaitForSeconds(0.1f);

		#endregion

		#region パブリック関数

		/// <summary>
		/// 初期化処理
		/// </summary>
        public void Init(System.Action<string> cb)
        {
            Debug.Log("スクリーンショットマネージャ 初期化処理");

            // 正方形のイメージを用意しておく
            float width = Screen.width;
            float height = Screen.height;

            float squareWidth = width * widthRate;
            // Example: on a 1080x1920 screen the side is 972, with offsets (1080-972)/2 = 54 and
            // (1920-972)/2 = 474. A later change of resolution or orientation is not reflected
            // until Init runs again.
            Vector2 firstPoint = new Vector2((width - squareWidth) / 2f, (height - squareWidth) / 2f);

            this.squareRect = new Rect(firstPoint.x, firstPoint.y, squareWidth, squareWidth);
            // Side length is truncated to int. This one texture is reused by every capture, so
            // each callback receives the same object.
            this.squareTex = new Texture2D((int)squareWidth, (int)squareWidth, TextureFormat.RGB24, false);

            string filename = "ssdevice";
            string path = Application.persistentDataPath;
			imagePath = path + "/" + filename + ".png";

			// スクリーンショットのイメージパスを返しておく
			cb(imagePath);
		}

        /// <summary>
        /// Update処理
        /// </summary>
        private void Update()
        {
        }

        #endregion

        #region パブリック関数

        /// <summary>
        /// スクリーンショット撮影
        /// </summary>
        public void TakeScreenShot(System.Action<Texture2D> cb)
        {
            // Always requests the square capture.
            StartCoroutine(corTakeScreenShot(cb, true));
        }

        #endregion

        #region コルーチン

        /// <summary>
        /// スクリーンショット撮影コルーチン
        /// </summary>
        private IEnumerator corTakeScreenShot(System.Action<Texture2D> cb, bool isSquare = true)
        {
            // A request during a capture is dropped with an error, and its callback is never
            // invoked.
            if (isSaving == true)
            {
                Debug.LogError("すでにセーブ処理中なので、スクリーンショット処理をリターン");
                yield break;
            }

            isSaving = true;

            // スクリーンショット撮影
            yield return new WaitForEndOfFrame();

            // 正方形に切り取ったスクリーンショットを保存
            byte[] bytes = null;

            if (isSquare == true)
            {
                // ReadPixels runs after WaitForEndOfFrame so the frame is fully rendered. It
                // copies squareRect of the screen into the texture at 0,0, and Apply uploads the
                // pixels.
                squareTex.ReadPixels(squareRect, 0, 0);
                squareTex.Apply();
                bytes = squareTex.EncodeToPNG();
            }

            // Waits for the full write-and-check routine before the callback runs.
            yield return StartCoroutine(corDeviceSave(bytes));

            // 正方形のスクリーンショットでコールバック
            if (cb != null)
            {
                cb(squareTex);
            }

            // Cleared only after the callback. A capture requested from inside the callback is
            // therefore rejected.
            isSaving = false;
        }

        /// <summary>
        /// デバイスにスクリーンショットを保存
        /// </summary>
        private IEnumerator corDeviceSave(byte[] bytes)
        {
			Debug.Log("アンドロイドでは事前に設定が必要: Other Settingsのwrite accessの項目を「External（SD Card）」に設定");

			// 古いファイル削除
			if (System.IO.File.Exists(imagePath))
			{
				System.IO.File.Delete(imagePath);
			}

			// ディレイ
			yield return wait;

			// ファイル書き込み
			System.IO.File.WriteAllBytes(imagePath, bytes);

			// ここから待機処理
			float currentTime = 0f;
			// Each pass adds one frame's deltaTime but waits 0.1 seconds. At 60 fps, reaching the
			// 3-second limit takes about 180 passes.
			float waitTime = 3f;

			// WriteAllBytes has already returned, so the file normally exists on the first pass
			// and the loop exits at once.
			while (currentTime < waitTime)
			{
				// ファイルが存在した場合は、正常に書き込まれた合図なので、ループ抜け
				if (System.IO.File.Exists(imagePath))
				{
					Debug.Log("************************** 画像を正常に書き込み完了:" + imagePath);
					break;
				}

				currentTime += Time.deltaTime;

				// ループ処理中のディレイ
				yield return wait;
			}

			// 規定時間を超えていたらタイムアウト処理
			if (currentTime >= waitTime)
			{
				Debug.LogWarning("待機時間が上限に達しました！正常にスクリーンショットが保存できていません！");
			}

			yield return null;
		}

        #endregion
    }
}
