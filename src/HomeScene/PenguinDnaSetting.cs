/*
 * Holds the material slot indices for egg (0) and body (1) and the shader types stored in DNA.
 */
using UnityEngine;
using CommonBratalia.PoolDefine;
using CommonBratalia;
using Common;

namespace HomeScene
{
    public class PenguinDnaSetting
    {
        public const int MatNumEgg = 0;
        public const int MatNumBody = 1;
        public enum ShaderType
        {
            Standard,   //0
            Toon01      //1
        }
    }
}
