using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CommonBratalia;
using PoolType = CommonBratalia.PoolDefine.PooledObjType;

namespace HomeScene
{

/// <summary>
/// ペンギン
/// </summary>
public class Penguin : MonoBehaviour
{
    /// <summary>
    /// 表示位置かどうですね
    /// </summary>
    public enum HiddenType
    {
        Normal,
        First,
    }

    //=========================================

    /// <summary>
    /// ペンギンの体回転
    /// </summary>
    public Quaternion BodyRotation { get { return tranBody.rotation; } }

    /// <summary>
    /// プールオブジェクトタイプ
    /// </summary>
    public PoolType MyType { get { return myType; } }

    /// <summary>
    /// 現在の振る舞いタイプ
    /// </summary>
    public PenguinBehavior.BehaviorType CurBehaviorType { get { return myBehavior.CurBehaviorType; } }

    /// <summary>
    /// ペンギンデータです
    /// </summary>
    public PenguinData OwnData { get { return myData; } }
    /// <summary>
    /// ペンギンDNA
    /// </summary>
    public PenguinDna OwnDna { get { return myDna; } }
    /// <summary>
    /// レベル
    /// </summary>
    public int Lv { get; private set; }

    /// <summary>
    /// もうすでにご臨終されているかどうかです
    /// </summary>
    public bool IsDead { get { return isDead;} }

    public Transform TranNameLabel { get { return tranNameLabel; } }

    //==========================================

    /// <summary>
    /// 体のトランスフォーム
    /// </summary>
    [SerializeField] Transform tranBody;
    /// <summary>
    /// 口のトランスフォーム
    /// </summary>
    [SerializeField] Transform tranMoutn;
    /// <summary>
    /// 頭のトランスフォーム
    /// </summary>
    [SerializeField] Transform tranHead;
    /// <summary>
    /// お尻のトランスフォーム
    /// </summary>
    [SerializeField] Transform tranHip;

    /// <summary>
    /// 名前ラベルのトランスフォーム
    /// </summary>
    [SerializeField] Transform tranNameLabel;

    /// <summary>
    /// 影
    /// </summary>
    [SerializeField] PenguinShadow shadow;

    /// <summary>
    /// 感情
    /// </summary>
    [SerializeField] PenguinEmotion penEmo;

    /// <summary>
    /// コリジョン
    /// </summary>
    [SerializeField] PenguinCollision penguinCollision;

    /// <summary>
    /// ペンギンのタイプ
    /// </summary>
    private PoolType myType;
    /// <summary>
    /// ペンギンの内容データ
    /// </summary>
    private PenguinData myData = new PenguinData(-1);

    /// <summary>
    /// 私のDNA
    /// </summary>
    private PenguinDna myDna;
    /// <summary>
    /// ペンギン作成時刻
    /// </summary>
    private System.DateTime timeCreated;
    /// <summary>
    /// 振る舞い
    /// </summary>
    private PenguinBehavior myBehavior;
    /// <summary>
    /// 色
    /// </summary>
    private PenguinBodyColor myColor;
    /// <summary>
    /// フォーム状態チェック用のコルーチン
    /// </summary>
    private Coroutine checkFormRoutine;

    /// <summary>
    /// ユーティリティ
    /// </summary>
    private PenguinUtil util;

    // コールバック
    /// <summary>
    /// フォーム変形のときのコールバック
    /// </summary>
    private System.Action cbChangeForm;
    /// <summary>
    /// 交配のときのコールバック
    /// </summary>
    private System.Action<PenguinDnaElement> cbCrossover;
    /// <summary>
    /// 死亡のときのコールバック
    /// </summary>
    private System.Action<bool> cbDie;
    /// <summary>
    /// データが更新されたとき
    /// </summary>
    private System.Action cbParamUpdate;
    /// <summary>
    /// 名前が更新されたとき
    /// </summary>
    private System.Action cbNameUpdate;

    /// <summary>
    /// かぶってる帽子のオブジェクト
    /// </summary>
    private Hat hat;

    /// <summary>
    /// もう亡くなってしまっている場合はtrueになる
    /// </summary>
    private bool isDead;

    //-------------------------------

    /// <summary>
    /// 初期化する
    /// </summary>
    /// <param name="penguinType"></param>
    /// <param name="penguinData"></param>
    /// <param name="lv"></param>
    /// <param name="bodyRot"></param>
    /// <param name="penMatPool"></param>
    /// <param name="penguinUtil"></param>
    public void Init(PoolType penguinType, PenguinData penguinData,int lv,Quaternion bodyRot,PenguinMatPool penMatPool,PenguinUtil penguinUtil,
                                System.Action cbChangeForm, System.Action<PenguinDnaElement> cbCrossover,System.Action<bool> cbDie,System.Action cbParamUpdate,System.Action cbNameUpdate,bool isFadeAppear)
    {
        // コールバックを登録
        this.cbChangeForm = cbChangeForm;
        this.cbCrossover = cbCrossover;
        this.cbDie = cbDie;
        this.cbParamUpdate = cbParamUpdate;
        this.cbNameUpdate = cbNameUpdate;

        util = penguinUtil;

        myType = penguinType;
        myData = penguinData;

        // Penguins come from a pool, so components added on an earlier use are reused rather than
        // added twice.
        if(myDna == null) myDna =  this.gameObject.AddComponent<PenguinDna>();
        // The DNA must be restored before the colour, body scale, behaviour parameters and form
        // check, since all of them read it.
        myDna.Init(myData.RestoreDnaElement());

        Lv = lv;

        timeCreated = myData.CreatedTime();

        // 体の色の初期化
        if(myColor == null) myColor =  tranBody.gameObject.AddComponent<PenguinBodyColor>();
        myColor.SetBodyColor(myType,myDna, penMatPool);
        // On a fade-in the body starts fully transparent and the shadow is switched on only when
        // the fade finishes.
        if (isFadeAppear) { myColor.SetAlpha(0.0f); }

        // 影をフェードインする場合,一度OFFにする
        if (isFadeAppear) { shadow.SetActive(false); }

        // サイズ調整
        this.gameObject.transform.localScale = Vector3.one * myDna.BodyScale();

        penEmo.Init();

        // 表示
        this.gameObject.SetActive(true);

        //+++++++++++++++

        if (isFadeAppear) { myColor.FadeAppear(()=> { shadow.SetActive(true); }); }

        // Reset here because a pooled object may still carry the dead flag from its previous
        // penguin.
        isDead = false;

        // 振る舞いの初期化
        if(myBehavior == null) myBehavior = tranBody.gameObject.AddComponent<PenguinBehavior>();
        var param = newParamFromData();
        // Behaviour reports breeding, death and parameter changes through these private handlers,
        // which forward them to the callbacks given to Init.
        myBehavior.Init(this.transform, tranMoutn, tranHip, bodyRot,penEmo, penguinCollision,onReproduction,onDie,onParamUpdate,myType,param);

        // The collision is initialised after the behaviour because it receives that behaviour.
        penguinCollision.Init(myBehavior);
    }

    /// <summary>
    /// ペンギンの動作を開始する
    /// </summary>
    public void StartBehave()
    {
        // A dead penguin neither restarts its behaviour nor starts the form check.
        if (isDead) return;

        myBehavior.StartCorBehavior();

        // 姿を変化させるための
        checkFormRoutine = StartCoroutine(corCheckFormChange());
    }

    //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

    /// <summary>
    /// 現在のデータからパラメータを新しく作成して返す
    /// </summary>
    /// <returns></returns>
    private PenguinBehavior.Param newParamFromData()
    {
        // Built fresh from the saved data each time, so changes made to the data directly reach
        // the behaviour only through SyncParam.
        return new PenguinBehavior.Param(myData.Id,myDna.DnaElement.ProductType, myData.MealGetTime(), myData.LikePenId, myData.HatePenId,myData.IsMale,myData.PartnerId);
    }

    /// <summary>
    /// 生殖が行われたときのコールバック
    /// 生殖相手にDNAを渡す
    /// </summary>
    /// <param name="otherPen"></param>
    void onReproduction(Penguin otherPen)
    {
        // The DNA is handed to the partner; the partner's DNA performs the crossover and reports
        // the result through this penguin's callback.
        otherPen.OwnDna.Crossover(myDna, cbCrossover);
    }

    /// <summary>
    /// ペンギンが亡くなったときのコールバック
    /// </summary>
    /// <param name="isRemainGhost"></param>
    void onDie(bool isRemainGhost)
    {
        isDead = true;

        // 顔アイコンを隠す
        penEmo.HideEmotion();

        // 掴んでるやつがいたら離してあげる
        var objCursor = transform.Find("Cursor");
        // Releases any cursor holding this penguin so it does not stay parented to a dead penguin.
        if(objCursor != null) objCursor.GetComponent<Cursor>().ResetParent();

        cbDie(isRemainGhost);
    }

    /// <summary>
    /// ペンギンの振る舞い内容が更新されたとき
    /// </summary>
    /// <param name="param"></param>
    private void onParamUpdate(PenguinBehavior.Param param)
    {
        myData.LikePenId = param.likePenId;
        myData.HatePenId = param.hatePenId;
        // The meal time is stored as a save-format string, which CreateMeal's delayed save then
        // writes.
        myData.MealGetTimeStr = TimeManager.Instance.ToStringForSave(param.mealGetTime);
        myData.PartnerId = param.partnerId;

        cbParamUpdate();
    }

    /// <summary>
    /// ペンギンに名前が設定されたときのコールバック
    /// </summary>
    /// <param name="name"></param>
    public void OnNameUpdate(string name)
    {
        myData.Name = name;

        // A name change is saved first, then the name listeners are notified.
        cbParamUpdate();
        cbNameUpdate();
    }

    /// <summary>
    /// 内容データと、ペンギン側の振る舞い内容を同期させる
    /// </summary>
    public void SyncParam()
    {
        var param = newParamFromData();
        myBehavior.UpdateParam(param);
    }

    /// <summary>
    /// 弾かれたとき
    /// </summary>
    /// <param name="hitVelocity"></param>
    public void OnReceiveHitAway(Vector3 hitVelocity)
    {
        myBehavior.ReceiveHitAway(hitVelocity);
    }

    /// <summary>
    /// 攻撃されたとき
    /// </summary>
    public void OnReceiveAttack(Vector3 hitVelocity,int penId,int targetId)
    {
        myBehavior.ReceiveAttack(hitVelocity,penId,targetId);
    }

    //================================

    /// <summary>
    /// 帽子を設定する
    /// </summary>
    /// <param name="hat"></param>
    public void SetHat(Hat hat,bool isSave)
    {
        // Parenting the hat to the head makes it follow the head's movement.
        hat.transform.SetParent(tranHead);
        this.hat = hat;

        SetHatId(hat.Id,isSave);
    }

    /// <summary>
    /// 削除する帽子を取得する
    /// </summary>
    /// <returns></returns>
    public Hat GetHatToRemove()
    {
        return hat;
    }

    /// <summary>
    /// 帽子のIDを設定する
    /// </summary>
    /// <param name="id"></param>
    public void SetHatId(int id,bool isSave)
    {
        myData.ItemId = id;

        // With isSave false only the in-memory data changes, and no update callback fires.
        if (isSave) { cbParamUpdate(); }
    }

    //==============================================

    /// <summary>
    /// フォーム状態をATK・TANKに変化させるチェック用のコルーチン
    /// </summary>
    IEnumerator corCheckFormChange()
    {
        // One wait object is reused so each pass of the loop allocates nothing new.
        WaitForSeconds waitForSec = new WaitForSeconds(HomeSetting.PenFormCheckInterval);

        float curCreatedTime = 0.0f;

        while (true)
        {
            // 指定時刻をすぎたらフォーム変化
            curCreatedTime = TimeManager.Instance.DiffSeconds(timeCreated);
            // Age is measured from the creation time stored in the data, so time spent outside the
            // game also counts.
            if (curCreatedTime > util.GetChangeFormDurSec(myType,myDna.DnaElement))
            {
                myBehavior.StopCorBehavior();
                cbChangeForm();
                // Ends this loop after it has stopped the behaviour and raised the form change,
                // so the change happens only once.
                yield break;
            }

            yield return waitForSec;
        }

    }

}
}
