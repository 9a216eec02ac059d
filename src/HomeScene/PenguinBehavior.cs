/*
 * Runs one penguin's autonomous behaviour as a state machine held in curBehaviorType. Init caches
 * transforms, callbacks and the shared Param, and StartCorBehavior then starts two loops. The main
 * loop runs every CheckInterval seconds: while the penguin is not busy it tries reactions in a
 * fixed priority order, and otherwise it picks a random idle action. The fast loop pulls the
 * penguin back from the edge of the ground. Each action runs as one coroutine kept in
 * actionRoutine, and its callback usually returns the state to Stop. Collisions and the public
 * Receive and BoundByTouch methods interrupt from outside, and changes to likes, hates, partner
 * and meal time go out through cbParamUpdate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static HomeScene.HomeSetting;
using UnityEngine.UI;
using CommonBratalia;


namespace HomeScene
{
    /// <summary>
    /// Position is moved through parentTransform, while rotation and scale are written to this
    /// object's own transform, and velocity goes through the rigidbody taken from the collision
    /// component passed to Init.
    /// </summary>
    public class PenguinBehavior : MonoBehaviour
    {
        /// <summary>
        /// Values are only compared for equality. Stop is the enum's zero value, so the state field
        /// starts as Stop even before StartCorBehavior sets it. The main loop treats Stop as the
        /// only state free to start new random activity, and most action callbacks return to it.
        /// </summary>
        public enum BehaviorType
        {
            Stop = 0,               //停止
            RandomMove,            //ランダム行動
            RandomSkate,           //ランダムスケート
            RandomProduction,       //ランダムプロダクション
            AwareMeal,             //プロダクションに興味を持った
            MoveToMeal,            //プロダクションを取得に移動
            Eat,                    //プロダクションを取得
            AwareOther,            //ペンギンに興味を持つ
            MoveToOther,           //ペンギンのところに移動
            Reproduction,           //繁殖
            Production,             //生成
            ProductionStan,         //生成後の硬直
            Unchi,                  //うんち
            AvoidFall,              //落下を回避
            AwareBodyTouch,         //体に触れる相手にときめいた
            LookLikePen,            //好きなペンギンと交流中
            PursueLikePen,          //好きなペンギンを視界の端に捉えて追尾
            PursueReady,            //好きなペンギンを視界に捉えて追尾準備完了
            AwareOtherLike,         //他のペンギンが好きな相手を発見
            GoToLikePen,            //好きなペンギンのもとへ移動
            AwareHatePen,           //天敵の接近を感知
            AttackOtherPen,         //攻撃を仕掛ける
            AttackedFromLike,       //愛する者から攻撃を受ける
            Stan,                   //攻撃を受けて少しの間動かなくなる
            BrokenHeart,            //攻撃を受けて恋が失恋になる
            PursuePartner,          //ランダムな行動を許容せずパートナーを追跡
            PartnerLostStan,        //パートナーロス（泣いてる的なアニメーション
            Sleep,                  //眠る
            AwareDeadPen,           //死んだペンギンを発見
            GoToDeadPen,            //死んだペンギンのもとへ移動
            TouchBound,             //体に触れて跳ねる
            AwareAttractor,         //Attractorを認知
            MoveToAttractor,        //Attractorへ移動
            AwareNoAttractor,       //認知ませんでした
        }

        //判定間隔
        private const int CheckInterval = 3;
        /// <summary>
        /// Interval of the fast loop, which only runs avoidFall. With CheckInterval at 3 it checks
        /// the edge about thirty times per main decision.
        /// </summary>
        private const float CheckIntervalImportant = 0.1f;


        /// <summary>
        /// Mutable record used by reference: UpdateParam stores the caller's instance, and this
        /// class edits likePenId, hatePenId, partnerId and mealGetTime in place before passing the
        /// same object to cbParamUpdate. In the id fields, -1 means nobody, and every check here
        /// tests for that value.
        /// </summary>
        public class Param
        {
            public int id;
            public Product.ProductType myProductType;
            public System.DateTime mealGetTime;
            public int likePenId;
            public int hatePenId;
            public bool isMale;
            public int partnerId;

            public Param(int id, Product.ProductType productType, System.DateTime mealGetTime, int likePenId, int hatePenId, bool isMale, int partnerId)
            {
                this.id = id;
                this.myProductType = productType;
                this.mealGetTime = mealGetTime;
                this.likePenId = likePenId;
                this.hatePenId = hatePenId;
                this.isMale = isMale;
                this.partnerId = partnerId;
            }
        }

        /// <summary>
        /// Set from Init. Egg ends the main loop at its first check, ignores penguin collisions and
        /// ignores BoundByTouch. Penguin03 gets a longer RPursue.
        /// </summary>
        PoolDefine.PooledObjType myType;
        PenguinEmotion myEmotion;
        Transform parentTransform;
        Transform mTransform;
        Rigidbody rigidBody;
        Transform mouthTran;    //プロダクションの出現場所
        Transform hipTran;      //うんちの出現場所
        /// <summary>
        /// Rest scale. changeScale toggles against it, resetPosture and corTouchBound return to it,
        /// so any scale written elsewhere lasts only until the next reset.
        /// </summary>
        Vector3 myScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// Handles of the two decision loops, kept so StopCorBehavior can end them;
        /// StartCorBehavior overwrites both.
        /// </summary>
        Coroutine behaviorRoutine;
        Coroutine importantBehaviorRoutine;

        /// <summary>
        /// The three callbacks come from Init and are called without null checks: on reaching a
        /// reproduction target, on death, and every time this class changes myParam.
        /// </summary>
        System.Action<Penguin> cbReproduction;
        System.Action<bool> cbDie;
        System.Action<Param> cbParamUpdate;

        Param myParam;

        /// <summary>
        /// Digested meals in eating order: true entries are released by prepareProduction and
        /// production, false ones by prepareUnchi and putOutUnchi. Only index 0 is ever read or
        /// removed, so a head of one kind blocks entries of the other kind queued behind it.
        /// </summary>
        List<bool> stomachList = new List<bool>();

        bool isRecordMealGetTime = false;
        /// <summary>
        /// eat stamps the meal time only when fillPoint becomes exactly this value, so it happens
        /// at most once per climb from below 3.
        /// </summary>
        const int fillPointSave = 3;
        /// <summary>
        /// Satiety cap drawn in Init from 5 to 8. awareMeal ignores meals once fillPoint reaches
        /// it, a full penguin gets the extra sleep chance in getRandomNormalBehaviorType, and
        /// production sends a full penguin with an empty stomach to sleep.
        /// </summary>
        int fillPointMax;
        /// <summary>
        /// Raised by eat for each production meal, or set straight to fillPointMax in Init when the
        /// penguin is not hungry. Nothing in this class lowers it.
        /// </summary>
        int fillPoint = 0;

        public Param MyParam
        {
            get { return myParam; }
        }

        public BehaviorType CurBehaviorType
        {
            get { return curBehaviorType; }
        }


        const int TokimekiIdLength = 4;
        /// <summary>
        /// Newest-first history of Id values, always trimmed to TokimekiIdLength by addPenIdToList.
        /// A contact that repeats the newest Id is what turns into a like.
        /// </summary>
        List<int> tokimekiPenIdList = new List<int>();
        const int HateIdLength = 3;
        /// <summary>
        /// Same newest-first history for angry contacts, trimmed to HateIdLength; a repeated newest
        /// Id becomes hatePenId.
        /// </summary>
        List<int> hatePenIdList = new List<int>();
        /// <summary>
        /// Cooldown in main-loop ticks. Touch reactions and attacks add 2, each main tick subtracts
        /// 1 down to 0, and while it is above 0 both awareBodyTouch and awareHatePen return at
        /// once. Example: set to 2 between ticks, the next tick leaves 1 and still blocks, and the
        /// tick after reaches 0 and allows them again.
        /// </summary>
        int receiveRestricter = 0;
        /// <summary>
        /// Grows by one per completed look in lookLikePen and per arrival in pursueOther, and
        /// nothing in this class resets it. LikePursuePt and TokimekiBodyTouchPt compare against it
        /// to escalate from looking, to pursuing, to going in for contact.
        /// </summary>
        int likePoint = 0;
        /// <summary>
        /// Chance per idle main tick that awareOther searches at all. reproduction sets it to 0 and
        /// nothing here restores it, so afterwards awareOther passes only on a draw of exactly 0.
        /// </summary>
        float rateReproduction = 0.01f;
        const int SyncPosInterval = 6;

        /// <summary>
        /// Transforms and the rigidbody are cached only while still null, so a later Init keeps the
        /// first parent, mouth, hip and rigidbody even when others are passed. Callbacks, type,
        /// emotion and Param are replaced on every call, and collisions are routed here by
        /// overwriting the collision component's delegate.
        /// </summary>
        public void Init(Transform parentTran, Transform mouthTran, Transform hipTran,   Quaternion rotation, PenguinEmotion penEmo, PenguinCollision penguinCollision, System.Action<Penguin> cbReproduction, System.Action<bool> cbDie, System.Action<Param> cbParamUpdate, PoolDefine.PooledObjType penType, Param param)
        {
            if (parentTransform == null)
            {
                parentTransform = parentTran;
            }
            if (mTransform == null)
            {
                mTransform = this.gameObject.transform;
            }
            if (rigidBody == null)
            {
                rigidBody = penguinCollision.GetComponent<Rigidbody>();
            }
            if (this.mouthTran == null)
            {
                this.mouthTran = mouthTran;
            }
            if (this.hipTran == null)
            {
                this.hipTran = hipTran;
            }

            penguinCollision.cbOnCollisionEnter = collisionEnter;

            myType = penType;
            myEmotion = penEmo;
            this.cbReproduction = cbReproduction;
            this.cbDie = cbDie;
            this.cbParamUpdate = cbParamUpdate;

            // Must run before isHungry just below, which reads mealGetTime from the stored Param.
            this.UpdateParam(param);

            // A new cap on every Init. If the last saved meal is recent enough, the penguin starts
            // full, and awareMeal then skips meals because fillPoint is never lowered here.
            fillPointMax = RandomManager.Instance.IntRandomRangeIncludeMax(5, 8);
            if (!isHungry())
            {
                fillPoint = fillPointMax;
            }

            // Inserting the saved Id as many times as the list length fills each history with that
            // Id, e.g. a likePenId of 5 gives [5,5,5,5]. A saved -1 gives all -1, which
            // addPenIdToList treats as an empty history.
            addPenIdToList(tokimekiPenIdList, TokimekiIdLength, myParam.likePenId, TokimekiIdLength);
            addPenIdToList(hatePenIdList, HateIdLength, myParam.hatePenId, HateIdLength);

            // Penguin03 follows from 10% further away.
            RPursue = myType == PoolDefine.PooledObjType.Penguin03 ? 4f * 1.1f : 4f;

            // Whatever scale the transform has at this moment becomes the rest scale that
            // resetPosture and changeScale return to.
            myScale = this.mTransform.localScale;
            // Clears motion left from earlier movement before the new rotation is applied.
            this.rigidBody.velocity = Vector3.zero;
            this.rigidBody.angularVelocity = Vector3.zero;
            this.mTransform.localScale = myScale;

            this.mTransform.rotation = rotation;
            // Physics can no longer tip the body; all turning comes from LookAt and the direct
            // rotation writes in this class.
            this.rigidBody.freezeRotation = true;

            // Eggs only get a random heading, because their main loop ends on its first tick.
            if (this.myType == PoolDefine.PooledObjType.Egg)
            {
                this.randomLook();
            }
        }

        /// <summary>
        /// Stores the reference itself, so later edits here are seen by every holder of the same
        /// Param.
        /// </summary>
        public void UpdateParam(Param param)
        {
            myParam = param;
        }


        /// <summary>
        /// StartCoroutine cannot run on an inactive object, so this returns early there. The state
        /// is reset to Stop before the loops start, so the main loop's first tick sees an idle
        /// penguin.
        /// </summary>
        public void StartCorBehavior()
        {
            if(!this.gameObject.activeSelf)
            {
                return;
            }

            curBehaviorType = BehaviorType.Stop;
            behaviorRoutine = StartCoroutine(corCheckBehaviorSequence());
            importantBehaviorRoutine = StartCoroutine(corCheckImportantBehaviorSeq());
        }

        /// <summary>
        /// Stops both loops and the current action but leaves curBehaviorType unchanged;
        /// StartCorBehavior resets it later.
        /// </summary>
        public void StopCorBehavior()
        {
            if(behaviorRoutine != null)
            {
                StopCoroutine(behaviorRoutine);
            }
            if(importantBehaviorRoutine != null)
            {
                StopCoroutine(importantBehaviorRoutine);
            }
            if(actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
        }

        /// <summary>
        /// Single state shared by both loops, every coroutine callback and the collision and
        /// Receive handlers; the last writer wins, and most handlers read it to decide whether an
        /// interruption applies.
        /// </summary>
        BehaviorType curBehaviorType;

        /// <summary>
        /// Handle of the running action. Most starters stop the one held here before replacing it,
        /// so normally only the newest action is moving the penguin.
        /// </summary>
        Coroutine actionRoutine;

        /// <summary>
        /// Restores the rest scale and keeps only the yaw and roll of localRotation. Any pitch that
        /// LookAt added toward a higher or lower point is dropped, and zero velocity stops a skate
        /// or hit from carrying on after its action ends.
        /// </summary>
        private void resetPosture()
        {
            this.mTransform.localScale = myScale;

            this.mTransform.localRotation = Quaternion.Euler(0, this.mTransform.localRotation.eulerAngles.y, this.mTransform.localRotation.eulerAngles.z);

            //慣性防止
            this.rigidBody.velocity = Vector3.zero;
        }

        /// <summary>
        /// Random walk targets lie within this distance of the penguin, or between it and twice it
        /// for a long move.
        /// </summary>
        const float RadiusDestination = 6f;
        /// <summary>
        /// Distance per frame for positionUpdate at rate 1. No frame time is applied, so speed
        /// follows frame rate: 0.1 per frame is 6 units per second at 60 frames per second.
        /// </summary>
        const float CoeMoveVel = 0.1f;
        /// <summary>
        /// Arrival radius shared by random walks and the forced retreat from the edge.
        /// </summary>
        const float RandMoveReachRadius = 1f;
        /// <summary>
        /// Height of the squashed frame of the walk animation; width and depth stay 1.
        /// </summary>
        const float WalkScaleY = 0.8f;
        const float TouchBoundScaleY = 0.7f;

        /// <summary>
        /// Force sizes for corSkateToPos: a normal skate draws between Min and Max, and an attack
        /// uses Stg. AddForce uses its default force mode, so the push is applied for one physics
        /// step.
        /// </summary>
        const float CoefAddForceMax = 441.56003f;
        const float CoefAddForceMin = 330.34f;
        const float CoefAddForceStg = 1000f;
        /// <summary>
        /// Seconds the penguin glides after the push before its posture and velocity are reset.
        /// </summary>
        const float SkateDurMin = 1.66f;
        const float SkateDurMax = 2.66f;
        /// <summary>
        /// Stun lengths in seconds: DurStan for ordinary stuns and the pause after production,
        /// DurStanBrokenHeart after a like is broken by an attack.
        /// </summary>
        const float DurStan = 3f;
        const float DurStanBrokenHeart = 10f;
        /// <summary>
        /// OverlapSphere radii, measured from the penguin, for noticing meals, other penguins for
        /// reproduction, dead penguins and attractors.
        /// </summary>
        const float AwareMealRadius = 16f;
        const float AwareOtherRadius = 20f;
        const float AwareDeadPenRadius = 20f;
        const float AwareAttractorRadius = 15f;

        GameObject curTargetObj;//知覚した対象ペンギンのgameObject
        /// <summary>
        /// Cached by checkPartnerPenTran once the partner is found and never cleared here. Later
        /// ticks measure distance to that transform without searching again.
        /// </summary>
        Transform partnerPenTran;

        /// <summary>
        /// Leaves any running action alone; callers stop it first, reach this from the idle state,
        /// or call it from the callback of the action that is finishing.
        /// </summary>
        private void randomMove(bool isLongMove = false)
        {
            this.curBehaviorType = BehaviorType.RandomMove;
            Vector3 destinationPos = getRandomDestination(isLongMove);

            actionRoutine = StartCoroutine(this.corMoveToPos(destinationPos, () =>
            {
                curBehaviorType = BehaviorType.Stop;           
            }));
        }

        /// <summary>
        /// Drives a single push toward a nearby point. While the state is RandomSkate, hitAway
        /// knocks away any penguin it bumps, and avoidFall halts the skate when the penguin is past
        /// RDanger.
        /// </summary>
        private void randomSkate()
        {
            this.curBehaviorType = BehaviorType.RandomSkate;
            Vector3 destinationPos = this.getRandomDestination();

            actionRoutine = StartCoroutine(this.corSkateToPos(destinationPos, false, () =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// Distance from the world origin beyond which the fast loop steers back, the ground being
        /// centred on the origin as the RadiusGround clamp in getRandomDestination also assumes.
        /// </summary>
        const float RDanger = 18.4f; 
        /// <summary>
        /// Uses full 3D distance from the origin. Example: at (19, 0, 0) the distance 19 is at
        /// least 18.4, so a step of 0.66 to 6.6 toward the origin is drawn; a draw of 3 gives (16,
        /// 0, 0), and the forced walk there replaces whatever action was running.
        /// </summary>
        private void avoidFall()
        {
            float dist = (parentTransform.position - Vector3.zero).magnitude;

            if (dist < RDanger)
            {
                return;
            }

            // A skating penguin is not redirected: it only gets its velocity cleared and becomes
            // idle, so it stops sliding where it is.
            if (curBehaviorType == BehaviorType.RandomSkate)
            {
                this.resetPosture();
                curBehaviorType = BehaviorType.Stop;
                return;
            }

            this.curBehaviorType = BehaviorType.AvoidFall;
            float randX = RandomManager.Instance.FloatRandomRange(0.66f, 6.6f);
            Vector3 addVec = (Vector3.zero - parentTransform.position).normalized * randX;
            Vector3 destinationPos = parentTransform.position + addVec;

            this.resetPosture();

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }

            // Uses the rigidbody-driven walk instead of the transform-driven one, with velocity
            // cleared every frame, so momentum left from a skate or hit does not work against the
            // retreat.
            actionRoutine = StartCoroutine(this.corForceMoveToPos(destinationPos, () =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// A point farther than RadiusGround from the origin is pulled back along the line to the
        /// origin onto that radius. Example: if RadiusGround were 20, a point at (30, 0, 0) becomes
        /// (20, 0, 0).
        /// </summary>
        private Vector3 getRandomDestination(bool isLongMove = false)
        {
            Vector3 destination = isLongMove ? VectorManager3D.Instance.RandomLocationXZwithMin(parentTransform.position, RadiusDestination, RadiusDestination * 2f) : VectorManager3D.Instance.RandomLocationXZ(parentTransform.position, RadiusDestination);
            if (destination.magnitude > RadiusGround)
            {
                destination = destination.normalized * RadiusGround;
            }
            return destination;
        }

        /// <summary>
        /// Each frame moves parentTransform one step toward the fixed destination, turns to face it
        /// and toggles the waddle every 5th frame. It ends only when positionUpdate reports
        /// arrival, checked after the yield, or when stopped from outside, and it resets posture
        /// before calling cb.
        /// </summary>
        private IEnumerator corMoveToPos(Vector3 destinationPos, System.Action cb)
        {
            bool isReached = false;

            int changeScaleInterval = 0;
            while (true)
            {
                Vector3 addVec = destinationPos - parentTransform.position;
                positionUpdate(addVec, RandMoveReachRadius, () =>
                {
                    isReached = true;

                });

                mTransform.LookAt(destinationPos);

                changeScaleInterval++;

                if (changeScaleInterval % 5 == 0)
                {
                    changeScale();
                }

                yield return null;

                if (isReached)
                {
                    resetPosture();

                    cb();
                    yield break;
                }
            }
        }

        /// <summary>
        /// Same loop as corMoveToPos, except that it moves the rigidbody position through
        /// positionForceUpdate and waddles every 2nd frame instead of every 5th.
        /// </summary>
        private IEnumerator corForceMoveToPos(Vector3 destinationPos, System.Action cb)
        {
            bool isReached = false;

            int changeScaleInterval = 0;
            while (true)
            {
                Vector3 addVec = destinationPos - parentTransform.position;
                positionForceUpdate(addVec, RandMoveReachRadius, () =>
                {
                    isReached = true;

                });

                mTransform.LookAt(destinationPos);

                changeScaleInterval++;

                if (changeScaleInterval % 2 == 0)
                {
                    changeScale();
                }

                yield return null;

                if (isReached)
                {
                    resetPosture();

                    cb();
                    yield break;
                }
            }
        }

        /// <summary>
        /// Unlike randomMove it stops the old action itself. production's stun callback relies on
        /// this when it sends a full penguin to sleep.
        /// </summary>
        private void sleep()
        {
            this.curBehaviorType = BehaviorType.Sleep;

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(corSleep(() =>
            {
                curBehaviorType = BehaviorType.Stop;            
            }));
        }

        /// <summary>
        /// Waits 3 s, then repeats the Sleep emotion every 3 s until a draw above 0.96 ends the
        /// loop, then waits 3 s more. With a uniform draw that is on average 25 emotions and about
        /// 78 s, computed as 3 s per emotion plus the final 3 s.
        /// </summary>
        private IEnumerator corSleep(System.Action cb)
        {
            var wait = new WaitForSeconds(3f);
            yield return wait;
            while (true)
            {
                this.myEmotion.ShowEmotion(PenguinEmotion.Type.Sleep, 1, PenguinEmotion.DispTime.Mid, PenguinEmotion.BoundSpeed.Slow);
                if (RandomManager.Instance.FloatRandomRange(0f, 1f) > 0.96f)
                {
                    break;
                }
                yield return wait;
            }
            yield return wait;
            cb();
        }

        /// <summary>
        /// The first 60 frames are an on-the-spot wind-up that toggles scale every 3rd frame. Only
        /// then is the direction measured and one push applied. For an attack the destination is
        /// the target's position when the attack began, not where it is after the wind-up.
        /// </summary>
        private IEnumerator corSkateToPos(Vector3 destinationPos, bool isStrong, System.Action cb)
        {

            int calcVelocityInterval;
            Vector3 addVec;
            Vector3 addForce;
            for (calcVelocityInterval = 0; calcVelocityInterval < 60; calcVelocityInterval++)
            {

                if (calcVelocityInterval % 3 == 0)
                {
                    changeScale();
                }

                yield return null;
            }

            addVec = destinationPos - parentTransform.position;
            mTransform.LookAt(destinationPos);
            addForce = !isStrong ? addVec.normalized * RandomManager.Instance.FloatRandomRange(CoefAddForceMin, CoefAddForceMax) : addVec.normalized * CoefAddForceStg;
            rigidBody.AddForce(addForce);

            yield return new WaitForSeconds(RandomManager.Instance.FloatRandomRange(SkateDurMin, SkateDurMax));

            resetPosture();

            cb();
        }

        /// <summary>
        /// Called for every penguin contact, but it acts only while this penguin is skating,
        /// attacking or stunned. A skate passes its velocity to the other penguin as a hit-away,
        /// and an attack passes velocity, own Id and hate Id. When stunned, it only stops its own
        /// action and resets.
        /// </summary>
        void hitAway(GameObject obj)
        {
            bool judgeFlag = false;
            if (curBehaviorType == BehaviorType.RandomSkate)
            {
                judgeFlag = true;
            }
            if (curBehaviorType == BehaviorType.AttackOtherPen)
            {
                judgeFlag = true;
            }
            if (curBehaviorType == BehaviorType.Stan)
            {
                judgeFlag = true;
            }

            if (!judgeFlag)
            {
                return;
            }

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }

            Penguin pen = obj.GetComponent<Penguin>();
            if (curBehaviorType == BehaviorType.RandomSkate)
            {
                pen.OnReceiveHitAway(rigidBody.velocity);
            }
            else if (curBehaviorType == BehaviorType.AttackOtherPen)
            {
                pen.OnReceiveAttack(rigidBody.velocity,myParam.id, myParam.hatePenId);
                // After a blow, a draw of 0.666 or less drops the hate, so about two attacks in
                // three end the feud. hatePenIdList keeps the old entries.
                if(RandomManager.Instance.FloatRandomRange(0f,1f) <=0.666f)
                {
                    myParam.hatePenId = -1;
                }
            }

            // Leaving the state at Stop lets awareBodyTouch, which collisionEnter calls right
            // after this, react to the same contact.
            resetPosture();
            curBehaviorType = BehaviorType.Stop;
            return;
        }

        /// <summary>
        /// Following distance. Pursuit stops once the target is nearer than this, PursueReady
        /// restarts pursuit beyond it plus 0.66, and awareOtherLike also searches within it. Init
        /// sets the value per type.
        /// </summary>
        float RPursue = 4f;
        /// <summary>
        /// awareOther skips penguins nearer than this, so it never picks a target it is almost
        /// touching.
        /// </summary>
        const float DistCanMoveToOther = 3.4f;

        /// <summary>
        /// likePoint thresholds: at 3 a finished look becomes a pursuit, and at 6 an arrival
        /// becomes an approach for contact.
        /// </summary>
        const int LikePursuePt = 3;
        const int TokimekiBodyTouchPt = 6;

        /// <summary>
        /// Search radii for the like and the hate, and arrival distances for dead penguins and
        /// attractors. RAttack is the distance below which a hated penguin is avoided rather than
        /// attacked.
        /// </summary>
        const float RLikePen = 10f;
        const float RDeadPen = 5f;
        const float RHatePen = 6f;
        const float RAttack = 3f;
        const float RAttractor = 4f;

        /// <summary>
        /// Only Stop, RandomMove and RandomSkate accept a hit, so every busier state ignores it.
        /// resetPosture zeroes velocity before the addition, so the result equals the hit velocity.
        /// Setting RandomSkate means this penguin, while sliding, knocks others through hitAway in
        /// turn, until the 3 s stun callback returns it to Stop.
        /// </summary>
        public void ReceiveHitAway(Vector3 hitVelocity)
        {
            bool judgeFlag = false;
            if (curBehaviorType == BehaviorType.Stop)
            {
                judgeFlag = true;
            }
            if (curBehaviorType == BehaviorType.RandomMove)
            {
                judgeFlag = true;
            }
            if (curBehaviorType == BehaviorType.RandomSkate)
            {
                judgeFlag = true;
            }

            if (!judgeFlag)
            {
                return;
            }

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            resetPosture();
            this.curBehaviorType = BehaviorType.RandomSkate;
            rigidBody.velocity += hitVelocity;

            actionRoutine = StartCoroutine(corStan(DurStan, () =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// Pauses, then resets posture and runs cb. It ends stuns, the pause after production, and
        /// the rests after reaching an attractor or a dead penguin.
        /// </summary>
        private IEnumerator corStan(float durStan, System.Action cb)
        {
            yield return new WaitForSeconds(durStan);

            resetPosture();
            cb();
        }

        //vecの距離がreachRadius以下で脱出する
        private void positionUpdate(Vector3 desiredVec, float reachRadius, System.Action cb, float rate = 1f)
        {
            // Moves a fixed CoeMoveVel times rate on every call, whatever the distance. Arrival is
            // judged on the distance before this step with a strict less-than, so the final step
            // is still taken. A reachRadius of 0, the default in moveToTarget, can never report
            // arrival, so those walks end only through a collision handler or a stop. A zero
            // vector normalizes to zero and does not move.
            Vector3 moveVec = desiredVec.normalized * CoeMoveVel * rate;
            //自由落下でyが動くのはしょうがない
            parentTransform.position += moveVec;

            if (desiredVec.magnitude < reachRadius)
            {
                cb();
            }
        }

        private void positionForceUpdate(Vector3 desiredVec, float reachRadius, System.Action cb)
        {
            // Moves the rigidbody position rather than parentTransform, and clears velocity first,
            // so each frame's step is the only motion.
            Vector3 moveVec = desiredVec.normalized * CoeMoveVel * 1f;
            //自由落下でyが動くのはしょうがない
            rigidBody.velocity = Vector3.zero;
            rigidBody.position = rigidBody.position + moveVec;

            if (desiredVec.magnitude < reachRadius)
            {
                cb();
            }
        }

        //歩いてるとき
        private void changeScale()
        {
            // Toggles between the rest scale and a squashed walk scale using exact float equality
            // with the rest height, so any other height, such as one left mid-bounce, goes back to
            // rest. The squash is built from fixed values, not from myScale: a rest scale of (1.2,
            // 1.2, 1.2) alternates with (1, 0.8, 1).
            float oriY = myScale.y;

            if (mTransform.localScale.y == oriY)
            {
                Vector3 walkScale = Vector3.right + Vector3.up * WalkScaleY + Vector3.forward;
                mTransform.localScale = walkScale;
            }
            else
            {
                mTransform.localScale = myScale;
            }
        }

        /// <summary>
        /// In-place bounce for boundCount frames with a scale toggle every 3rd frame, then cb.
        /// Production and Unchi use 30 frames and small production uses 20.
        /// </summary>
        private IEnumerator corBound(System.Action cb, int boundCount = 60)
        {
            for (int calcVelocityInterval = 0; calcVelocityInterval < boundCount; calcVelocityInterval++)
            {

                if (calcVelocityInterval % 3 == 0)
                {
                    changeScale();
                }

                yield return null;
            }

            cb();
        }

        /// <summary>
        /// Every 0.1 s calls avoidFall unless the penguin is pursuing a liked penguin or already
        /// retreating. The empty first branch is that exclusion, and avoidFall itself returns while
        /// the penguin is within RDanger.
        /// </summary>
        private IEnumerator corCheckImportantBehaviorSeq()
        {
            var wait = new WaitForSeconds(CheckIntervalImportant);
            while (true)
            {
                //common
                if (curBehaviorType == BehaviorType.PursueLikePen ||
                    curBehaviorType == BehaviorType.AvoidFall)
                {
                }
                else if (curBehaviorType != BehaviorType.AvoidFall)
                {
                    avoidFall();
                }
                yield return wait;
            }
        }

        /// <summary>
        /// The random first delay of 0 to 3 s spreads the ticks of different penguins apart. Each
        /// tick lowers the cooldown and, unless the penguin is retreating or stunned, re-checks a
        /// running pursuit or attractor walk. If the state is not one of the busy ones listed next,
        /// it then tries the reactions from highest to lowest priority until one changes the state.
        /// </summary>
        private IEnumerator corCheckBehaviorSequence()
        {
            yield return new WaitForSeconds(RandomManager.Instance.FloatRandomRange(0f, 3f));

            var wait = new WaitForSeconds(CheckInterval);
            while (true)
            {
                //最初の処理
                if (this.myType == PoolDefine.PooledObjType.Egg)
                {
                    // The loop ends for eggs, so they keep only the fast loop's edge check.
                    yield break;
                }
                if (this.receiveRestricter > 0)
                {
                    this.receiveRestricter -= 1;
                }

                //common
                if (curBehaviorType == BehaviorType.AvoidFall)
                {
                }
                else if (curBehaviorType == BehaviorType.Stan)
                {
                }
                else
                {
                    if (curBehaviorType == BehaviorType.PursueReady)
                    {
                        // While waiting near its like, the penguin keeps facing it and resumes
                        // pursuit if it has drifted away.
                        checkTargetPenTran();
                    }
                    if(curBehaviorType == BehaviorType.MoveToAttractor)
                    {
                        // An attractor walk is abandoned as soon as no attractor is left within
                        // the search radius.
                        checkAwareNoAttractor();
                    }
                    // The empty branches from here on are busy states: each is ended by its own
                    // coroutine or handler, and the tick does nothing while one is active.
                    // RandomMove, Sleep and the short Aware states fall through to the checks
                    // below.
                    if (curBehaviorType == BehaviorType.MoveToMeal)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.MoveToOther)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.Production)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.ProductionStan)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.Unchi)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.AwareBodyTouch)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.LookLikePen)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.PursueLikePen)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.PursueReady)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.AwareOtherLike)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.AwareHatePen)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.RandomSkate)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.AttackOtherPen)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.BrokenHeart)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.PursuePartner)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.PartnerLostStan)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.RandomProduction)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.GoToDeadPen)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.TouchBound)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.AwareAttractor)
                    {
                    }
                    else if (curBehaviorType == BehaviorType.MoveToAttractor)
                    {
                    }
                    else
                    {
                        //死骸 > プロダクション > 好きな相手 > 嫌いな相手
                        if (curBehaviorType != BehaviorType.AwareDeadPen)
                        {
                            // A walk or a sleep can be cut short here by a dead penguin, a meal or
                            // an attractor, because each of those starters stops the current
                            // action before moving.
                            awareDeadPen();
                        }
                        if (curBehaviorType == BehaviorType.AwareDeadPen)
                        {
                            goToDeadPen();
                        }
                        else
                        {
                            if (curBehaviorType != BehaviorType.AwareMeal)
                            {
                                awareMeal();
                            }
                            if (curBehaviorType == BehaviorType.AwareMeal)
                            {
                                // Walks with arrival radius 0, so the move ends when eat fires on
                                // contact. Any meal touched while in MoveToMeal is eaten, not only
                                // the one chosen, or the walk is cancelled if the target is lost.
                                moveToTarget(BehaviorType.MoveToMeal);
                            }
                            else
                            {
                                if(curBehaviorType != BehaviorType.AwareAttractor)
                                {
                                    awareAttractor();
                                }
                                if(curBehaviorType == BehaviorType.AwareAttractor)
                                {
                                    goToAttractor();
                                }
                                else
                                {
                                    // Sleep blocks everything below but not the three checks
                                    // above.
                                    if (curBehaviorType == BehaviorType.Sleep)
                                    {
                                    }
                                    else
                                    {
                                        if (this.curBehaviorType != BehaviorType.AwareOtherLike)
                                        {
                                            // If a penguin that likes this one is nearby and the
                                            // state becomes AwareOtherLike, the rest of this tick
                                            // is skipped.
                                            awareOtherLike();
                                        }
                                        if (this.curBehaviorType == BehaviorType.AwareOtherLike)
                                        {
                                        }
                                        else
                                        {
                                            if (this.curBehaviorType != BehaviorType.Unchi)
                                            {
                                                // Unchi is tried before production. Both read only
                                                // the head of stomachList, so at most one of them
                                                // can match on a given tick.
                                                prepareUnchi();
                                            }
                                            if (this.curBehaviorType == BehaviorType.Unchi)
                                            {
                                                //すでに開始済み
                                            }
                                            else
                                            {
                                                if (this.curBehaviorType != BehaviorType.Production)
                                                {
                                                    prepareProduction();
                                                }
                                                if (this.curBehaviorType == BehaviorType.Production)
                                                {
                                                    //すでに開始済み
                                                }
                                                else
                                                {
                                                    //好きな相手の存在を知覚したら見つめて追尾
                                                    if (curBehaviorType != BehaviorType.LookLikePen)
                                                    {
                                                        // With a like and no partner, seeing the like nearby
                                                        // starts a look, which blocks the lower checks for
                                                        // this tick.
                                                        lookLikePen();
                                                    }

                                                    if (this.curBehaviorType == BehaviorType.LookLikePen)
                                                    {
                                                        //すでに開始済み
                                                    }
                                                    else
                                                    {
                                                        if (this.curBehaviorType != BehaviorType.AwareHatePen)
                                                        {
                                                            // A known hate within range either starts an attack
                                                            // or sends the penguin walking away. Either way the
                                                            // state is no longer Stop, so the idle branch below
                                                            // does nothing this tick.
                                                            awareHatePen();
                                                        }
                                                        if (this.curBehaviorType == BehaviorType.AwareHatePen)
                                                        {
                                                            //すでに開始済み
                                                        }
                                                        else
                                                        {
                                                            //パートナーがいるか否か
                                                            if (myParam.partnerId != -1)
                                                            {
                                                                // With a partner, this may start PursuePartner or
                                                                // PartnerLostStan, both of which skip the idle
                                                                // branch. A partner within RPursue leaves the state
                                                                // as it was.
                                                                checkPartnerPenTran();
                                                            }
                                                            if (this.curBehaviorType == BehaviorType.PursuePartner)
                                                            {
                                                                //すでに開始済み
                                                            }
                                                            else if (this.curBehaviorType == BehaviorType.PartnerLostStan)
                                                            {

                                                            }
                                                            else
                                                            {
                                                                // Only a fully idle penguin starts new random
                                                                // activity; a walking penguin lands in the empty
                                                                // branch below.
                                                                if (this.curBehaviorType == BehaviorType.Stop)
                                                                {
                                                                    // 他のペンギンに興味を持ったら近づいて繁殖
                                                                    awareOther();
                                                                    if (this.curBehaviorType == BehaviorType.AwareOther)
                                                                    {
                                                                        // The target is approached with arrival radius 0, so
                                                                        // the walk ends through reproduction on contact or
                                                                        // when the target disappears.
                                                                        moveToTarget(BehaviorType.MoveToOther);
                                                                    }
                                                                    else
                                                                    {
                                                                        doNormalBehavior();
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    //行動中
                                                                }
                                                            }

                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }

                yield return wait;

            }

        }

        /// <summary>
        /// A Stop result starts nothing, and the penguin stays idle until the next tick.
        /// </summary>
        private void doNormalBehavior()
        {
            BehaviorType type = getRandomNormalBehaviorType();

            switch (type)
            {
                case BehaviorType.Stop:

                    break;
                case BehaviorType.RandomMove:
                    randomMove();
                    break;
                case BehaviorType.RandomSkate:
                    randomSkate();
                    break;
                case BehaviorType.RandomProduction:
                    prepareSmallProduction();
                    break;
                case BehaviorType.Sleep:
                    sleep();
                    break;
            }

        }

        /// <summary>
        /// One draw decides every case, checked in order. Example: full and a draw of 0.1 gives
        /// Sleep; daytime, not full, and the same draw gives Stop; 0.98 gives RandomSkate, 0.8
        /// RandomProduction, and 0.5 RandomMove. For a uniform draw in daytime when not full, Stop
        /// is about 47% and Sleep 0%. When full or at night, Sleep is 22% and Stop about 25%.
        /// </summary>
        private BehaviorType getRandomNormalBehaviorType()
        {
            float rand = RandomManager.Instance.FloatRandomRange(0f, 1f);
            if (fillPoint == fillPointMax && rand < 0.22f)
            {
                return BehaviorType.Sleep;
            }
            if (!OneDayTimeManager.Instance.IsDay() && rand < 0.22f)
            {
                return BehaviorType.Sleep;
            }
            if (rand > 0.9666f)
            {
                return BehaviorType.RandomSkate;
            }
            if (rand > 0.7777f)
            {
                return BehaviorType.RandomProduction;
            }
            if (rand > 0.4666f)
            {
                return BehaviorType.RandomMove;
            }

            return BehaviorType.Stop;
        }

        /// <summary>
        /// cbDie runs before the parent object is deactivated, so the receiver still sees it
        /// active.
        /// </summary>
        void die(bool isRemainGhost)
        {
            StopCorBehavior();
            cbDie(isRemainGhost);
            this.parentTransform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Tags decide the reaction: touching the bottom plane kills with no ghost, and a meal goes
        /// to eat, which only acts while heading for a meal. For another penguin, four handlers run
        /// in order. hitAway can drop the state to Stop, which lets awareBodyTouch respond to the
        /// same contact. reproduction and bodyTouch need MoveToOther and GoToLikePen, which the
        /// touch reactions do not produce.
        /// </summary>
        private void collisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == TagBottomPlane)
            {
                die(false);
            }

            if (collision.gameObject.tag == TagMeal)
            {
                eat(collision.gameObject);
            }

            if (collision.gameObject.tag == TagPenguin)
            {
                if (myType == PoolDefine.PooledObjType.Egg)
                {
                    return;
                }

                GameObject obj = collision.gameObject;
                hitAway(obj);
                reproduction(obj);
                awareBodyTouch(obj);
                bodyTouch(obj);
            }
        }

        /// <summary>
        /// Shifts 1 by the ObjectLayer value, taken as a layer index, to mask a single layer; index
        /// 9 gives 512. On the penguin layer the results include the searcher itself, so several
        /// callers treat a single result as nobody else being there.
        /// </summary>
        private Collider[] getAroundCols(Vector3 centerPos, float radius, ObjectLayer objLayer)
        {
            int layerMask = 1 << (int)objLayer;
            return Physics.OverlapSphere(centerPos, radius, layerMask);
        }

        /// <summary>
        /// Targets curTargetObj, so callers must set it first; any running action is stopped.
        /// </summary>
        private void moveToTarget(BehaviorType behaviorType, float reachRadius = 0f, System.Action cb = null)
        {
            curBehaviorType = behaviorType;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(this.corMoveToCurTarget(reachRadius, cb));
        }

        /// <summary>
        /// The target transform is read once at the start, so curTargetObj must exist when this
        /// begins. Each frame aims at the target's x and z with y set to 0, steps with
        /// positionUpdate and waddles every 2nd frame. A destroyed target cancels the action to
        /// Stop and ends the loop.
        /// </summary>
        private IEnumerator corMoveToCurTarget(float reachRadius, System.Action cb)
        {
            bool isReached = false;

            int changeScaleInterval = 0;
            Transform targetTran = this.curTargetObj.transform;
            Vector3 dstVec = Vector3.zero;
            Vector3 addVec = Vector3.zero;
            while (true)
            {
                if (curTargetObj == null)
                {
                    cancelActionRoutine();
                    break;
                }
                if (!curTargetObj.activeSelf)
                {
                    cancelActionRoutine();
                }
                dstVec.x = targetTran.position.x;
                dstVec.y = 0f;
                dstVec.z = targetTran.position.z;
                addVec = dstVec - parentTransform.position;
                positionUpdate(addVec, reachRadius, () =>
                {
                    isReached = true;

                });

                mTransform.LookAt(dstVec);

                changeScaleInterval++;

                if (changeScaleInterval % 2 == 0)
                {
                    changeScale();
                }

                yield return null;

                if (isReached)
                {
                    resetPosture();
                    if (cb != null)
                    {
                        cb();
                    }
                    yield break;
                }
            }
        }

        /// <summary>
        /// Called from inside the target-following coroutines when their target disappears. It
        /// stops the stored action, idles and restores posture.
        /// </summary>
        void cancelActionRoutine()
        {
            StopCoroutine(actionRoutine);
            curBehaviorType = BehaviorType.Stop;
            resetPosture();
        }

        /// <summary>
        /// Full penguins ignore meals. The loop takes only the first collider OverlapSphere
        /// returns, whose order is not by distance, shows the emotion once and stores that meal as
        /// the target.
        /// </summary>
        private void awareMeal()
        {
            if (fillPoint >= fillPointMax)
            {
                return;
            }

            Collider[] cols = getAroundCols(parentTransform.position, AwareMealRadius, ObjectLayer.Meal);
            foreach (Collider col in cols)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.AwareNormal, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                curBehaviorType = BehaviorType.AwareMeal;
                curTargetObj = col.gameObject;

                return;
            }
        }

        /// <summary>
        /// A meal touched outside MoveToMeal only resets posture and stays active. Otherwise a draw
        /// of 0.78 or less queues a production entry and raises fillPoint, and a larger draw queues
        /// an Unchi entry. Example: fillPoint 2 and a draw of 0.5 queues true and reaches 3, which
        /// stamps the meal time; a draw of 0.9 queues false and leaves 2.
        /// </summary>
        private void eat(GameObject mealObj)
        {
            if (curBehaviorType != BehaviorType.MoveToMeal)
            {
                resetPosture();
                return;
            }

            SoundManager.Instance.PlaySe(SoundSeDefine.SE.Paku);
            curBehaviorType = BehaviorType.Stop;
            myEmotion.ShowEmotion(PenguinEmotion.Type.Happy, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);

            float randomUnchi = RandomManager.Instance.FloatRandomRange(0f, 1f);
            bool isStomachProduction = randomUnchi <= 0.78;
            stomachList.Add(isStomachProduction);

            if (isStomachProduction)
            {
                fillPoint++;
            }

            if (fillPoint == fillPointSave)
            {
                saveEatTime();
            }

            // The action stopped here is the walk toward the meal, since eating only proceeds from
            // MoveToMeal.
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            else
            {
                Debug.LogError("処理中のコルーチンが存在するはずだがnull");
            }
            resetPosture();

            // Deactivated rather than destroyed. Other penguins following it see it inactive and
            // cancel their walk.
            mealObj.SetActive(false);
        }

        private void awareBodyTouch(GameObject penObj)
        {
            if (receiveRestricter > 0)
            {
                return;
            }
            if (curBehaviorType != BehaviorType.Stop)
            {
                return;
            }


            Collider[] cols = getAroundCols(parentTransform.position, 3f, ObjectLayer.Penguin);
            int touchedNum = cols.Length;
            if (touchedNum > 2)
            {
                return;
            }

            Penguin pen = penObj.GetComponent<Penguin>();
            //自分の性別と相手の性別が同じならば何もしない
            if (pen.OwnData.IsMale == myParam.isMale)
            {
                return;
            }

            if (pen.CurBehaviorType == BehaviorType.RandomSkate)
            {
                return;
            }

            if (pen.OwnData.LikePenId == -1 && myParam.likePenId == -1)
            {

                bodyTouchTokimeki(pen);

            }
            else if (pen.OwnData.LikePenId == myParam.id && myParam.likePenId == -1)
            {
                //あっち好意、こっち興味なし
                if (RandomManager.Instance.FloatRandomRange(0f, 1f) > 0.666)
                {
                    bodyTouchTokimeki(pen);
                }
                else
                {
                    //ちょっとした意地悪心で与える
                    bodyTouchHate(pen);
                }
            }
            else if (pen.OwnData.LikePenId == -1 && myParam.likePenId != -1)
            {
                float random = RandomManager.Instance.FloatRandomRange(0f, 1f);
                //好みを持っている人間に対する好意　ときめききやすい
                if (random > 0.666)
                {
                    bodyTouchTokimeki(pen);
                }
                else
                {
                    //ときめかない
                    curBehaviorType = BehaviorType.Stop;
                }
            }
            else if (pen.OwnData.LikePenId == myParam.id && myParam.likePenId == pen.OwnData.Id)
            {
                //それぞれの好きな相手がお互いだった場合
                bodyTouchPartner(pen);
            }

            return;
        }

        /// <summary>
        /// Pushes the other's Id once; it becomes the like only if it equals the previous newest
        /// entry. Example: [5,-1,-1,-1] touched by 5 gives [5,5,-1,-1], a match, so likePenId
        /// becomes 5; touched by 7 it gives [7,5,-1,-1], no match. If the other already likes this
        /// one, a partnership forms at once. Then a 2-tick cooldown and a look of 30 or 5 steps.
        /// </summary>
        void bodyTouchTokimeki(Penguin pen)
        {
            curBehaviorType = BehaviorType.AwareBodyTouch;
            myEmotion.ShowEmotion(PenguinEmotion.Type.AwareDouble, 1, PenguinEmotion.DispTime.Long, PenguinEmotion.BoundSpeed.Normal);

            bool isTokimeki = addPenIdToList(tokimekiPenIdList, TokimekiIdLength, pen.OwnData.Id, 1);
            if (isTokimeki)
            {
                myParam.likePenId = tokimekiPenIdList[0];
                if (pen.OwnData.LikePenId == myParam.id)
                {
                    MadePartner(pen);
                }
                cbParamUpdate(myParam);
            }

            receiveRestricter += 2;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(corLookOther(pen, isTokimeki,() =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// Writes both sides: each partnerId and likePenId point at the other, and any hate between
        /// the two is cleared. The other penguin is resynced through SyncParam here; this side's
        /// changes go out when bodyTouchTokimeki calls cbParamUpdate right after.
        /// </summary>
        void MadePartner(Penguin pen)
        {
            Debug.Log("パートナー成立");
            this.myParam.partnerId = pen.OwnData.Id;
            pen.OwnData.PartnerId = myParam.id;
            if(myParam.likePenId != pen.OwnData.Id)
            {
                myParam.likePenId = pen.OwnData.Id;
            }
            if (pen.OwnData.LikePenId != myParam.id)
            {
                pen.OwnData.LikePenId = myParam.id;
            }

            if(myParam.hatePenId == pen.OwnData.Id)
            {
                myParam.hatePenId = -1;
            }
            if (pen.OwnData.HatePenId == myParam.id)
            {
                pen.OwnData.HatePenId = -1;
            }
            pen.SyncParam();
        }

        /// <summary>
        /// Same repeat rule on the three-entry hate history: a second angry contact in a row with
        /// the same penguin makes it the hate. If that penguin was the like, the like history is
        /// refilled with -1 and likePenId cleared. It ends by walking off with a short random move.
        /// </summary>
        void bodyTouchHate(Penguin pen)
        {
            curBehaviorType = BehaviorType.AwareBodyTouch;
            myEmotion.ShowEmotion(PenguinEmotion.Type.Angry, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);

            bool wasHate = addPenIdToList(hatePenIdList, HateIdLength, pen.OwnData.Id, 1);
            if (wasHate)
            {
                myParam.hatePenId = hatePenIdList[0];
                if (myParam.likePenId == myParam.hatePenId)
                {
                    addPenIdToList(tokimekiPenIdList, TokimekiIdLength, -1, TokimekiIdLength);
                    myParam.likePenId = -1;
                }
                cbParamUpdate(myParam);
            }

            receiveRestricter += 2;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            randomMove(false);
        }

        /// <summary>
        /// Faces the partner and returns to Stop at once. No cooldown is added, unlike the other
        /// two touch reactions.
        /// </summary>
        void bodyTouchPartner(Penguin pen)
        {
            //いつもの「えへへ」振る
            myEmotion.ShowEmotion(PenguinEmotion.Type.Shy, 1, PenguinEmotion.DispTime.Mid, PenguinEmotion.BoundSpeed.Normal);
            mTransform.LookAt(pen.transform.position);
            curBehaviorType = BehaviorType.Stop;
        }

        /// <summary>
        /// Runs only with a like and no partner, and only when the liked Id is found within
        /// RLikePen. Each look adds one likePoint, and a look that finishes at 3 or more turns into
        /// pursuit. Example: first look gives 1 and back to Stop, third look gives 3 and then
        /// PursueLikePen.
        /// </summary>
        void lookLikePen()
        {
            if(myParam.partnerId != -1)
            {
                return;
            }

            if (myParam.likePenId == -1)
            {
                return;
            }

            Collider[] cols = getAroundCols(parentTransform.position, RLikePen, ObjectLayer.Penguin);
            if (cols.Length == 1)
            {
                return;
            }

            Penguin pen = null;
            foreach (Collider col in cols)
            {
                Transform colTran = col.transform;
                var detectedPen = colTran.GetComponent<Penguin>();
                if(detectedPen.OwnData.Id == myParam.likePenId)
                {
                    pen = detectedPen;
                    break;
                }          
            }

            if(pen == null)
            {
                return;
            }

            curBehaviorType = BehaviorType.LookLikePen;
            myEmotion.ShowEmotion(PenguinEmotion.Type.Like, 4, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
            likePoint += 1;

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(corLookOther(pen,true, () =>
            {

                if (likePoint >= LikePursuePt)
                {
                    pursueOther(pen.gameObject, BehaviorType.PursueLikePen);
                }
                else
                {
                    curBehaviorType = BehaviorType.Stop;
                }
            }));
        }

        /// <summary>
        /// Turns toward the other every 0.2 s for 30 steps, about 6 s, or 5 steps, about 1 s. It
        /// stops early if the other is destroyed or deactivated, and cb runs in every case.
        /// </summary>
        private IEnumerator corLookOther(Penguin otherPen, bool isLong, System.Action cb)
        {
            var wait = new WaitForSeconds(0.2f);
            int loopCount = isLong ? 30 : 5;

            for (int i = 0; i < loopCount; i++)
            {
                if (otherPen != null)
                {
                    if (otherPen.gameObject.activeSelf)
                    {
                        mTransform.LookAt(otherPen.transform.position);
                        yield return wait;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            cb();
        }

        /// <summary>
        /// Walks until within RPursue, and each arrival adds a likePoint. A partner chase ends in
        /// Stop with a shy look. A like chase waits in PursueReady until likePoint reaches 6, then
        /// goes in for contact. Example: after three looks, arrivals raise likePoint to 4 and 5,
        /// and the third arrival, at 6, calls goToBodyTouch.
        /// </summary>
        void pursueOther(GameObject penObj, BehaviorType bType)
        {
            curTargetObj = penObj;
            moveToTarget(bType, RPursue, () =>
            {
                likePoint++;
                if (bType == BehaviorType.PursuePartner)
                {
                    myEmotion.ShowEmotion(PenguinEmotion.Type.Shy, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                    curBehaviorType = BehaviorType.Stop;
                }
                else
                {
                    if (likePoint >= TokimekiBodyTouchPt)
                    {
                        goToBodyTouch();
                    }
                    else
                    {
                        myEmotion.ShowEmotion(PenguinEmotion.Type.Like, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                        curBehaviorType = BehaviorType.PursueReady;
                    }
                }

            });
        }

        /// <summary>
        /// Walks with arrival radius 0 toward the like, so it ends through bodyTouch on contact or
        /// through cancellation. A missing target drops to Stop instead.
        /// </summary>
        void goToBodyTouch()
        {
            if (curTargetObj == null)
            {
                curBehaviorType = BehaviorType.Stop;
                return;
            }
            if (!curTargetObj.activeSelf)
            {
                curBehaviorType = BehaviorType.Stop;
                return;
            }
            moveToTarget(BehaviorType.GoToLikePen);
        }

        /// <summary>
        /// Contact with the exact target while in GoToLikePen ends the approach in PursueReady.
        /// likePoint stays at 6 or more, so every later arrival in pursueOther goes straight back
        /// to goToBodyTouch.
        /// </summary>
        void bodyTouch(GameObject penObj)
        {
            if (curBehaviorType != BehaviorType.GoToLikePen)
            {
                return;
            }
            if (curTargetObj.GetInstanceID() != penObj.GetInstanceID())
            {
                return;
            }

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            else
            {
                Debug.LogError("処理中のコルーチンが存在するはずだがnull");
            }
            myEmotion.ShowEmotion(PenguinEmotion.Type.Shy, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
            curBehaviorType = BehaviorType.PursueReady;
        }

        /// <summary>
        /// Runs each main tick in PursueReady. It idles if the target is gone; otherwise it faces
        /// the target and restarts pursuit only beyond RPursue + 0.66, which is 4.66 by default or
        /// 5.06 for Penguin03. A target resting just past the stopping distance therefore does not
        /// restart pursuit on every tick.
        /// </summary>
        void checkTargetPenTran()
        {
            if (curTargetObj == null)
            {
                //死んじゃったとか？
                curBehaviorType = BehaviorType.Stop;
                return;
            }
            if (!curTargetObj.activeSelf)
            {
                //死んじゃったとか？
                curBehaviorType = BehaviorType.Stop;
                return;
            }

            mTransform.LookAt(curTargetObj.transform.position);


            if ((parentTransform.position - curTargetObj.transform.position).magnitude > RPursue + 0.66f)
            {
                pursueOther(curTargetObj, BehaviorType.PursueLikePen);
                return;
            }

        }

        /// <summary>
        /// Searches within AwareOtherRadius minus 1, 19 units, only while no partner transform is
        /// cached. Not finding the partner clears partnerId on this side and starts the sad stun. A
        /// cached partner farther than RPursue starts a PursuePartner chase; a nearer one changes
        /// nothing.
        /// </summary>
        void checkPartnerPenTran()
        {
            if(partnerPenTran == null)
            {
                Collider[] cols = getAroundCols(parentTransform.position, AwareOtherRadius - 1f, ObjectLayer.Penguin);
                foreach (Collider col in cols)
                {
                    Transform colTran = col.transform;
                    var detectedPen = colTran.GetComponent<Penguin>();
                    if (detectedPen.OwnData.Id == myParam.partnerId)
                    {
                        partnerPenTran = detectedPen.transform;
                        break;
                    }
                }
            }

            if (partnerPenTran == null)
            {
                //消失
                myParam.partnerId = -1;
                Debug.Log("パートナーを消失");
                curBehaviorType = BehaviorType.PartnerLostStan;
                if (actionRoutine != null) StopCoroutine(actionRoutine);
                actionRoutine = StartCoroutine(corSadStan());

                return;
            }

            if ((parentTransform.position - partnerPenTran.position).magnitude > RPursue)
            {
                pursueOther(partnerPenTran.gameObject, BehaviorType.PursuePartner);
                return;
            }
        }

        /// <summary>
        /// Shows Sad ten times, 13 s apart, so the penguin stays in PartnerLostStan for about 130 s
        /// before idling.
        /// </summary>
        private IEnumerator corSadStan()
        {
            int bunPocheDur = 13;
            int poyopoyoCount = 10;
            var wait = new WaitForSeconds(bunPocheDur);
            for (int i = 0; i < poyopoyoCount; i++)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Sad, 3, PenguinEmotion.DispTime.Long, PenguinEmotion.BoundSpeed.Normal);
                yield return wait;
            }

            curBehaviorType = BehaviorType.Stop;

        }

        /// <summary>
        /// Inserts penId insertCount times at the front and trims to listLength, then reports a
        /// repeat at the front: true only when the first two entries are equal and neither is -1.
        /// Indexing runs up to listLength, so the list must already hold that many entries, as
        /// Init's full-length seeding ensures. Inserting -1 listLength times empties the history to
        /// all -1 and returns false.
        /// </summary>
        private bool addPenIdToList(List<int> list, int listLength, int penId, int insertCount)
        {
            int i;
            for (i = 0; i < insertCount; i++)
            {
                list.Insert(0, penId);
            }
            int removeLength = list.Count - listLength;
            if (removeLength > 0)
            {
                list.RemoveRange(listLength, removeLength);
            }
            bool isMatch = false;
            for (int j = 0; j < listLength; j++)
            {
                if (list[j] == -1)
                {
                    break;
                }
                if (j == 0)
                {
                    continue;
                }
                if (list[j] == list[j - 1])
                {
                    isMatch = true;
                }
                if (!isMatch)
                {
                    break;
                }
            }
            return isMatch;
        }
        /// <summary>
        /// Passes on about one tick in three, when the draw is 0.66 or more, and looks within
        /// RPursue for a penguin whose like is this one. A partner gets only a shy glance and the
        /// state is unchanged. Anyone else gets an angry look if hated, or a puzzled one, for about
        /// 1 s, after which this penguin takes a long random walk away.
        /// </summary>
        private void awareOtherLike()
        {
            float rand = RandomManager.Instance.FloatRandomRange(0, 1f);
            if (rand < 0.66f)
            {
                return;
            }

            Collider[] cols = getAroundCols(parentTransform.position, RPursue, ObjectLayer.Penguin);
            if (cols.Length == 1)
            {
                return;
            }

            Penguin pen = null;
            foreach (Collider col in cols)
            {
                Transform colTran = col.transform;
                var detectedPen = colTran.GetComponent<Penguin>();
                if (myParam.id == detectedPen.OwnData.LikePenId)
                {
                    pen = detectedPen;
                    break;
                }
            }

            if (pen == null)
            {
                return;
            }

            if (myParam.partnerId == pen.OwnData.Id)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Shy, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                mTransform.LookAt(pen.transform.position);
                return;
            }

            curBehaviorType = BehaviorType.AwareOtherLike;
            if (myParam.hatePenId == pen.OwnData.Id)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Angry, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
            }
            else
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Question, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
            }

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(corLookOther(pen,false,() =>
            {
                randomMove(true);
            }));

            return;

        }

        /// <summary>
        /// Passes only when the draw is at most rateReproduction, 1% at first. It takes the first
        /// collider within 20 units that is not this object and is at least 3.4 away, and marks it
        /// as the target; any penguin qualifies.
        /// </summary>
        private void awareOther()
        {
            float rand = RandomManager.Instance.FloatRandomRange(0f, 1f);
            if (rand > rateReproduction)
            {
                return;
            }

            Collider[] cols = getAroundCols(parentTransform.position, AwareOtherRadius, ObjectLayer.Penguin);

            if (cols.Length == 1)
            {
                return;
            }

            foreach (Collider col in cols)
            {

                if (col.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
                {
                    continue;
                }

                //あんまり近すぎるのはいやだ
                if ((col.gameObject.transform.position - parentTransform.position).magnitude < DistCanMoveToOther)
                {
                    continue;
                }

                Debug.Log("興味を示す:" + col.gameObject);
                curBehaviorType = BehaviorType.AwareOther;
                curTargetObj = col.gameObject;

                return;
            }
        }

        /// <summary>
        /// Completes only on contact with the chosen target while in MoveToOther. It idles, hands
        /// the other Penguin to cbReproduction, stops the walk and sets rateReproduction to 0, so
        /// awareOther rarely passes again.
        /// </summary>
        private void reproduction(GameObject penguinObj)
        {
            if (curBehaviorType != BehaviorType.MoveToOther)
            {
                return;
            }

            if (curTargetObj.GetInstanceID() != penguinObj.GetInstanceID())
            {
                return;
            }

            if (curBehaviorType == BehaviorType.Stop)
            {
                return;
            }
            curBehaviorType = BehaviorType.Stop;
            Debug.Log("生殖。");
            Penguin pen = penguinObj.GetComponent<Penguin>();

            cbReproduction(pen);
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            else
            {
                Debug.LogError("処理中のコルーチンが存在するはずだがnull");
            }


            //繁殖確率は減らそう
            rateReproduction = 0f;
            resetPosture();
        }

        /// <summary>
        /// Needs no cooldown and a known hate within RHatePen. A hate nearer than RAttack makes the
        /// penguin walk away; between RAttack and RHatePen it attacks. Example: the enemy at 2
        /// units gives a walk away, at 5 units a charging skate. The angry emotion shows in both
        /// cases.
        /// </summary>
        private void awareHatePen()
        {
            if (receiveRestricter > 0)
            {
                return;
            }
            if (myParam.hatePenId == -1)
            {
                return;
            }
            Collider[] cols = getAroundCols(parentTransform.position, RHatePen, ObjectLayer.Penguin);
            if (cols.Length == 1)
            {
                return;
            }

            Penguin pen = null;
            foreach (Collider col in cols)
            {
                var colTran = col.transform;
                var detectedPen = colTran.GetComponent<Penguin>();
                if (detectedPen.OwnData.Id == myParam.hatePenId)
                {
                    pen = detectedPen;
                    break;
                }
            }

            if (pen == null)
            {
                return;
            }
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }

            myEmotion.ShowEmotion(PenguinEmotion.Type.Angry, 4, PenguinEmotion.DispTime.Long,PenguinEmotion.BoundSpeed.Normal);
            if ((parentTransform.position - pen.transform.position).magnitude < RAttack)
            {
                //とおくへ動く
                randomMove(false);
                return;
            }

            curBehaviorType = BehaviorType.AwareHatePen;
            myEmotion.ShowEmotion(PenguinEmotion.Type.Angry, 4, PenguinEmotion.DispTime.Long, PenguinEmotion.BoundSpeed.Normal);
            attackOther(pen);
        }

        /// <summary>
        /// Adds the 2-tick cooldown and starts a strong skate aimed at where the target stands now.
        /// A hit during the glide is handled by hitAway, which passes the attack on and may drop
        /// the hate.
        /// </summary>
        private void attackOther(Penguin pen)
        {
            receiveRestricter += 2;

            curBehaviorType = BehaviorType.AttackOtherPen;
            Vector3 dest = pen.transform.position;
            actionRoutine = StartCoroutine(corSkateToPos(dest, true, () =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// Only a penguin busy courting reacts; in any other state the attack is ignored. The hit
        /// velocity replaces the current velocity. When the attacker is this penguin's like and
        /// aimed at this penguin, a draw of 0.66 or more breaks the like and gives the 10 s
        /// BrokenHeart stun; otherwise it is a 3 s Stan.
        /// </summary>
        public void ReceiveAttack(Vector3 hitVelocity, int penId, int targetId)
        {
            bool judge = false;
            if (curBehaviorType == BehaviorType.GoToLikePen)
            {
                judge = true;
            }
            if (curBehaviorType == BehaviorType.PursueReady)
            {
                judge = true;
            }
            if (curBehaviorType == BehaviorType.LookLikePen)
            {
                judge = true;
            }
            if (!judge)
            {
                return;
            }

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            resetPosture();
            curBehaviorType = BehaviorType.Stan;

            float random;
            //失恋ハート
            if (myParam.likePenId == penId && targetId == myParam.id)
            {
                random = RandomManager.Instance.FloatRandomRange(0f, 1f);
                if (random >= 0.66f)
                {
                    curBehaviorType = BehaviorType.BrokenHeart;
                    myParam.likePenId = -1;
                    cbParamUpdate(myParam);
                    myEmotion.ShowEmotion(PenguinEmotion.Type.Sad, 1, PenguinEmotion.DispTime.Long, PenguinEmotion.BoundSpeed.Normal);
                }
                else
                {
                    curBehaviorType = BehaviorType.Stan;
                    myEmotion.ShowEmotion(PenguinEmotion.Type.Sad, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                }
            }

            rigidBody.velocity = hitVelocity;

            float stanDur = curBehaviorType != BehaviorType.BrokenHeart ? DurStan : DurStanBrokenHeart;

            actionRoutine = StartCoroutine(corStan(stanDur, () =>
            {
                curBehaviorType = BehaviorType.Stop;
            }));

        }

        /// <summary>
        /// Like awareMeal, takes the first attractor OverlapSphere returns and stores it as the
        /// target.
        /// </summary>
        private void awareAttractor()
        {
            Collider[] cols = getAroundCols(parentTransform.position, AwareAttractorRadius, ObjectLayer.Attractor);
            if (cols.Length == 0)
            {
                return;
            }

            foreach (Collider col in cols)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.AwareDouble, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                curBehaviorType = BehaviorType.AwareAttractor;
                curTargetObj = col.gameObject;

                return;
            }
        }

        /// <summary>
        /// Walks at 1.4 times normal speed, 0.14 per frame, waddling every 2nd frame, until within
        /// RAttractor. It then pauses in Stan for 0.2 s and idles. checkAwareNoAttractor can end
        /// the walk on a main tick.
        /// </summary>
        private void goToAttractor()
        {
            curBehaviorType = BehaviorType.MoveToAttractor;

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            actionRoutine = StartCoroutine(this.corMoveToCurTargetWithSpace(RAttractor, () =>
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Like, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                if (actionRoutine != null)
                {
                    StopCoroutine(actionRoutine);
                }
                //とくに考えずに体をくっつけるようにする
                curBehaviorType = BehaviorType.Stan;
                actionRoutine = StartCoroutine(corStan(0.2f, () =>
                {
                    curBehaviorType = BehaviorType.Stop;
                }));

            }, 1.4f, 2));

        }

        /// <summary>
        /// If no attractor remains within the search radius, the walk is stopped and the penguin
        /// idles with a puzzled look.
        /// </summary>
        private void checkAwareNoAttractor()
        {
            Collider[] cols = getAroundCols(parentTransform.position, AwareAttractorRadius, ObjectLayer.Attractor);
            if (cols.Length > 0)
            {
                return;
            }

            curBehaviorType = BehaviorType.Stop;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }

            myEmotion.ShowEmotion(PenguinEmotion.Type.Question, 1, PenguinEmotion.DispTime.Mid, PenguinEmotion.BoundSpeed.Normal);
        }

        /// <summary>
        /// Radius 20 on the dead-penguin layer; the first result becomes the target, and this check
        /// has the highest priority in the main loop.
        /// </summary>
        private void awareDeadPen()
        {
            Collider[] cols = getAroundCols(parentTransform.position, AwareDeadPenRadius, ObjectLayer.DeadPen);
            if (cols.Length == 0)
            {
                return;
            }

            foreach (Collider col in cols)
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Sad, 1, PenguinEmotion.DispTime.Short, PenguinEmotion.BoundSpeed.Normal);
                curBehaviorType = BehaviorType.AwareDeadPen;
                curTargetObj = col.gameObject;

                return;
            }
        }

        /// <summary>
        /// Walks at normal speed with a waddle every 4th frame until within RDeadPen, then stays in
        /// Stan for 10 s. Stan blocks every check of the main loop during that time.
        /// </summary>
        private void goToDeadPen()
        {
            curBehaviorType = BehaviorType.GoToDeadPen;

            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }


            actionRoutine = StartCoroutine(this.corMoveToCurTargetWithSpace(RDeadPen, () =>
            {
                myEmotion.ShowEmotion(PenguinEmotion.Type.Sad, 1, PenguinEmotion.DispTime.Mid, PenguinEmotion.BoundSpeed.Normal);
                if (actionRoutine != null)
                {
                    StopCoroutine(actionRoutine);
                }
                curBehaviorType = BehaviorType.Stan;

                float stanDur = 10f;
                actionRoutine = StartCoroutine(corStan(stanDur, () =>
                {
                    curBehaviorType = BehaviorType.Stop;
                }));

            },1f,4));
        }

        /// <summary>
        /// Same loop as corMoveToCurTarget, with a caller-chosen arrival radius, speed multiplier
        /// and waddle period. Example: speedRate 1.4 steps 0.14 per frame, and poyoRate 2 toggles
        /// scale every 2nd frame.
        /// </summary>
        private IEnumerator corMoveToCurTargetWithSpace(float reachRadius, System.Action cb, float speedRate = 1f, int poyoRate = 4)
        {
            bool isReached = false;

            int changeScaleInterval = 0;
            Transform targetTran = this.curTargetObj.transform;
            Vector3 dstVec = Vector3.zero;
            Vector3 addVec = Vector3.zero;
            while (true)
            {
                if (curTargetObj == null)
                {
                    cancelActionRoutine();
                    break;
                }
                if (!curTargetObj.activeSelf)
                {
                    cancelActionRoutine();
                }
                dstVec.x = targetTran.position.x;
                dstVec.y = 0f;
                dstVec.z = targetTran.position.z;
                addVec = dstVec - parentTransform.position;
                positionUpdate(addVec, reachRadius, () =>
                {
                    isReached = true;

                }, speedRate);

                mTransform.LookAt(dstVec);

                changeScaleInterval++;

                if (changeScaleInterval % poyoRate == 0)
                {
                    changeScale();
                }

                yield return null;

                if (isReached)
                {
                    resetPosture();
                    if (cb != null)
                    {
                        cb();
                    }
                    yield break;
                }
            }
        }

        /// <summary>
        /// Eggs ignore it. Otherwise it interrupts any action, stun included, plays the sound and
        /// runs the squash-stretch in TouchBound, which the main loop treats as busy until the
        /// callback idles.
        /// </summary>
        public void BoundByTouch()
        {
            if(myType == PoolDefine.PooledObjType.Egg)
            {
                return;
            }
            SoundManager.Instance.PlaySe(SoundSeDefine.SE.Paku);

            if(actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            curBehaviorType = BehaviorType.TouchBound;
            actionRoutine = StartCoroutine(corTouchBound(()=> 
            {
                curBehaviorType = BehaviorType.Stop;
            }));
        }

        /// <summary>
        /// Twice lowers the height by 0.1 per frame until it is at or below TouchBoundScaleY, then
        /// raises it until it is at least 0.2 above the rest height. Example with rest height 1: it
        /// drops to about 0.7, rises to about 1.2, repeats, and resetPosture restores 1.
        /// </summary>
        private IEnumerator corTouchBound(System.Action cb)
        {
            Vector3 scale = myScale;
            float speed = 0.1f;

            for (int i = 0;i < 2;i++)
            {
                while (scale.y > TouchBoundScaleY)
                {
                    scale.y -= speed;
                    mTransform.localScale = scale;
                    yield return null;
                }
                while (scale.y < myScale.y + 0.2f)
                {
                    scale.y += speed;
                    mTransform.localScale = scale;
                    yield return null;
                }
            }
            resetPosture();
            if(cb != null)
            {
                cb();
            }
        }

        /// <summary>
        /// Stamps the current time and reports the Param; isHungry measures from this stamp.
        /// </summary>
        void saveEatTime()
        {
            myParam.mealGetTime = TimeManager.Instance.Now();
            cbParamUpdate(myParam);
        }

        /// <summary>
        /// Hungry once more than Min15 minutes have passed since the stamp. Init uses it only to
        /// decide whether the penguin starts full.
        /// </summary>
        private bool isHungry()
        {
            int diffMin = TimeManager.Instance.DiffMinutes(myParam.mealGetTime);
            return diffMin > Min15;
        }

        //プロダクションを生成
        private void prepareProduction()
        {
            // Starts a 30-frame bounce when the oldest stomach entry is a production meal, and the
            // bounce's callback produces. An empty stomach or an Unchi entry at the head leaves
            // the state unchanged.
            bool isProductable = true;
            if (stomachList.Count == 0)
            {
                return;
            }
            bool judge = stomachList[0] == isProductable;
            if (!judge)
            {
                return;
            }
            this.curBehaviorType = BehaviorType.Production;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            this.actionRoutine = StartCoroutine(corBound(() =>
            {
                production();
            }, 30));
        }

        /// <summary>
        /// Removes the head only if it is still a production entry, turns to a random heading, and
        /// creates this penguin's product at the mouth facing forward. After a 3 s ProductionStan,
        /// a full penguin with an empty stomach goes to sleep; otherwise it idles.
        /// </summary>
        private void production()
        {
            if (stomachList.Count > 0) if (stomachList[0]) stomachList.RemoveAt(0);
            this.randomLook();

            ProductManager.Instance.CreateProduct(myParam.myProductType, this.mouthTran, mTransform.forward);


            this.curBehaviorType = BehaviorType.ProductionStan;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }

            this.actionRoutine = StartCoroutine(corStan(DurStan, () =>
            {
                bool judge = fillPoint >= fillPointMax && stomachList.Count == 0;
                if (judge)
                {
                    sleep();
                }
                else
                {
                    curBehaviorType = BehaviorType.Stop;
                }
            }));

        }

        //プロダクションを生成
        private void prepareSmallProduction()
        {
            // Reached from the random idle choice and needs no stomach entry: a 20-frame bounce,
            // then a small product.
            this.curBehaviorType = BehaviorType.RandomProduction;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            this.actionRoutine = StartCoroutine(corBound(() =>
            {
                productionSmall();
            },20));
        }
        /// <summary>
        /// The state returns to Stop before the product is created, so no ProductionStan follows a
        /// small production.
        /// </summary>
        private void productionSmall()
        {
            randomLook();
            curBehaviorType = BehaviorType.Stop;
            ProductManager.Instance.CreateSmallProduct(this.mouthTran, mTransform.forward);
        }

        /// <summary>
        /// Replaces the whole rotation with a whole-degree yaw about world up, dropping any tilt.
        /// </summary>
        private void randomLook()
        {
            this.mTransform.rotation = Quaternion.AngleAxis(RandomManager.Instance.IntRandomRange(0, 360), Vector3.up);
        }


        //うんちを生成
        private void prepareUnchi()
        {
            // Counterpart of prepareProduction for a false head entry. The main loop checks this
            // first, so whichever kind sits at the head is the only one that can run.
            if (stomachList.Count == 0)
            {
                return;
            }
            bool judge = !stomachList[0];
            if (!judge)
            {
                return;
            }
            this.curBehaviorType = BehaviorType.Unchi;
            if (actionRoutine != null)
            {
                StopCoroutine(actionRoutine);
            }
            this.actionRoutine = StartCoroutine(corBound(() =>
            {
                putOutUnchi();
            }, 30));
        }

        /// <summary>
        /// Removes a false head, idles, and spawns the Unchi at the hip pointing opposite to the
        /// facing; no stun follows.
        /// </summary>
        private void putOutUnchi()
        {
            if (stomachList.Count > 0) if (!stomachList[0]) stomachList.RemoveAt(0);
            curBehaviorType = BehaviorType.Stop;
            UnchiManager.Instance.CreateUnchi(Unchi.UnchiType.Normal, this.hipTran, -mTransform.forward);
        }

    }

}
