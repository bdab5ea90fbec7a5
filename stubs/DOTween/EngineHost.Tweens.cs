// Stand-in host hook for DOTween: forgets every tween when the host resets the engine.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        static partial void ResetTweens()
        {
            DG.Tweening.TweenRunner.tweens.Clear();
            DG.Tweening.TweenRunner.inst = null;
        }
    }
}
