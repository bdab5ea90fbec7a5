// Stand-in for DOTween Pro's animation component (DG.Tweening.DOTweenAnimation): plays an unconfigured animation's timeline of `duration`.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        internal float position;
        internal int direction;   // 1 forward, -1 backwards, 0 paused

        public void DOPlay() => direction = 1;
        public void DOPlayBackwards() => direction = -1;
        public void DOPause() => direction = 0;

        void Update()
        {
            if (direction == 0) return;
            position = Mathf.Clamp(position + direction * Time.deltaTime, 0f, duration);
            if (position == 0f || position == duration) direction = 0;
        }
    }
}
