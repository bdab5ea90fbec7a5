// Stand-in for Unity's physics step (UnityEngine.EngineHost, physics part): trigger and collision messages each fixed step, and finger gestures for EasyTouch.
using System;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // pairs in contact after the last step; true for a trigger pair
        static Dictionary<(Collider, Collider), bool> s_contacts = new Dictionary<(Collider, Collider), bool>();

        static partial void PhysicsStep();

        // As Unity: a pair counts when one side is moved by a Rigidbody or CharacterController; it is a trigger
        // pair when either is a trigger, else a collision pair when either body is a non-kinematic Rigidbody.
        static partial void PhysicsStep()
        {
            var all = new List<(Collider c, Component body, Bounds box)>();
            foreach (var c in Physics.Live()) all.Add((c, c.Body, c.WorldBounds));
            var now = new Dictionary<(Collider, Collider), bool>();
            foreach (var a in all)
            {
                if (a.body == null) continue;
                foreach (var b in all)
                {
                    if (a.c.m_go == b.c.m_go || a.body == b.body || In(now, a.c, b.c) || !Overlap(a.box, b.box)) continue;
                    bool trigger = a.c.isTrigger || b.c.isTrigger;
                    if (trigger || Dynamic(a.body) || Dynamic(b.body)) now[(a.c, b.c)] = trigger;
                }
            }
            var old = s_contacts;
            s_contacts = now;
            foreach (var kv in now) Touch(kv.Key, kv.Value, In(old, kv.Key.Item1, kv.Key.Item2) ? "Stay" : "Enter");
            foreach (var kv in old) if (!In(now, kv.Key.Item1, kv.Key.Item2)) Touch(kv.Key, kv.Value, "Exit");
        }

        static bool In(Dictionary<(Collider, Collider), bool> d, Collider a, Collider b) => d.ContainsKey((a, b)) || d.ContainsKey((b, a));
        static bool Dynamic(Component body) => body is Rigidbody rb && !rb.isKinematic;

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, e = a.extents + b.extents;
            return MathF.Abs(d.x) < e.x && MathF.Abs(d.y) < e.y && MathF.Abs(d.z) < e.z;
        }

        static void Touch((Collider a, Collider b) pair, bool trigger, string phase)
        {
            Tell(pair.a, pair.b, trigger, phase);
            Tell(pair.b, pair.a, trigger, phase);
        }

        // to the scripts (disabled ones too, as Unity) on the collider's object and on its Rigidbody's object
        static void Tell(Collider self, Collider other, bool trigger, string phase)
        {
            string name = (trigger ? "OnTrigger" : "OnCollision") + phase;
            var type = trigger ? typeof(Collider) : typeof(Collision);
            object[] args = { trigger ? other : new Collision { m_other = other } };
            var body = self.m_destroyed ? null : self.Body;
            foreach (var go in new[] { self.m_go, body is Rigidbody && body.m_go != self.m_go ? body.m_go : null })
            {
                if (go == null || go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_comps.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed && CoreRuntime.FindMethod(c.GetType(), name, new[] { type }) is var m && m != null)
                        CoreRuntime.Call(c, m, args);
            }
        }

        // A finger tap at screenPos: EasyTouch's touch start and touch up, and Input's mouse (see TapWorld).
        public static void TapGesture(Vector2 screenPos)
        {
            TapWorld(screenPos);
            EasyTouch.Tap(screenPos);
        }

        // A finger drawn from a to b over `frames` frames of 1/60 s, then lifted: EasyTouch's touch and swipe
        // events, and Input's mouse held down and following it.
        public static void SwipeGesture(Vector2 a, Vector2 b, int frames = 10)
        {
            TapWorld(a);
            Input.upFrame = int.MaxValue;
            EasyTouch.Raise("TouchStart", new Gesture { touchCount = 1, position = a });
            EasyTouch.Raise("SwipeStart", new Gesture { touchCount = 1, position = a });
            for (int i = 1; i <= frames; i++)
            {
                Step(1f / 60);
                Input.mouse = Vector3.Lerp(a, b, (float)i / frames);
                EasyTouch.Raise("Swipe", new Gesture { touchCount = 1, position = Input.mouse });
            }
            Input.upFrame = Time.frameCount + 1;
            EasyTouch.Raise("SwipeEnd", new Gesture { touchCount = 1, position = b });
            EasyTouch.Raise("TouchUp", new Gesture { touchCount = 1, position = b });
            Step(1f / 60);
        }

        // Two fingers for `frames` frames of 1/60 s, each frame moving apart by pinch pixels (together when < 0)
        // and turning by twist degrees; then the pinch and twist end.
        public static void TwoFingerGesture(float pinch, float twist, int frames = 10)
        {
            var g = new Gesture { touchCount = 2, position = new Vector2(Screen.width / 2, Screen.height / 2), deltaPinch = MathF.Abs(pinch), twistAngle = twist };
            for (int i = 0; i < frames; i++)
            {
                Step(1f / 60);
                if (pinch != 0) EasyTouch.Raise(pinch < 0 ? "PinchIn" : "PinchOut", g);
                if (twist != 0) EasyTouch.Raise("Twist", g);
            }
            if (pinch != 0) EasyTouch.Raise("PinchEnd", g);
            if (twist != 0) EasyTouch.Raise("TwistEnd", g);
        }
    }
}
