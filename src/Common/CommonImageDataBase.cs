/*
 * Scene-wide singleton exposing two inspector-assigned GlobalDialog image elements, the present
 * and the blue coin, through read-only properties.
 */
using UnityEngine;
using CommonBratalia;

namespace Common
{
    public class CommonImageDataBase : SingletonMonoBehaviour<CommonImageDataBase> {

        [Header("PresentImage")]
        [SerializeField]
        private GlobalDialog.ImageElement presentImage;

        [Header("BlueCoinImage")]
        [SerializeField]
        private GlobalDialog.ImageElement blueCoinImage;


        public GlobalDialog.ImageElement Present { get { return presentImage; } }

        public GlobalDialog.ImageElement BlueCoin { get { return blueCoinImage; } }
       
    }


}
