using UnityEngine;
using UnityEngine.AI;

public class EnemyAIScript : MonoBehaviour
{
    public NavMeshAgent agent;
    public GameObject bodyHitArea;
    public GameObject hitBox1;
    public GameObject hitBox2;
    public bool chipkuKill;
    public Transform stonePoint;

    // A thrown stone calls the enemy to this enemy's stone point.
    public void CallEnemyAtStonePoint()
    {
        agent.SetDestination(stonePoint.position);
    }
}
