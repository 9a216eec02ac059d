/*
 * Init sets the carpet at the world origin with no rotation, stores its id and keeps its
 * renderer's current material as matDefault; mRenderer has to be set before Init runs.
 */
using UnityEngine;

namespace Equipment {
/// <summary>
/// 床に敷くカーペット。当たり判定を持たないので剛体はつけず、配置は範囲チェックだけ（ItemPutManager）
/// </summary>
public class Carpet : Furniture {

    public override void Init (int id) {
        mTran = transform;
        mTran.position = Vector3.zero;
        mTran.rotation = Quaternion.identity;

        this.id = id;
        matDefault = mRenderer.sharedMaterial;
    }

}
}
