// Stand-in for Unity's navigation (UnityEngine.AI: NavMesh, NavMeshAgent, NavMeshHit): the whole world is walkable, agents go straight.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        internal Vector3 m_position;
        public Vector3 position => m_position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// Every point counts as on the mesh here: this always returns true and leaves the hit
        /// where it was asked. Unity returns false when no mesh point lies within maxDistance, and
        /// otherwise moves the hit onto the mesh.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { m_position = sourcePosition };
            return true;
        }
    }

    // walks straight to its destination at `speed` each frame, facing where it goes
    public sealed class NavMeshAgent : Behaviour
    {
        internal float speed = 3.5f, stoppingDistance;
        internal bool updateRotation = true;
        Vector3 m_dest;
        bool m_going;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_dest = target;
            m_going = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            m_going = false;
            return true;
        }

        void Update()
        {
            if (!m_going) return;
            Vector3 d = m_dest - transform.position;
            float left = d.magnitude - stoppingDistance, step = speed * Time.deltaTime;
            if (left <= step) m_going = false;
            if (left > 0) transform.position += d.normalized * Mathf.Min(step, left);
            var flat = new Vector3(d.x, 0, d.z);
            if (updateRotation && flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
