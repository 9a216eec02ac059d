/*
 * Drops a pooled meal from a random point in the sky, takes one normal coin when the balance is
 * above a fixed cost, and schedules one delayed save. Init must supply the pool before CreateMeal
 * is called. A flag and a coroutine handle together keep meals made during the wait from starting
 * another save. The save runs three seconds after the first paid meal.
 */
using System.Collections;
using UnityEngine;
using CommonBratalia;

namespace HomeScene
{

/// <summary>
/// ご飯
/// </summary>
public class MealManager : MonoBehaviour
{
    private PoolManager poolMan;

    /// <summary>
    /// ペンギンのセーブを待機中かどうか
    /// </summary>
    private bool isRunningSaveWaitRoutine;
    /// <summary>
    /// ペンギンのセーブを待機するコルーチン
    /// </summary>
    private Coroutine saveWaitRoutine;

    public void Init(PoolManager poolMan)
    {
        this.poolMan = poolMan;
    }

    /// <summary>
    /// ご飯生成する
    /// </summary>
    public void CreateMeal()
    {
        var objMeal = poolMan.GetPooledObject(PoolDefine.PooledObjType.Meal);
        // When the pool returns nothing, no meal appears and no money is taken.
        if (objMeal == null) { return; }

        var meal = objMeal.GetComponent<Meal>();

        // 空から降ってくる
        objMeal.transform.position = new Vector3(RandomManager.Instance.FloatRandomRange(-15.0f,15.0f), 20, RandomManager.Instance.FloatRandomRange(-15.0f,15.0f));

        var mm = Common.MoneyManager.Instance;
        // This is a strict comparison, so a balance equal to the cost is not charged. The meal is
        // still initialised below either way.
        if(mm.CurrNormalMoney.Value > HomeSetting.FixNormalCoinMealCost)
        {
            mm.SubNormalMoney(1, false);

            // ペンギンのdnaのご飯ゲット時刻を反映するためセーブ
            if (!isRunningSaveWaitRoutine)
            {
                if (saveWaitRoutine != null) StopCoroutine(saveWaitRoutine);

                // Meals made while this wait runs do not restart the timer.
                saveWaitRoutine = StartCoroutine(corWaitSave());
            }
        }

        meal.Init();
    }

    /// <summary>
    /// ペンギンのセーブを待機するコルーチン
    /// </summary>
    /// <returns></returns>
    private IEnumerator corWaitSave()
    {
        isRunningSaveWaitRoutine = true;
        // A single save after this delay covers every meal paid for during the wait.
        yield return new WaitForSeconds(3.0f);

        save();

        isRunningSaveWaitRoutine = false;
    }

    /// <summary>
    /// セーブを実行する
    /// </summary>
    private void save()
    {
        SaveManager.Instance.Save();
        Debug.Log("所持金セーブ ノーマルコイン: " + Common.MoneyManager.Instance.CurrNormalMoney.Value + "枚");
    }
}
}
