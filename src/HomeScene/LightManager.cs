/*
 * Exposes the scene's home light through a singleton so other code can read it or set its
 * intensity.
 */
using UnityEngine;
using Common;

namespace HomeScene
{
    public class LightManager: SingletonMonoBehaviour<LightManager> {
        [SerializeField] private Light homeLight;
        public void SetIntensity(float val) {
            homeLight.intensity = val;
        }
        public Light GetLight() {
            return homeLight;
        }
    }
}
