/*
 * When a ponshu material is available, puts it on the renderer and registers it as the furniture's
 * default, so Fix restores it instead of the original material.
 */
using NengoCapture;
using UnityEngine;

namespace Equipment {
//　ネンゴ補正と切替時のマテリアルを適用
public class FurnitE06_03_NengoPonsyu : MonoBehaviour {
    [SerializeField] MeshRenderer meshRenderer;
    [SerializeField] Furniture furniture;

    private void Start () {
        Material ponshuMat = MaterialHolder.Instance.PonshuMat;

        if (ponshuMat == null) return;

        furniture.SetDefaultMat (ponshuMat);
        meshRenderer.sharedMaterial = ponshuMat;
    }
}
}
