/*
 * Each frame until detection, casts a ray from the eye toward the Player-tagged object found in
 * Start; hitting a Player collider latches detectedPlayer, reports a failure reason and invokes
 * onPlayerDetected.
 */
using UnityEngine;
using UnityEngine.Events;

public class SimpleEnemyCar : MonoBehaviour
{
    private Transform playerCharacter;
    public float height;

    public UnityEvent onPlayerDetected;
    public bool detectedPlayer;

    public Transform eye;

    // Start is called before the first frame update
    void Start()
    {
        playerCharacter = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (detectedPlayer == false)
        {
            Vector3 posDifference = playerCharacter.position - transform.position;

            // The ray's direction is the horizontal offset to the player with height as its
            // vertical part, and it reaches 10 units; an offset of (3,5,4) with height 0 gives
            // (3,0,4).
            if (Physics.Raycast(eye.position, new Vector3(posDifference.x, height, posDifference.z), out RaycastHit hit, 10))
            {
                Debug.DrawLine(eye.position, hit.point, Color.red);


                if (hit.collider.gameObject.tag == "Player")
                {

                    // Because the flag is set here, later frames skip the raycast, so the failure
                    // is reported only once.
                    detectedPlayer = true;

                    GameplayManager.instance.ReasonOfFailure("You have been detected");
                    onPlayerDetected.Invoke();
                    Debug.Log("Mission Failed");
                }


            }
        }

    }
}
