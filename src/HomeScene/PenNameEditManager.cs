/*
 * Holds the penguin currently chosen for renaming, opens a shared text-edit dialog prefilled with
 * its name, and writes the confirmed name back to that penguin. SetTargetPen and ClearTargetPen
 * store or drop the target and report the change through cbPenguinReference, so a listener can
 * react to whether a target exists. ShowEditDialog reads targetPen without a null check, so it
 * must follow SetTargetPen. Both it and the confirm callback first check that the penguin's
 * GameObject is still active, and clear the target if it is not. GetFocusPenId exposes the
 * target's Id, or -1 when there is no target, and the label manager uses it for focus display.
 */
using CommonBratalia;
using IngameText;
using UnityEngine;

namespace HomeScene
{
    /// <summary>
    /// ペンギンの名前編集を担当するクラス
    /// </summary>
    public class PenNameEditManager : MonoBehaviour
    {
        // 編集対象のペン オブジェクト
        private Penguin targetPen ;

        /// <summary>
        /// Invoked with true on set and false on clear; both methods call it without a null check,
        /// so a listener must be attached before either runs.
        /// </summary>
        public System.Action<bool> cbPenguinReference ;

        /// <summary>
        /// 編集対象のペンを設定する
        /// </summary>
        /// <param name="penguin"></param>
        public void SetTargetPen( Penguin penguin )
        {
            targetPen = penguin ;
            cbPenguinReference( true ) ;
        }

        /// <summary>
        /// 現在のペン情報をクリアする
        /// </summary>
        public void ClearTargetPen()
        {
            targetPen = null ;
            cbPenguinReference( false ) ;
        }

        /// <summary>
        /// 名前編集ダイアログを表示する
        /// </summary>
        public void ShowEditDialog()
        {
            //保つペンが死んでたらなにもしない
            if( !targetPen.gameObject.activeSelf )
            {
                Debug.LogWarning( "死んでいるので名前をつけられない" ) ;
                // Dropping the target here also sends false through cbPenguinReference, so
                // listeners learn that the focus is gone.
                ClearTargetPen() ;
                return ;
            }

            var text = IngameTextManager.Instance.Dialog.PenNameEdit ;
            var lang = IngameTextManager.Instance.CurrSettingLanguage() ;
            // Picks the letter cap by language: English uses PenNameLimitEn, and every other
            // language uses PenNameLimit.
            var maxLetter = lang != IngameTextManager.Language.English ? HomeSetting.PenNameLimit : HomeSetting.PenNameLimitEn ;

            GlobalTextEditDialog.Instance.Display( text.Main, text.OKBtn, targetPen.OwnData.Name, text.PlaceHolder, maxLetter, onDecideName, onCancel ) ;
        }

        /// <summary>
        /// Called by the dialog with the entered name; the active check is repeated because the
        /// penguin may have been deactivated while the dialog was open.
        /// </summary>
        private void onDecideName( string name )
        {
            SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonConfirm ) ;

            //保つペンが死んでたらなにもしない
            if( !targetPen.gameObject.activeSelf )
            {
                Debug.LogWarning( "死んでいるので名前をつけられない" ) ;
                ClearTargetPen() ;
                return ;
            }

            //プレイヤーが編集するときに目の前のペンデータをアップデートする
            targetPen.OnNameUpdate( name ) ;
        }

        private void onCancel()
        {
            SoundManager.Instance.PlaySe( SoundSeDefine.SE.PonCancel ) ;
        }

        /// <summary>
        /// フォーカス中のペンId取得
        /// targetPenがnullの場合は、マネージャのTargetPenターゲットが破棄されているので、nullであれば、-1を返す
        /// </summary>
        /// <returns></returns>
        public int GetFocusPenId()
        {
            // After ClearTargetPen this returns -1, which showFocusLabel in the label manager
            // treats as "hide every label".
            if( targetPen != null )
            {
                return targetPen.OwnData.Id ;
            }
            return -1 ;
        }
    }
}
