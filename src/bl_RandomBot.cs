/*
 * Makes a NavMesh agent wander. Whenever it has no path, it picks a random point within Radius of
 * itself and sends the agent to the nearest sampled NavMesh position.
 */
using UnityEngine;

public class bl_RandomBot : MonoBehaviour {

    UnityEngine.AI.NavMeshAgent m_Agent;
    [SerializeField] float Radius = 50;

    void FixedUpdate()
    {
        if (!Agent.hasPath)
            RandomBot();
    }

    void RandomBot()
    {
        Vector3 randomDirection = Random.insideUnitSphere * Radius;
        randomDirection += transform.position;
        UnityEngine.AI.NavMeshHit hit;
        UnityEngine.AI.NavMesh.SamplePosition(randomDirection, out hit, 75, 1);
        Vector3 pos = hit.position;
        Agent.SetDestination(pos);
    }

    /// <summary>
    /// Looks up the NavMeshAgent on first access and caches it, so FixedUpdate can use it without a
    /// Start step.
    /// </summary>
    UnityEngine.AI.NavMeshAgent Agent
    {
        get
        {
            if(m_Agent == null)
            {
                m_Agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
            }
            return m_Agent;
        }
    }
}
