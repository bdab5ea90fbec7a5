// Stand-in for Unity's plain enums (UnityEngine.KeyCode, SystemLanguage, RuntimePlatform ...): a plain replacement that lets the game's code run.
using System;

namespace UnityEngine
{
    public enum KeyCode { Space = 32, Alpha1 = 49, A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119 }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Korean = 23,
        Portuguese = 28, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum ShadowQuality { Disable = 0, All = 2 }
    public enum ForceMode { Force = 0 }
    public enum CameraClearFlags { Depth = 3 }
    [Flags] public enum DepthTextureMode { Depth = 1 }
    public enum RenderMode { ScreenSpaceCamera = 1 }
    public enum AudioType { WAV = 20 }
}
