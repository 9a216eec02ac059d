/*
 * Keeps a pool of PenNameLabel objects, one per penguin in use, and shows them according to a
 * display mode that cycles through Hide, ShowAll, ShowName and ShowFocus. CorInit pre-creates
 * fifteen labels and loads the saved mode. Penguins then claim labels through SetLabelInfo,
 * refresh them with UpdateLabel and release them with RemoveLabel, all matched by PenId. Free
 * labels carry PenId -1, and a new label is created whenever none is free, so the pool only grows.
 * In focus mode, the label that is shown is chosen by the Id reported by PenNameEditManager.
 */
using Common;
using CommonBratalia;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace HomeScene
{
    /// <summary>
    /// ペンギン名ラベルを管理するクラス
    /// </summary>
    public class PenNameLabelManager : MonoBehaviour
    {
#pragma warning disable
        [SerializeField]
        private PenNameLabel penNameLabelPrefab ;   //ペンギン名ラベル プレハブ
        [SerializeField]
        private Transform parentTran ;              //ラベルを子オブジェクトとして配置する親のトランスフォーム
        [SerializeField]
        private RectTransform canvasRectTran ;      //ラベルを配置するキャンバスのトランスフォーム
        [SerializeField]
        private PenNameEditManager penNameEditMan ; //ペンギン名編集を管理するオブジェクト
#pragma warning restore

        /// <summary>
        /// Number of labels made up front; getCanUseLabel adds more on demand.
        /// </summary>
        private const int initCount = 15 ;  //初期化するラベル数

        private List<PenNameLabel> penNameLabels = new List<PenNameLabel>() ;   //ラベルリスト

        /// <summary>
        /// Set from the saved setting in CorInit and advanced by ChangeDispTypeLabels;
        /// DisplayLabelsByDispType and UpdateFocus act on it.
        /// </summary>
        private DispType currDispType;      //現在の表示タイプ

        /// <summary>
        /// ラベルの表示タイプ
        /// </summary>
        public enum DispType
        {
            Hide = 0,
            ShowAll = 1,
            ShowName = 2,
            ShowFocus = 3,
            /// <summary>
            /// Count of modes, used as the modulus when cycling; it must stay last and equal to the
            /// number of real modes.
            /// </summary>
            Num = 4,
        }

        /// <summary>
        /// プール初期化コルーチン
        /// </summary>
        /// <returns></returns>
        public IEnumerator CorInit()
        {
            //ペンギン名ラベルオブジェクトをあらかじめ生成しておく
            Debug.Log( "ペンギンネームラベル 初期化処理" ) ;
            for( int i = 0; i < initCount; i++ )
            {
                var label = createPenNameLabel() ;
                penNameLabels.Add( label ) ;
            }
            var nameLabelMode = PenNameLabelSettingManager.Instance.LoadSetting() ;
            // The saved int is cast straight to DispType, so a stored value outside 0 to 3 reaches
            // the default case of DisplayLabelsByDispType, which changes no label.
            currDispType = (DispType)nameLabelMode;

            yield return null ;
        }

        /// <summary>
        /// 表示タイプを変える
        /// </summary>
        public void ChangeDispTypeLabels()
        {
            //表示タイプを変える
            var mgr = PenNameLabelSettingManager.Instance ;
            var nameLabelState = mgr.LoadSetting() ;
            // Advances to the next mode and wraps around: from ShowFocus, (3 + 1) % 4 gives 0,
            // which is Hide. The stored setting is read instead of currDispType, so the two stay
            // in step as long as every mode change goes through SaveSetting.
            var nextState = ( nameLabelState + 1 ) % (int)DispType.Num ;
            currDispType = (DispType)nextState ;
            mgr.SaveSetting( nextState ) ;

            //表示
            DisplayLabelsByDispType() ;
        }

        /// <summary>
        /// 現在の表示タイプでラベルを表示
        /// </summary>
        public void DisplayLabelsByDispType()
        {
            Debug.Log( "カレントネームラベル表示形式:" + currDispType ) ;

            switch( currDispType )
            {
                case DispType.Hide:
                    hideAll() ;
                    break;

                case DispType.ShowAll:
                    showNameAndLv() ;
                    break;

                case DispType.ShowName:
                    showNameOnly() ;
                    break;

                case DispType.ShowFocus:
                    showFocusLabel() ;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// フォーカス中のペンだけ表示するタイプであればラベルのフォーカスを更新する
        /// </summary>
        public void UpdateFocus()
        {
            // Does nothing in the other modes, so callers can run it whenever the focused penguin
            // may have changed.
            if( currDispType == DispType.ShowFocus )
            {
                showFocusLabel() ;
            }
        }

        /// <summary>
        /// ペンギン名ラベル生成
        /// </summary>
        /// <returns></returns>
        private PenNameLabel createPenNameLabel()
        {
            var label = Instantiate( penNameLabelPrefab ) ;

            // SetParent keeps the world transform by default, so local position, scale and
            // rotation are reset right after to place the label cleanly under parentTran.
            label.transform.SetParent( parentTran ) ;
            var labelRect = label.GetComponent<RectTransform>() ;
            labelRect.localPosition = Vector3.zero ;
            labelRect.localScale = Vector3.one ;
            labelRect.localRotation = Quaternion.identity ;

            // Init sets PenId to -1 and deactivates the label, so each new label enters the pool
            // free and hidden.
            label.Init( canvasRectTran ) ;

            return label ;
        }

        /// <summary>
        /// 使用するラベルを取得して情報を設定する
        /// </summary>
        /// <param name="pen"></param>
        public void SetLabelInfo( Penguin pen )
        {
            // Takes the first free label, or creates one, and binds it to the penguin; free labels
            // are inactive, so it stays hidden until a display method runs.
            var label = getCanUseLabel() ;
            label.SetInfo( pen.OwnData.Name, pen.Lv, pen.OwnData.Id, pen.TranNameLabel ) ;
        }

        /// <summary>
        /// 指定したIDのラベルを削除
        /// </summary>
        /// <param name="id"></param>
        public void RemoveLabel( int id )
        {
            // Only the first label with this Id is released; SetDisable frees it for reuse and
            // hides it.
            var label = penNameLabels.FirstOrDefault( l => l.PenId == id ) ;
            if( label != null )
            {
                label.SetDisable() ;
            }
        }

        /// <summary>
        /// ラベルを最新の情報に更新する
        /// </summary>
        /// <param name="pen"></param>
        public void UpdateLabel( Penguin pen )
        {
            //更新対象のラベルを取得
            var label = penNameLabels.FirstOrDefault( l => l.PenId == pen.OwnData.Id ) ;
            // A label is expected to exist from an earlier SetLabelInfo; when none is found, a
            // free label is claimed so the penguin still gets one.
            if( label == null )
            {
                Debug.LogError( "ありえない" ) ;
                label = getCanUseLabel() ;
            }

            //情報を設定
            label.SetInfo( pen.OwnData.Name, pen.Lv, pen.OwnData.Id, pen.TranNameLabel ) ;

            // Reapplies the current mode to every label so the new name or level shows at once.
            DisplayLabelsByDispType() ;
        }

        /// <summary>
        /// 利用可能なラベルを取得する
        /// </summary>
        /// <returns></returns>
        private PenNameLabel getCanUseLabel()
        {
            // Returns the first label with PenId -1 in list order; a label created here stays in
            // the pool from then on.
            var enableLabel = penNameLabels.FirstOrDefault( l => l.PenId == -1 ) ;
            if( enableLabel == null )
            {
                enableLabel = createPenNameLabel() ;
                penNameLabels.Add( enableLabel ) ;
            }

            return enableLabel ;
        }

        /// <summary>
        /// 全ラベルを非表示
        /// </summary>
        private void hideAll()
        {
            var useLabels = getEnableLabels() ;
            foreach( var label in useLabels )
            {
                label.SetActive( false ) ;
            }
        }

        /// <summary>
        /// 名前とレベルを表示
        /// </summary>
        private void showNameAndLv()
        {
            var useLabels = getEnableLabels() ;
            foreach( var label in useLabels )
            {
                label.ShowTextAll() ;
            }
        }

        /// <summary>
        /// 名前を表示
        /// </summary>
        private void showNameOnly()
        {
            var useLabels = getEnableLabels() ;
            foreach( var label in useLabels )
            {
                label.ShowNameOnly() ;
            }
        }

        /// <summary>
        /// フォーカス中のペンのラベルだけ表示
        /// </summary>
        private void showFocusLabel()
        {
            var targetId = penNameEditMan.GetFocusPenId() ;
            // With no focus target, every label is hidden.
            if( targetId == -1 )
            {
                hideAll() ;
                return ;
            }

            var label = penNameLabels.FirstOrDefault( l => l.PenId == targetId ) ;
            // If the focused penguin has no label, the other labels are left as they were.
            if( label != null )
            {
                hideAll() ;
                label.ShowTextAll() ;
                label.SetActive( true ) ;
            }
        }

        /// <summary>
        /// 使用中のラベルリストを取得する
        /// </summary>
        /// <returns></returns>
        private PenNameLabel[] getEnableLabels()
        {
            // Labels in use are the ones with a real PenId; free labels are skipped, so hideAll,
            // showNameAndLv and showNameOnly never touch them.
            return penNameLabels.Where( l => l.PenId != -1 ).ToArray() ;
        }
    }
}
