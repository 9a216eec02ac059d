/*
 * Lets a penguin's shadow be turned on or off by activating or deactivating its GameObject.
 */
using UnityEngine;

namespace HomeScene
{
    /// <summary>
    /// ペンギンの影にアタッチするクラス
    /// </summary>
    public class PenguinShadow : MonoBehaviour
    {
        public void SetActive( bool isActive )
        {
            this.gameObject.SetActive( isActive ) ;
        }
    }
}
