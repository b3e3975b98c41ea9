/*
 * Reads ControlFreak2 keys every frame to drive the player's movement stance, punch combo and
 * assassination through Animator parameters. Crouch (C) and run (LeftShift, only while canRun)
 * toggles also resize the capsule collider, move the camera rig's anchor height and swap the touch
 * button sprites. A punch press (P) goes through CheckForCombo, which counts presses in hitNum and
 * turns hit boxes on. CheckForNextS then reads the current animator state to continue or end the
 * combo, and starts a coroutine that turns the hit boxes off after 0.8 seconds. AssassninateEnemy
 * disarms the enemy, plays the kill animation and starts a coroutine that triggers the enemy's
 * matching reaction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

using ControlFreak2;


public class PlayerControl : MonoBehaviour {

    /// <summary>
    /// Set in Start by the first PlayerControl to start; later instances leave it unchanged.
    /// </summary>
    public static PlayerControl instance;
    public GameObject crouchStandBtn;
    public GameObject walkRunBtn;
    public Sprite standBtnSprite;
    public Sprite crouchBtnSprite;
    public Sprite walkBtnSprite;
    public Sprite runBtnSprite;

    public GameObject whistleBtn;

    public bool isCrouching;
    public bool isRunning;
    public int hitNum;
    public bool canHit;
    public Animator enemy;

    public bool moveToAssassinatePoint;
    public UnityEngine.UI.Button assassinateBtn;
    public GameObject movementStick;
    public GameObject coverBtn;
    public GameObject unlockCodeDoorBtn;
    public GameObject level3CharacterCrossFail;
    public GameObject level3DoorCrossFail;
    public bool cardPickedUp;
    public GameObject controlBtns;

    public GameObject pickUpBtn;
    public GameObject openDoorBtn;

    /// <summary>
    /// Cached in Start, so Update needs Start to have run and a CapsuleCollider on this object.
    /// </summary>
    CapsuleCollider col;
    public bool canRun;
    public GameObject hitBoxLeft;
    public GameObject hitBoxRight;
    private void Start()
    {
        if (instance == null) { instance = this; }
        col = GetComponent<CapsuleCollider>();
    }

    public void ChangeRunState()
    {
        // Turning running off also stops the run animation and resets the button to the run
        // sprite, so it offers running again.
        canRun = !canRun;
        if (!canRun)
        {
            GetComponent<Animator>().SetBool("isRunning", false);
            isRunning = false;
            walkRunBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = runBtnSprite;
        }
        else if (canRun)
        {
            canRun = true;
        }
    }

    private void Update()
    {
        // Controls number 3 = crouch or stand
        if (CF2Input.GetKeyUp(KeyCode.C))
        {
            // Crouching always cancels running, both in the field and in the Animator.
            isCrouching = !isCrouching;
            isRunning = false;
            GetComponent<Animator>().SetBool("isCrouching", isCrouching);
            GetComponent<Animator>().SetBool("isRunning", false);

            if (isCrouching == true)
            {
                // Crouched values: camera anchor y 1.5, collider center y 0.6, height 1.32, so the
                // bottom sits at 0.6 - 0.66 = -0.06. Standing uses anchor y 2, center y 0.94,
                // height 1.9, so the bottom sits at 0.94 - 0.95 = -0.01.
                GameplayManager.instance.cameraControllerRig.AnchorOffset = new Vector3(GameplayManager.instance.cameraControllerRig.AnchorOffset.x, 1.5f, GameplayManager.instance.cameraControllerRig.AnchorOffset.z);
                crouchStandBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = standBtnSprite;
                walkRunBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = runBtnSprite;
                col.center = new Vector3(col.center.x, 0.6f, col.center.z);
                col.height = 1.32f;
            }
            if (isCrouching == false)
            {
                GameplayManager.instance.cameraControllerRig.AnchorOffset = new Vector3(GameplayManager.instance.cameraControllerRig.AnchorOffset.x, 2, GameplayManager.instance.cameraControllerRig.AnchorOffset.z);
                crouchStandBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = crouchBtnSprite;
                col.center = new Vector3(col.center.x,0.94f, col.center.z);
                col.height = 1.9f;
            }

        }

        // Controls number 4 = run or walk or stop running
        if (canRun == true)
        {
            // Ignored while canRun is false. Each toggle, on or off, clears crouch and restores
            // the standing collider, camera height and crouch sprite.
            if (CF2Input.GetKeyUp(KeyCode.LeftShift))
            {
                isRunning = !isRunning;
                isCrouching = false;
                GetComponent<Animator>().SetBool("isRunning", isRunning);
                GetComponent<Animator>().SetBool("isCrouching", false);
                col.center = new Vector3(col.center.x, 0.94f, col.center.z);
                col.height = 1.9f;
                GameplayManager.instance.cameraControllerRig.AnchorOffset = new Vector3(GameplayManager.instance.cameraControllerRig.AnchorOffset.x, 2, GameplayManager.instance.cameraControllerRig.AnchorOffset.z);
                crouchStandBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = crouchBtnSprite;

                // The button shows the opposite action: while running it shows the walk sprite,
                // otherwise the run sprite.
                if (isRunning == true)
                {
                    walkRunBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = walkBtnSprite;
                }
                if (isRunning == false)
                {
                    walkRunBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = runBtnSprite;
                }
            }
        }
        

        // Controls number 5 press x to move to the agent and assassinate him
        if (moveToAssassinatePoint == true)
        {
            // Runs every frame while the flag is set, turning toward the enemy and setting the
            // trigger again each time. X only ever sets the flag here.
            transform.LookAt(enemy.gameObject.transform.position);
            GetComponent<Animator>().SetTrigger("Walk Forward");
        }
        if (CF2Input.GetKeyUp(KeyCode.X))
        {
            moveToAssassinatePoint = true;
        }

        // Controls number 6 Punch keyboard button
        if (CF2Input.GetKeyUp(KeyCode.P))
        {
            // A punch cancels running and resets the run sprite. The Animator's isRunning bool is
            // cleared later by CheckForNextS.
            CheckForCombo();
            walkRunBtn.gameObject.GetComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = runBtnSprite;
            isRunning = false;

        }

    }

    // Controls number 5 Assassination
    public void AssassninateEnemy()
    {
        // The agent and the three hit areas are disabled only when all three references exist. The
        // kill trigger and the collider change below happen either way.
        if(enemy.GetComponent<EnemyAIScript>().bodyHitArea != null && enemy.GetComponent<EnemyAIScript>().hitBox1 != null && enemy.GetComponent<EnemyAIScript>().hitBox2 != null)
        {
            enemy.GetComponent<EnemyAIScript>().agent.enabled = false;
            enemy.GetComponent<EnemyAIScript>().bodyHitArea.SetActive(false);
            enemy.GetComponent<EnemyAIScript>().hitBox1.SetActive(false);
            enemy.GetComponent<EnemyAIScript>().hitBox2.SetActive(false);
        }

        // chipkuKill picks the animation pair. Kill goes with Assassinate, and Kill Strangle goes
        // with Assassinate Strangle in StartAssassination.
        if(enemy.GetComponent<EnemyAIScript>().chipkuKill == true)
        {
            GetComponent<Animator>().SetTrigger("Kill");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Kill Strangle");
        }

        enemy.GetComponent<CapsuleCollider>().enabled = false;
        
        StartCoroutine(StartAssassination());
    }

    public void CheckForCombo()
    {
        // hitNum grows only while canHit is true. From 0, the first press gives 1 and sets
        // HitCount 1 to start the combo. Later presses only raise hitNum, and CheckForNextS turns
        // that into HitCount.
        if(canHit == true)
        {
            hitNum++;            
        }

        if(hitNum == 1)
        {
            GetComponent<Animator>().SetInteger("HitCount", 1);
        }

        // Turned on with every press. They stay on until DisableHitBox runs, which CheckForNextS
        // starts.
        hitBoxLeft.SetActive(true);
        hitBoxRight.SetActive(true);
    }

    /// <summary>
    /// Acts only on the object named "PLAYER". canHit is cleared first and each matching branch
    /// sets it again. In Punch 1 with hitNum 1, HitCount goes to 0 and the combo resets; with
    /// hitNum 2 it goes to 2 to chain into Punch 2. In Punch 2, hitNum 2 ends the combo and 3 or
    /// more chains with HitCount 3. Kick always ends it. If no branch matches, canHit stays false
    /// and presses stop counting.
    /// </summary>
    public void CheckForNextS(string fromWhere)
    {
        GetComponent<Animator>().SetBool("isCrouching", false);
        GetComponent<Animator>().SetBool("isRunning", false);
        if (name == "PLAYER")
        {
            canHit = false;
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch 1") && hitNum == 1)
            {
                GetComponent<Animator>().SetInteger("HitCount", 0);
                canHit = true;
                hitNum = 0;

            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch 1") && hitNum >= 2)
            {
                GetComponent<Animator>().SetInteger("HitCount", 2);
                canHit = true;
            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch 2") && hitNum == 2)
            {
                GetComponent<Animator>().SetInteger("HitCount", 0);
                canHit = true;
                hitNum = 0;
            }
            else if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Punch 2") && hitNum >= 3)
            {
                GetComponent<Animator>().SetInteger("HitCount", 3);
                canHit = true;
            }
            else if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Kick"))
            {
                GetComponent<Animator>().SetInteger("HitCount", 0);
                hitNum = 0;
                canHit = true;
            }
            // A new coroutine starts on every call, so several can be pending at once.
            StartCoroutine(DisableHitBox());
        }
    }

    IEnumerator DisableHitBox()
    {
        yield return new WaitForSeconds(0.8f);
        hitBoxLeft.SetActive(false);
        hitBoxRight.SetActive(false);
    }

    IEnumerator StartAssassination()
    {
        // The half-second delay lets the player's kill animation start before the sound and the
        // enemy's reaction.
        yield return new WaitForSeconds(0.5f);
        SoundManager.instance.assassinateSound.Play();
        if(enemy.GetComponent<EnemyAIScript>().chipkuKill == true)
        {
            enemy.SetTrigger("Assassinate");
        }
        else
        {
            enemy.SetTrigger("Assassinate Strangle");
        }
        yield return new WaitForSeconds(5);
    }
}
