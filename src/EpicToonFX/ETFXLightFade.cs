/*
 * Fades the Light on the same GameObject to zero over life seconds. Start reads the starting
 * intensity once, and each Update lowers it. When killAfterLife is set, the Light component is
 * removed once intensity reaches zero.
 */
using UnityEngine;

namespace EpicToonFX {
    public class ETFXLightFade : MonoBehaviour {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        private Light li;
        private float initIntensity;

        // Use this for initialization
        void Start () {
            if (gameObject.GetComponent<Light>()) {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            } else {
                print("No light object found on " + gameObject.name);
            }
        }
	
        // Update is called once per frame
        void Update () {
            if (gameObject.GetComponent<Light>()) {
                // Each frame removes deltaTime/life of the starting intensity; for example, life
                // 0.2 at 60 fps removes about 8% per frame and reaches zero after about 12 frames.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0) {
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }
    }
}
