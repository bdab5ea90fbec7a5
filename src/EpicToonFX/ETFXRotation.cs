/*
 * Spins the object every frame at rotateVector degrees per second, scaled by frame time, around
 * either local or world axes depending on rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX {
    public class ETFXRotation : MonoBehaviour {
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;
        public enum spaceEnum {Local, World};
        public spaceEnum rotateSpace;
        // Use this for initialization
        void Start () {
		
        }
	
        // Update is called once per frame
        void Update () {
            if (rotateSpace == spaceEnum.Local) {
                transform.Rotate(rotateVector * Time.deltaTime);
            }
            // This is a separate check rather than an else, but the two values exclude each other,
            // so only one branch runs per frame.
            if (rotateSpace == spaceEnum.World) {
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
