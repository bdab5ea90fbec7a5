// Stand-in for Unity's effects and render calls (UnityEngine.ParticleSystem, Light, RenderTexture, Graphics, Gizmos): state only, nothing is drawn.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        bool m_playing;

        public bool isPlaying => m_playing;

        // as Unity's default, Play and Stop act on the child systems too
        public void Play() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.m_playing = true; }
        public void Stop() { foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.m_playing = false; }
    }

    public sealed class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

namespace UnityEngine.Diagnostics
{
    public enum ForcedCrashCategory { AccessViolation = 0, FatalError = 1, Abort = 2, PureVirtualFunction = 3 }

    public static class Utils
    {
        // logs the request instead of crashing the process
        public static void ForceCrash(ForcedCrashCategory crashCategory) => Debug.LogError("ForceCrash(" + crashCategory + ") requested; the stand-in does not crash.");
    }
}
