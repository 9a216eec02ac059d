/*
 * Decides whether the A or S reward is granted, using an accumulated value saved per reward in
 * SaveManager. Each call while the value is below its cut-off adds a fixed step and returns false.
 * At or above the cut-off, a random roll between 0 and 1 wins when it is at most the value; a win
 * resets the value to 0, and a loss adds the step again.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
    public class ExpectedValManager {

        private static ExpectedValManager instance;

        public static ExpectedValManager Instance{
            get{
                if(instance == null){
                    instance = new ExpectedValManager();
                }
                return instance;
            }
        }


        

        //足切りライン

        private const float footCutValA = 0.5f; //50%で獲得可能
        private const float footCutValS = 0.78f;   //78%で獲得可能

        //足切りライン越えない周の加算ライン
        private const float addValA = 0.1f;       //10%の伸びしろ
        private const float addValS = 0.078f;  //7.8%の伸びしろ

        //足切りライン周に入ったばかりの値:
        private const float defaultValA = 0.4f;    //40
        private const float defaultValS = 0f;//78の足切りから加算ラインを越えないの場合+7.8%なので



        /// <summary>
        /// レア金獲得可能であるかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsDecideGetA() {

            string key = SaveKeyDefine.KEY_REWARD_A_EXPECTED_VAL;
            // Trace with nothing saved: 0.4 is below 0.5, so 0.5 is saved and false returned; the
            // next call rolls against 0.5, and a win saves 0.
            return isDecide(key, footCutValA, addValA, defaultValA);
        }
        /// <summary>
        /// ゴールドコイン獲得可能であるかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsDecideGetS() {

            string key = SaveKeyDefine.KEY_REWARD_S_EXPECTED_VAL;
            // S starts at 0, so it needs repeated 0.078 steps before it reaches the 0.78 cut-off.
            return isDecide(key, footCutValS, addValS, defaultValS);
        }

        private bool isDecide(string key, float footCutVal, float addVal, float defaultVal) {

            var saveM = SaveManager.Instance;

            //蓄積期待値を取得する
            float curVal = saveM.LoadFloat(key, defaultVal);

            Debug.Log("蓄積期待値("+key+") :"+ curVal);

            //足切りラインに達していないか
            if (curVal < footCutVal) {
                curVal += addVal; //加算して保存
                saveM.SaveFloat(key, curVal);
                return false;
            }

            // A losing roll still raises the value, so the chance grows with each miss.
            if(RandomManager.Instance.FloatRandomRange(0f, 1f) <= curVal) {   //到達した
                curVal = 0f;
                saveM.SaveFloat(key, curVal);
                return true;
            } else {                                         //到達しなかった
                curVal += addVal;
                saveM.SaveFloat(key, curVal);

                return false;
            }
        }
    }
}
