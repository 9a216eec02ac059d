/*
 * Keeps the living penguins in a list, rebuilds them in Init from saved JSON or from a fixed
 * first-game set, and saves the list again after each birth, growth, death and rebirth. Penguins
 * are taken from PoolManager and report back through callbacks handed to Penguin.Init; dead ones
 * go to DeadPenManager as ghosts, and those picked for rebirth return through onRised with the
 * same ID. IDs waiting for rebirth stay in risingIdList, so new IDs and relation checks treat them
 * as in use. cbInitSetHat, cbRemoveHat and cbPenNotActive must be set before Init, which can
 * already call the first two.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;
using CommonBratalia;

namespace HomeScene
{
    /// <summary>
    /// 流氷の上のペンギン達（人口）
    /// 誕生・成長・交配・死・生まれ変わりをまとめて、key_populationに保存する
    /// </summary>
    public class Population : MonoBehaviour
    {
        #region inspector

        [SerializeField] PenguinDataManager penDataMan;
        [SerializeField] PenguinUtil penUtil;
        [SerializeField] PenguinMatPool penMatPool;
        [SerializeField] DeadPenManager deadPenMan;

        #endregion inspector

        /// <summary>
        /// 幽霊が生まれ変わって戻ってくる確率
        /// </summary>
        const float RateReincarnation = 0.5f;
        /// <summary>
        /// 出現させる高さ。少し上から落として着地させる
        /// </summary>
        const float AppearHeight = 1f;
        /// <summary>
        /// 出現範囲の半径
        /// </summary>
        const float AppearRadius = HomeSetting.RadiusGround * 0.6f;
        /// <summary>
        /// 親の後ろに産み落とす距離
        /// </summary>
        const float DistLayEgg = 2f;

        // コールバック
        /// <summary>
        /// 初期化・変形で帽子をかぶせるとき (アイテムID, ペン)
        /// </summary>
        public System.Action<int, Penguin> cbInitSetHat;
        /// <summary>
        /// 帽子を在庫に戻すとき (アイテムID)
        /// </summary>
        public System.Action<int> cbRemoveHat;
        /// <summary>
        /// ペンのオブジェクトが使われなくなるとき
        /// </summary>
        public System.Action<Penguin> cbPenNotActive;

        /// <summary>
        /// ペンギンの数
        /// </summary>
        public int PenguinCount { get { return penguinList.Count; } }
        /// <summary>
        /// 生きているペンギン
        /// </summary>
        public IList<Penguin> PenguinList { get { return penguinList.AsReadOnly(); } }

        /// <summary>
        /// Both managers come from Init, so every other method needs Init to have run first.
        /// </summary>
        PoolManager poolMan;
        PenNameLabelManager penNameLabelMan;
        List<Penguin> penguinList = new List<Penguin>();
        /// <summary>
        /// 生まれ変わりを待つ幽霊のペンID。新しいIDに使わない
        /// </summary>
        List<int> risingIdList = new List<int>();
        /// <summary>
        /// 移住データを保存した後は、今の人口で上書きしない
        /// </summary>
        bool isSaveLocked;

        #region public

        /// <summary>
        /// 保存データから人口を復元する。初回は決まった数のペンギン
        /// </summary>
        public void Init(PoolManager poolMan, PenNameLabelManager penNameLabelMan)
        {
            this.poolMan = poolMan;
            this.penNameLabelMan = penNameLabelMan;
            // onRised is handed over before the loop below, which can already make reborn ghosts.
            deadPenMan.Init(onRised);
            var lvTable = PenguinLvTable.Instance;
            lvTable.Init();

            var penDatas = new List<PenguinData>();
            var json = SaveManager.Instance.LoadString(SaveKeyDefine.KEY_POPULATION);
            // When the load gives an empty string, FixPenCount first-game penguins are made with
            // indexes 0 and up; otherwise the saved array is used.
            if (json == string.Empty)
            {
                for (int i = 0; i < HomeSetting.FixPenCount; i++) { penDatas.Add(penDataMan.LoadFirstGamePenguinData(i)); }
            }
            else
            {
                penDatas.AddRange(JsonUtility.FromJson<PopulationData>(json).PenguinDatas);
            }

            // 留守の間に亡くなったペンギンは幽霊になる
            var livingDatas = new List<PenguinData>();
            foreach (var penData in penDatas)
            {
                // A penguin counts as dead if its lifespan from CreatedTime ran out or if it went
                // hungry since MealGetTime.
                if (isDeadData(penData, penData.RestoreDnaElement()))
                {
                    // The hat goes back to stock and ItemId becomes -1 before the ghost is left at
                    // a random spot, where leaveGhost may add the ID to risingIdList.
                    cbRemoveHat(penData.ItemId);
                    penData.ItemId = -1;
                    leaveGhost(penData, randomPos());
                }
                else
                {
                    livingDatas.Add(penData);
                }
            }

            // いなくなった相手への好き・嫌い・パートナーは外す
            var ids = livingDatas.Select(d => d.Id).Concat(risingIdList).ToList();
            foreach (var penData in livingDatas)
            {
                if (!ids.Contains(penData.LikePenId)) { penData.LikePenId = -1; }
                if (!ids.Contains(penData.HatePenId)) { penData.HatePenId = -1; }
                if (!ids.Contains(penData.PartnerId)) { penData.PartnerId = -1; }
                // The false means penguins loaded here appear without a fade.
                createPen(penData, randomPos(), randomRot(), false);
            }
            // The level table is checked with every loaded entry whose ID is living or waiting for
            // rebirth.
            lvTable.CheckNotExistPenId(penDatas.Where(d => ids.Contains(d.Id)).ToList());

            penNameLabelMan.DisplayLabelsByDispType();
            save();
            // Behaviour starts only after every penguin is built, labelled and saved.
            foreach (var pen in penguinList) { pen.StartBehave(); }
        }

        /// <summary>
        /// 報酬の卵を追加する
        /// </summary>
        public void AddPenEgg(RewardPenDnaBase.Type penDnaType)
        {
            // appear skips the null that createPen returns when the pool is full, so the egg is
            // then dropped without a save.
            var penData = penDataMan.LoadPenguinDataWithDna(getNewId(), penDnaType);
            appear(createPen(penData, randomPos(), randomRot(), true));
        }

        /// <summary>
        /// 生きているペンギンのデータ
        /// </summary>
        public PopulationData GetPopulationData()
        {
            return new PopulationData(penguinList.Select(p => p.OwnData).ToArray());
        }

        /// <summary>
        /// 移住してきた人口を保存する。次のロードで復元される
        /// </summary>
        public void SaveTransferredPopulationData(PopulationData populationData)
        {
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_POPULATION, JsonUtility.ToJson(populationData));
            isSaveLocked = true;
        }

        /// <summary>
        /// 帽子をかぶっていないペンのうち、指定したIDの次(前)のペンを返す。見つからなければ先頭、いなければnull
        /// </summary>
        public Penguin PickupPen(int penId, bool isNext)
        {
            var pens = penguinList.Where(p => p.OwnData.ItemId == -1).ToList();
            if (pens.Count == 0) { return null; }
            // Example: hatless IDs 3, 5, 9 with penId 3 and isNext false give (0 - 1 + 3) % 3 = 2,
            // so ID 9; penId 9 with isNext true wraps to ID 3. An unknown penId gives the first
            // hatless pen.
            int idx = pens.FindIndex(p => p.OwnData.Id == penId);
            if (idx == -1) { return pens[0]; }
            idx = (idx + (isNext ? 1 : -1) + pens.Count) % pens.Count;
            return pens[idx];
        }

        /// <summary>
        /// 指定したIDのペンを返す。いなければnull
        /// </summary>
        public Penguin SelectPen(int penId)
        {
            return penguinList.FirstOrDefault(p => p.OwnData.Id == penId);
        }

        #endregion public

        #region private

        /// <summary>
        /// 今の年齢の姿でプールから出して初期化する。プールが一杯ならnull
        /// </summary>
        Penguin createPen(PenguinData penData, Vector3 pos, Quaternion rot, bool isFadeAppear)
        {
            // The form, and with it the pool type, follows from the creation time and DNA, so the
            // same data yields the grown form later.
            var type = penUtil.GetPenguinType(penData.CreatedTime(), penData.RestoreDnaElement());
            var obj = poolMan.GetPooledObject(type);
            if (obj == null)
            {
                Debug.LogWarning("ペンギンをこれ以上出せません ID:" + penData.Id);
                return null;
            }
            obj.transform.position = pos;
            var pen = obj.GetComponent<Penguin>();
            // The level is looked up by ID and form type.
            int lv = PenguinLvTable.Instance.GetLv(penData.Id, (int)type, true);
            // Each callback closes over this pen, so growth, crossing, death, saving and label
            // updates all come back to this class for this penguin.
            pen.Init(type, penData, lv, rot, penMatPool, penUtil,
                () => onChangeForm(pen),
                dnaElement => onCrossover(pen, dnaElement),
                isRemainGhost => onDie(pen, isRemainGhost),
                save,
                () => penNameLabelMan.UpdateLabel(pen),
                isFadeAppear);

            penguinList.Add(pen);
            penNameLabelMan.SetLabelInfo(pen);
            // A hat stored in the data is put back on through cbInitSetHat, which is also how a
            // hat survives a change of form.
            if (penData.ItemId != -1) { cbInitSetHat(penData.ItemId, pen); }
            return pen;
        }

        /// <summary>
        /// 途中で出てきたペンを表示して動かし、保存する
        /// </summary>
        void appear(Penguin pen)
        {
            // Null means createPen found the pool full, so there is nothing to show or save.
            if (pen == null) { return; }
            penNameLabelMan.DisplayLabelsByDispType();
            pen.StartBehave();
            save();
        }

        /// <summary>
        /// 成長の時刻がきたとき。大人なら寿命
        /// </summary>
        void onChangeForm(Penguin pen)
        {
            var penData = pen.OwnData;
            if (isDeadData(penData, pen.OwnDna.DnaElement))
            {
                // An adult past its lifespan dies here, leaving a ghost, instead of changing form.
                onDie(pen, true);
                pen.gameObject.SetActive(false);
                return;
            }

            // 帽子のオブジェクトだけ外して、次の姿で同じデータから作り直す
            cbPenNotActive(pen);
            penguinList.Remove(pen);
            penNameLabelMan.RemoveLabel(penData.Id);
            pen.gameObject.SetActive(false);
            // The new form reuses the same data, position and body rotation, and fades in.
            appear(createPen(penData, pen.transform.position, pen.BodyRotation, true));
        }

        /// <summary>
        /// 交配でできたDNAから卵を親の後ろに産む
        /// </summary>
        void onCrossover(Penguin parentPen, PenguinDnaElement dnaElement)
        {
            var penData = penDataMan.CreatePenguinData(getNewId(), dnaElement);

            // Example: a parent at the origin facing +Z lays at (0, 0, -2), which becomes (0, 1,
            // -2) once the height is set.
            var pos = parentPen.transform.position - parentPen.BodyRotation * Vector3.forward * DistLayEgg;
            pos.y = AppearHeight;
            // An egg laid past the ground radius is scaled back to a length of RadiusGround.
            if (pos.magnitude > HomeSetting.RadiusGround) { pos = pos.normalized * HomeSetting.RadiusGround; }
            appear(createPen(penData, pos, randomRot(), true));
        }

        /// <summary>
        /// 亡くなったとき。帽子は在庫へ、ラベルを外し、幽霊を残す
        /// </summary>
        void onDie(Penguin pen, bool isRemainGhost)
        {
            var penData = pen.OwnData;
            // cbRemoveHat gets the ItemId as it stands, including -1 for a pen with no hat.
            cbRemoveHat(penData.ItemId);
            penguinList.Remove(pen);
            penNameLabelMan.RemoveLabel(penData.Id);
            cbPenNotActive(pen);

            if (isRemainGhost)
            {
                leaveGhost(penData, pen.transform.position);
            }
            else
            {
                // With no ghost, the level record goes now; with a ghost, leaveGhost decides
                // whether it stays.
                PenguinLvTable.Instance.RemoveData(penData.Id);
            }
            save();
        }

        /// <summary>
        /// 幽霊を残す。生まれ変わる幽霊はレベルを残す
        /// </summary>
        void leaveGhost(PenguinData penData, Vector3 pos)
        {
            // With RateReincarnation at 0.5, half of the ghosts keep their ID in risingIdList and
            // their level for rebirth; the rest lose their level record.
            if (RandomManager.Instance.FloatRandomRange(0f, 1f) < RateReincarnation)
            {
                risingIdList.Add(penData.Id);
                deadPenMan.CreateDeadPenReincarnation(pos, penData);
            }
            else
            {
                PenguinLvTable.Instance.RemoveData(penData.Id);
                deadPenMan.CreateDeadPen(pos, penData);
            }
        }

        /// <summary>
        /// 幽霊が昇りきったとき、同じIDで卵に生まれ変わる
        /// </summary>
        void onRised(PenguinData penData, Vector3 pos)
        {
            // The ID leaves risingIdList before the egg is made, and the new data is built from
            // the old with the same ID.
            risingIdList.Remove(penData.Id);
            var newData = penDataMan.LoadPenguinDataWithInLifeData(penData);
            var pen = createPen(newData, pos, randomRot(), true);
            // If the pool is full no penguin holds the ID any more, so its level record is
            // dropped.
            if (pen == null) { PenguinLvTable.Instance.RemoveData(newData.Id); }
            appear(pen);
        }

        bool isDeadData(PenguinData penData, PenguinDnaElement dnaElement)
        {
            return penUtil.IsDeath(penData.CreatedTime(), dnaElement) || penUtil.IsDeathByHungry(penData.MealGetTime());
        }

        /// <summary>
        /// 誰も使っていない、誰からも指されていないID
        /// </summary>
        int getNewId()
        {
            // Takes the highest ID in use, counting link targets and rising ghosts, and adds 1; an
            // empty population gives -1 + 1 = 0. Example: IDs 0, 1, 4 with one LikePenId of 7 give
            // 8.
            return penguinList.Select(p => p.OwnData)
                .SelectMany(d => new[] { d.Id, d.LikePenId, d.HatePenId, d.PartnerId })
                .Concat(risingIdList).DefaultIfEmpty(-1).Max() + 1;
        }

        Vector3 randomPos()
        {
            var rm = RandomManager.Instance;
            // A random heading around Y and a random distance up to AppearRadius, which is 0.6 of
            // RadiusGround; the distance is drawn evenly, not by its square.
            var pos = Quaternion.AngleAxis(rm.FloatRandomRange(0f, 360f), Vector3.up) * Vector3.forward * rm.FloatRandomRange(0f, AppearRadius);
            // Penguins start AppearHeight above the ground and drop to land.
            pos.y = AppearHeight;
            return pos;
        }

        Quaternion randomRot()
        {
            return Quaternion.AngleAxis(RandomManager.Instance.FloatRandomRange(0f, 360f), Vector3.up);
        }

        void save()
        {
            // After a transfer is saved, the old population is no longer written, so the
            // transferred data stays for the next load.
            if (isSaveLocked) { return; }
            SaveManager.Instance.SaveString(SaveKeyDefine.KEY_POPULATION, JsonUtility.ToJson(GetPopulationData()));
        }

        #endregion private
    }
}
