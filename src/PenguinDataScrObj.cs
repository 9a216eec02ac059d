/*
 * Holds a single PenguinData value as a ScriptableObject asset.
 */
using UnityEngine;

using HomeScene;

/// <summary>
/// ごはんとかあげたらすぐ変わるから、1度読み込んだらそれをペンギンインスタンス側で持つのよ.
/// </summary>
public class PenguinDataScrObj : ScriptableObject
{
    public PenguinData data;
}
