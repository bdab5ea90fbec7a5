// Stand-in for Unity's animation components (UnityEngine.Animator, AnimatorStateInfo, Animation, AnimationState): parameters and state names, no posing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;

        // the state's name, or its path "Layer.State"
        public bool IsName(string name) => m_name != null && (name == m_name || name.EndsWith("." + m_name));
        public int fullPathHash => m_name == null ? 0 : ("Base Layer." + m_name).GetHashCode();
    }

    // States change at once (transitions take no time), so there is never a next state. A trigger
    // enters the state of its name on every layer; Play and CrossFade on the layer they name.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        readonly Dictionary<int, string> m_layers = new Dictionary<int, string>();
        readonly HashSet<string> m_seen = new HashSet<string>();
        string m_triggered;
        AnimationClip[] m_clips = new AnimationClip[0];
        RuntimeAnimatorController m_controller;

        // prefab text: "Animator.clipNames = Idle, run, PickUp" gives the controller a one-second clip of each name
        string clipNames
        {
            set
            {
                m_clips = Array.ConvertAll(value.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries), n => new AnimationClip(n));
                m_controller = null;
            }
        }

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController => m_controller ??= new RuntimeAnimatorController(name, m_clips);

        public void SetFloat(string name, float value) => m_params[name] = value;
        public float GetFloat(string name) => m_params.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetBool(string name, bool value) => m_params[name] = value;
        public bool GetBool(string name) => m_params.TryGetValue(name, out var v) && v is bool b && b;

        public void SetTrigger(string name)
        {
            m_layers.Clear();
            m_triggered = name;
            m_seen.Add(name);
        }

        public void ResetTrigger(string name) { } // a trigger is used up at once by entering its state

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => Enter(layer, stateName);

        public void Play(int stateNameHash, int layer)
        {
            foreach (var n in m_seen)
                if (new AnimatorStateInfo { m_name = n }.fullPathHash == stateNameHash) { Enter(layer, n); return; }
            Debug.LogWarning("Animator.GotoState: State could not be found");
        }

        public void Update(float deltaTime) { } // state changes already took effect

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { m_name = m_layers.TryGetValue(layerIndex, out var n) ? n : m_triggered };

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        void Enter(int layer, string state) { m_layers[layer] = state; m_seen.Add(state); }
    }

    // every clip name is there; nothing is drawn
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => m_states.TryGetValue(name, out var s) ? s : m_states[name] = new AnimationState();

        public bool Play(string animation) { _ = this[animation]; return true; }
    }

    public sealed class AnimationState
    {
        public float speed { get; set; } = 1f;
    }
}
