/*
 * Fetches a text from a fixed server address, writes it into a UI Text, copies the render texture
 * into a new Texture2D and hands that texture to MaterialHolder. Init must run first so
 * MaterialHolder has the source material. Capture drives one coroutine that chains requestText and
 * corTakeOriginalTexture, and each step reports through a callback that sets a local flag. Any
 * failure disables the capture camera and canvas and reports false; success reports true, waits a
 * frame, then disables them too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

using CommonBratalia;

namespace NengoCapture
{
    /// <summary>
    /// 年号をキャプチャして強引にUIのマテリアル貼り付けちゃうアレ.
    /// </summary>
    public class NengoCaptureManager : SceneBase
    {
        [SerializeField] Text nengoText;
        [SerializeField] Camera capCam;
        [SerializeField] RenderTexture renTexture;
        [SerializeField] Canvas canvas;
        [SerializeField] Material sourceMat;

        public void Init()
        {
            Debug.Log("年号キャプまね初期化  イベント終わったら非アクティブ化する");
            MaterialHolder.Instance.Init(sourceMat);
        }

        // cb : 0:失敗  1:成功  の感じで
        public void Capture(Action<bool> cb)
        {
            Debug.Log("年号キャプチャ");
            // cb receives false if either the request or the pixel read fails, and true once the
            // texture has been passed to MaterialHolder.
            StartCoroutine(capture(cb));
        }

        // 年号取って、キャプして、貼り付ける.
        private IEnumerator capture(Action<bool> cb)
        {
            var isSuccess = false;

            // Waiting on the nested coroutine means the flag is final when execution resumes here.
            yield return requestText(isOK => isSuccess = isOK);
            if (!isSuccess)
            {
                closeCamera();
                cb(false);
                yield break;
            }
            nengoText.text = nengoStr;

            // Reset so a true left over from the request can't pass off a failed read.
            isSuccess = false;
            yield return corTakeOriginalTexture(isOK => isSuccess = isOK);
            if (!isSuccess)
            {
                closeCamera();
                cb(false);
                yield break;
            }

            // 貼り付け
            MaterialHolder.Instance.SetTexture(originalTexture);
            // The callback fires before the camera and canvas are disabled, so they stay on for
            // one more frame.
            cb(true);
            yield return null;
            closeCamera();
        }

        // カメラだけ非アクティブ化して負荷軽減
        private void closeCamera()
        {
            capCam.enabled = false;
            canvas.enabled = false;
        }

        #region 年号テキストのリクエスト
        private const string ServerURL = "http://files.example/textnengo.txt";
        string nengoStr;
        IEnumerator requestText(Action<bool> cb)
        {
            // GET
            using UnityWebRequest request = UnityWebRequest.Get(ServerURL);
            yield return request.SendWebRequest();

            // 値の判定
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.LogWarning("サーバーとの通信失敗: " + request.error);
                cb(false);
            }
            // 成功
            else
            {
                // 受信したテキストを表示
                string text = request.downloadHandler.text;
                Debug.Log("テキストを配置したサーバーとの通信成功: " + text);
                nengoStr = text;
                cb(true);
            }
        }
        #endregion
        
        #region テクスチャ保持
        private Texture2D originalTexture;
        private Rect originalTextureRect;
        IEnumerator corTakeOriginalTexture(Action<bool> cb)
        {
            // RGB24 drops alpha, and a new texture sized to the render texture is made on every
            // capture.
            originalTexture = new Texture2D(
                renTexture.width,
                renTexture.height,
                TextureFormat.RGB24,
                false
            );
            originalTextureRect = new Rect(
                0, 0,
                renTexture.width, renTexture.height
            );
            
            // Reading after the end of the frame takes the pixels once this frame's rendering is
            // done, so the text assigned in capture has had a chance to be drawn.
            yield return new WaitForEndOfFrame();

            var isSuccess = false;
            try
            {
                var currentRT = RenderTexture.active;
                // ReadPixels reads from the active render texture, so renTexture is swapped in and
                // the previous one is restored afterwards.
                RenderTexture.active = renTexture;
                originalTexture.ReadPixels(originalTextureRect, 0, 0);
                originalTexture.Apply();
                RenderTexture.active = currentRT;
                isSuccess = true;
            }
            catch
            {
                Debug.LogError("CorTakeOriginalTexture : キャプチャ失敗");
            }
            
            cb(isSuccess);
        }
        #endregion

    }
}
