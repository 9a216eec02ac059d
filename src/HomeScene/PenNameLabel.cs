/*
 * A single pooled screen-space label that shows a penguin's name, optionally with its level, and
 * follows a world Transform across the canvas. SetInfo fills in the data and pauses tracking.
 * ShowTextAll or ShowNameOnly then write the text, snap the label into place once and turn on
 * per-frame repositioning in Update. A PenId of -1 marks the label as free; Init and SetDisable
 * set it, and the owning manager relies on that value to tell free labels from labels in use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HomeScene
{
    /// <summary>
    /// ペンギンネームラベル
    /// 表示モード変更はペンギンネームマネージャに任せる
    /// </summary>
    public class PenNameLabel : MonoBehaviour
    {
        [SerializeField]
        private Text label ;                //子オブジェクト上のラベル Penguin01 Lv1
        [SerializeField]
        private RectTransform selfRectTran ;//表示位置を更新したいRectTransform

        private Transform targetTran ;//表示位置を更新したいTransform
        private RectTransform canvasRectTran ;

        private string penName ;
        private int penLv ;
        private int nameFontSize ;
        /// <summary>
        /// Set to true only by the Show methods, so a label that has just received new info stays
        /// where it is until one of them runs.
        /// </summary>
        private bool isUpdatePos ;

        private Vector2 setPos = Vector2.zero ;
        private Vector2 screenPos = Vector2.zero ;

        public int PenId { get; private set; }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init( RectTransform canvasRectTran )
        {
            PenId = -1 ;

            this.canvasRectTran = canvasRectTran ;

            //Lv表記の部分ははサイズを小さくする
            nameFontSize = label.fontSize - 4 ;
            SetActive( false ) ;
        }

        private void Update()
        {
            // Positions are tracked only for a bound label with a live target after a Show call; a
            // destroyed target Transform compares equal to null and stops the updates.
            if( PenId != -1 && targetTran != null && isUpdatePos )
            {
                updatePosition() ;
            }
        }

        /// <summary>
        /// ターゲットのオブジェクトの位置をもとに位置合わせ
        /// </summary>
        private void updatePosition()
        {
            // Projects the target's world position through Camera.main into screen space, then
            // converts that point into the canvas's local space so the label sits over the target.
            screenPos = RectTransformUtility.WorldToScreenPoint( Camera.main, targetTran.position ) ;
            RectTransformUtility.ScreenPointToLocalPointInRectangle( canvasRectTran, screenPos, Camera.main, out setPos ) ;

            selfRectTran.localPosition = setPos ;
        }

        /// <summary>
        /// 情報を設定する
        /// </summary>
        /// <param name="text"></param>
        public void SetInfo( string text, int lv, int penId, Transform tran )
        {
            PenId = penId ;

            penName = text ;
            penLv = lv ;
            targetTran = tran ;

            // Tracking stays off until a Show method runs, so an updated label keeps its old spot
            // until it is displayed again.
            isUpdatePos = false ;
        }

        public void SetActive( bool isActive )
        {
            this.gameObject.SetActive( isActive ) ;
        }

        /// <summary>
        /// 名前とLvを表示
        /// </summary>
        public void ShowTextAll()
        {
            // Relies on rich-text size tags, so the Text component needs rich text enabled for the
            // level to render smaller.
            label.text = $"{penName} <size={nameFontSize}> Lv.{penLv}</size>" ;

            isUpdatePos = true ;
            updatePosition() ;
            SetActive( true ) ;
        }

        /// <summary>
        /// 名前だけ表示
        /// </summary>
        public void ShowNameOnly()
        {
            label.text = $"{penName}" ;

            //位置更新スタート
            isUpdatePos = true ;
            updatePosition() ;
            SetActive( true ) ;
        }

        public void SetDisable()
        {
            // Resetting PenId returns the label to the pool, where getCanUseLabel can hand it out
            // again.
            PenId = -1 ;
            SetActive( false ) ;
        }
    }

}
