// Stand-in for the Unity engine's navigation, plain: the whole ground, flat at height 0, is walkable and an agent walks straight to its destination.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasPath;

        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        /// <summary>Moves straight toward the destination at speed, facing the way it walks.</summary>
        protected internal override void EngineUpdate()
        {
            if (!m_HasPath) return;
            Vector3 pos = transform.position, to = m_Destination - pos;
            float step = speed * Time.deltaTime;
            if (step <= 0f || to.sqrMagnitude == 0f) return;
            transform.position = Vector3.MoveTowards(pos, m_Destination, step);
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The whole ground, flat at height 0, is walkable: the hit is the point below or above the source.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return true;
        }
    }
}
