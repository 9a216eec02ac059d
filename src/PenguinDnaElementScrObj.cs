/*
 * Holds a single PenguinDnaElement value as a ScriptableObject asset.
 */
using UnityEngine;

using HomeScene;

/// <summary>
/// ペンギンの遺伝子属性.
/// </summary>
public class PenguinDnaElementScrObj : ScriptableObject
{
    public PenguinDnaElement dnaElement;
}
