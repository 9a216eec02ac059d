/*
 * Fades the whole screen to and from black with a full-screen image on an overlay canvas, which
 * the first access to Instance builds once and keeps across scene loads. Open and Close each stop
 * any running fade and start a coroutine that steps the alpha, while SetAlpha jumps straight to a
 * value; all of them write through the shared setColor field.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;


//----------------------------------------------------------------
//	フェードイン、フェードアウトをします。
//----------------------------------------------------------------


namespace CommonBratalia
{
	public class FadeManager : MonoBehaviour
	{
		static FadeManager instance;

		// フェード用のイメージ
		private Image image;

		// コルーチン
		private Coroutine routine;

		// 色
		Color setColor = new Color();

		//----------------------------------------------------------------
		public static FadeManager Instance
		{
			get
			{
				if( instance == null ){
					var gobj = new GameObject("FadeCanvas");
					GameObject.DontDestroyOnLoad (gobj);
					instance = gobj.AddComponent<FadeManager> ();
					// setupComponent has to run right after AddComponent, because every other
					// method reads image.
					instance.setupComponent();
				}
				return instance;
			}
		}
 
		//----------------------------------------------------------------
		void setupComponent()
		{
			// SortingOrder
			int	sortingOrder = 900;

			// ReferenceResolution
			float referenceResolutionX = 750.0f;
			float referenceResolutionY = 1335.0f;

			// CanvasScaler.matchWidthOrHeight
			float matchWidthOrHeight = 0f;

			// CanvasScaler.referencePixelsPerUnit
			float referencePixelsPerUnit = 100.0f;

			Color color = Color.black;

			var fadeCanvas = gameObject.AddComponent<Canvas> ();
			fadeCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
			fadeCanvas.sortingOrder = sortingOrder;

			var fadeCanvasScaler = gameObject.AddComponent<CanvasScaler> ();
			fadeCanvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
			fadeCanvasScaler.referenceResolution = new Vector2 (referenceResolutionX, referenceResolutionY);
			fadeCanvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
			// A match value of 0 scales by width alone, so the 750-unit reference width always
			// spans the screen.
			fadeCanvasScaler.matchWidthOrHeight = matchWidthOrHeight;
			fadeCanvasScaler.referencePixelsPerUnit = referencePixelsPerUnit;

			var fadeCanvasRaycaster = gameObject.AddComponent<GraphicRaycaster> ();
			fadeCanvasRaycaster.ignoreReversedGraphics = true;

			var fadeImage = new GameObject ("FadeFrontImage");
			fadeImage.transform.SetParent (gameObject.transform);
			image = fadeImage.AddComponent<Image> ();
			image.color = color;

			var imageRect = fadeImage.GetComponent<RectTransform> ();
			if( imageRect == null ){
				imageRect = fadeImage.AddComponent<RectTransform> ();
			}
			// Anchors at zero and one with zero offsets stretch the image over the whole canvas at
			// any screen size.
			imageRect.sizeDelta = Vector2.zero;
			imageRect.anchorMax = Vector2.one;
			imageRect.anchorMin = Vector2.zero;
			imageRect.offsetMin = Vector2.zero;
			imageRect.offsetMax = Vector2.zero;
			image.raycastTarget = false;

			// setColor starts as opaque black, so a fresh instance covers the screen until Open or
			// SetAlpha runs.
			setColor = image.color;	// 色決定
		}
		
		//================================================================
		public void SetAlphaOne()
		{
			SetAlpha( 1f );
		}

		
		//================================================================
		public void SetAlphaZero()
		{
			SetAlpha( 0f );
		}

		
		//================================================================
		public void SetAlpha( float alpha )
		{
			setColor.a	= alpha;
			image.color	= setColor;
		}
		
		
		//================================================================
		public void Open(System.Action cb = null, float dur = 0.6f )
		{
			// 既に起動していたら止める。
			if(null != routine){
				StopCoroutine(routine);			
			}

			// フェードイン
			routine = StartCoroutine( cor( true, cb, dur ) );
		}
		

		//================================================================
		public void Close(System.Action cb = null, float dur = 0.6f )
		{
			// 既に起動していたら止める。
			if(null != routine){
				StopCoroutine(routine);			
			}

			// フェードアウト
			routine = StartCoroutine( cor( false, cb, dur ) );
		}

		
		//================================================================
		//================================================================
		IEnumerator cor( bool isOpen, System.Action cb = null, float dur = 0.6f )
		{
			float	targetAlpha	= isOpen ? 0f : 1f;
			// diff is measured from the image's current alpha, so a fade started part-way covers
			// only the remaining distance, still over the full dur.
			float	diff		= targetAlpha - image.color.a;

			// １秒間のフレーム数
			float	fps			= 60.0f;

			// Step per wait; for example Open from alpha 1 with dur 0.6 gives diff -1 over 36
			// steps, about -0.028 each.
			float	dAlpha		= diff/(dur*fps);	//  = 距離/(時間/1フレームの処理時間);

			WaitForSeconds	wait = new WaitForSeconds( 1.0f/fps );
			bool	isBreak	= false;
			while(true){
				// The end check comes before the step, so one more step is applied and shown past
				// the target before the loop exits.
				if( isOpen && setColor.a <= targetAlpha ||
					!isOpen && setColor.a >= targetAlpha ){
					isBreak	= true;
				}

				setColor.a	+= dAlpha;
				image.color = setColor;
				yield return wait;
				if(isBreak){
					break;
				}
			}
			
			// Snapping to the target clears that overshoot, and cb runs only when a fade finishes,
			// not when a newer Open or Close stops it.
			setColor.a	= targetAlpha;
			image.color	= setColor;

			if( null != cb ){
				cb.Invoke();
			}
		}
	}
}
