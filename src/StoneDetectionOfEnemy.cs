using UnityEngine;

public class StoneDetectionOfEnemy : MonoBehaviour
{
    public GameObject[] enemiesToStone;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void DetectStone(int levelNum, int enemyNum)
    {
        // Other level numbers do nothing.
        if (levelNum == 10)
        {
            // enemyNum must be a valid index into enemiesToStone.
            enemiesToStone[enemyNum].GetComponent<EnemyAIScript>().CallEnemyAtStonePoint();
        }
    }
}
