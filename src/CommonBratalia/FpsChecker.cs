/*
 * Makes a single on-screen frame-rate readout. Instance creates a new GameObject carrying this
 * component the first time it is read. Show then gives that object a RectTransform under a canvas
 * and adds an Arial Text label. Update counts frames and, about every half second of real time,
 * writes the average frame rate since the last write. The label exists only after Show, so Show
 * has to run before the first half-second window closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CommonBratalia
{
    public class FpsChecker : MonoBehaviour {

        private Text textLabel;        // Textコンポーネント
        private float time;            // 実行時間
        private int frameCount;        // フレーム数

        private static FpsChecker instance;
        /// <summary>
        /// Lazily creates the object. A later read returns the same component until that object is
        /// destroyed.
        /// </summary>
        public static FpsChecker Instance 
        {
			get
			{
				if(instance == null)
				{
                    GameObject obj = new GameObject("FpsChecker");
                    instance = obj.AddComponent<FpsChecker>();
				}

                return instance;
			}
        }

        private float prevTime;        // 前回計測した時間

        public void Show(Transform canvasTran, Vector2? pos = null)
        {
            // Restarts the timing window so the first reading counts only the frames after the
            // label appears.
            prevTime = Time.realtimeSinceStartup;
            var rectTran = gameObject.AddComponent<RectTransform>();
            rectTran.SetParent(canvasTran);
            gameObject.layer = LayerMask.NameToLayer("UI");
            rectTran.sizeDelta = new Vector2(500, 200);
            rectTran.localScale = new Vector2(1f, 1f);

            textLabel = gameObject.AddComponent<Text>();
            textLabel.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
            textLabel.alignment = TextAnchor.MiddleCenter;
            textLabel.fontSize = 60;
            textLabel.text = "??fps";

            Vector2 canvasSize = canvasTran.gameObject.GetComponent<RectTransform>().rect.size;
            // Without pos, the label sits on its anchor, because a zero vector times the canvas
            // size is still zero.
            rectTran.anchoredPosition = pos ?? new Vector2(0, 0) * canvasSize;
        }

        void Update()
        {
            frameCount++;
            // Real time is used, so the reading ignores Time.timeScale. The first window counts
            // from Show.
            time = Time.realtimeSinceStartup - prevTime;

            // 0.5秒ごとに画面のfpsを更新します
            if (time >= 0.5f)
            {
                // Averages over the whole window. For example, 31 frames in 0.52 s gives about
                // 59.6.
                showLabel(frameCount / time);
                frameCount = 0;
                // Resetting the count and the start time together keeps each reading independent
                // of the one before.
                prevTime = Time.realtimeSinceStartup;
            }
        }

        private void showLabel(float fps)
        {
            textLabel.text = fps.ToString() + "fps";
        }
    }
}
