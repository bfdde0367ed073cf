/*
 * Drives the player's pet. Update turns the held pointer's screen half into horizontal
 * acceleration, facing and HUD feedback, and checks whether the pet fell below the screen.
 * FixedUpdate applies the force, caps and drags horizontal speed, records the current and previous
 * velocity, and pushes the pet back when it leaves a side edge. Platforms, enemies and pickups
 * call the public handlers to bounce it, kill it or credit coins. Both death paths disable input
 * and collisions, then end in GameManager.GameOver once the pet is off screen.
 */
using UnityEngine;
using System.Collections.Generic;


public class JumperController : MonoBehaviour {

    [SerializeField] private float movementSpeed;
    [SerializeField] private float horizontalAcceleration;
    [SerializeField] private float horizontalDrag;
    [SerializeField] private ForceMode2D accelerationMode;
    [SerializeField] private float timeToFallAfterHitByEnemy = 1.5f;
    [SerializeField] private Vector2 speedOnDieToEnemy;
    [SerializeField] private float angularSpeedOnDieToEnemy;
    [SerializeField] private float enforceOnScreenSpeed;
    /// <summary>
    /// Seconds after an edge push during which player force is ignored.
    /// </summary>
    [SerializeField] private float goingBackOnScreenDuration;

    private Rigidbody2D rigidbody2DRef;
    private Animator animator;
    private BaseEnemy killedBy;
    private bool lose;
    private bool inputEnabled;
    private float currentAcceleration;
    private float currentDirection;

    public Vector2 CurrentVelocity { get; private set; }
    public Vector2 PreviousVelocity { get; private set; }
    private List<Collider2D> colliders = new List<Collider2D>();
    /// <summary>
    /// Starts full in Awake, so the first steps are not treated as a return to the screen.
    /// </summary>
    private float goingBackOnScreenTime;
    private string lastTouchedChunk;

    private void Awake () { 

        currentAcceleration = 0;
        currentDirection = 0;
        goingBackOnScreenTime = goingBackOnScreenDuration;

        rigidbody2DRef = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        lose = false;
        inputEnabled = true;
        colliders.Add(GetComponent<Collider2D>());
        // Collects the pet's colliders, so DisableCollision can switch them all off.
        colliders.AddRange(GetComponentsInChildren<Collider2D>());
    }

    private void Update () {

        CheckLose();

        // A timeScale of 0 means paused; CheckLose runs before this check, so a death already
        // started still completes.
        if (!inputEnabled || Time.timeScale == 0) {
            return;
        }

        Vector2 inputPos = Input.mousePosition;

        if (Input.GetMouseButton(0) ) {
            // The left half steers left, and the exact middle counts as right. Integer division
            // applies, so width 1081 splits at 540.
            if (inputPos.x < Screen.width / 2) {
                currentAcceleration = -horizontalAcceleration;
                currentDirection = -1;
                transform.localScale = new Vector3(1, 1, 1);
                Singleton<HudManager>.Instance.EnableLeftButtonFeedback(true);
                Singleton<HudManager>.Instance.EnableRightButtonFeedback(false);
            } else {
                currentAcceleration = horizontalAcceleration;
                currentDirection = 1;
                transform.localScale = new Vector3(-1, 1, 1);
                Singleton<HudManager>.Instance.EnableRightButtonFeedback(true);
                Singleton<HudManager>.Instance.EnableLeftButtonFeedback(false);
            }
        } else {
            Singleton<HudManager>.Instance.EnableRightButtonFeedback(false);
            Singleton<HudManager>.Instance.EnableLeftButtonFeedback(false);
            // Releasing keeps currentDirection, which Deaccelerate still uses.
            currentAcceleration = 0;
        }
    }

    private void CheckLose() {
        // The lose flag makes this fire once, with GameOver one second later.
        if (Camera.main.WorldToViewportPoint(transform.position).y < 0 && !lose) {
            lose = true;
            DisableCollision();
            Invoke("GameOver", 1f);
            inputEnabled = false;
            // A death by an enemy was already reported when the enemy hit.
            if (killedBy == null) {
                Singleton<UnityAnalyticsIntegration>.Instance.LosingReason(false, lastTouchedChunk);
            }
        }
    }

    private void FixedUpdate() {

        if (!inputEnabled || Time.timeScale == 0) {
            return;
        }

        goingBackOnScreenTime += Time.fixedDeltaTime;

        // During the return window, drag runs but cannot zero the speed, so the pushed velocity
        // carries the pet back on screen.
        if (goingBackOnScreenTime < goingBackOnScreenDuration) {
            Deaccelerate(false);
            PreviousVelocity = CurrentVelocity;
            CurrentVelocity = rigidbody2DRef.velocity;
            return;
        }

        rigidbody2DRef.AddForce(new Vector2(currentAcceleration * Time.deltaTime, 0), accelerationMode);

        if (Mathf.Abs(rigidbody2DRef.velocity.x) > movementSpeed)
            rigidbody2DRef.velocity = new Vector2(Mathf.Sign(rigidbody2DRef.velocity.x) * movementSpeed, rigidbody2DRef.velocity.y);
        
        Deaccelerate();
        PreviousVelocity = CurrentVelocity;
        CurrentVelocity = rigidbody2DRef.velocity;
        SolveOffscreen();
    }

    /// <summary>
    /// Removes movementSpeed * horizontalDrag * fixedDeltaTime from horizontal speed each step; for
    /// example 5 * 2 * 0.02 takes off 0.2. With mayBeZero, speed against the last pressed direction
    /// is zeroed at once, so turning stops immediately.
    /// </summary>
    private void Deaccelerate(bool mayBeZero = true) {
        if (Mathf.Abs(rigidbody2DRef.velocity.x) > 0)
        {
            var newVeloc = rigidbody2DRef.velocity.x - Mathf.Sign(rigidbody2DRef.velocity.x) * movementSpeed * horizontalDrag * Time.fixedDeltaTime;
            if (mayBeZero) {
                if ( (currentDirection < 0 && rigidbody2DRef.velocity.x > 0) || 
                        (currentDirection > 0 && rigidbody2DRef.velocity.x < 0) ) {
                    newVeloc = 0;
                }
            }
            rigidbody2DRef.velocity = new Vector2(newVeloc, rigidbody2DRef.velocity.y);
        }
    }

    private void GameOver() {
        Singleton<GameManager>.Instance.GameOver();
    }

    public bool OnCollidedWithPlatform (BasePlatform platform, bool force = false) {
        return OnCollidedWithPlatform(platform.JumpSpeed, force, platform.transform.parent.name);
    }

    public bool OnCollidedWithPlatform(float speed, bool force = false, string chunkName = "") {
        
        // Bounces only when vertical speed is within 0.1 or forced, keeping x speed. For example,
        // a pet still falling at -3 is rejected until contact stops it. The result tells callers
        // whether to play a sound.
        if (Mathf.Abs(rigidbody2DRef.velocity.y) <= .1f || force) {
            animator.SetTrigger("CollidedWithPlatform");

            Vector2 velocity = rigidbody2DRef.velocity;
            velocity.y = speed;

            rigidbody2DRef.velocity = velocity;

            lastTouchedChunk = chunkName;
            return true;
        }
        return false;
    }

    public void OnCollectItem (CollectableItem item) {
        RunStatus.IncreaseCollectedCoins();
        RunStatus.IncreaseTotalCoins();
        PlayerStatus.IncreaseCoins(item.ItemValue);
        Singleton<HudManager>.Instance.UpdateCoins(true);
    }

    public void OnCollidedWithEnemy (BaseEnemy enemy) {
        // Enemies sit three levels below their chunk object.
        lastTouchedChunk = enemy.transform.parent.parent.parent.name;
        DisableCollision();
        inputEnabled = false;
        killedBy = enemy;
        // Zero velocity and zero gravity hold the pet in place until FallToDeath runs.
        rigidbody2DRef.velocity = Vector2.zero;
        rigidbody2DRef.gravityScale = 0f;
        Invoke("FallToDeath", timeToFallAfterHitByEnemy);
        Singleton<UnityAnalyticsIntegration>.Instance.LosingReason(true, lastTouchedChunk);
    }

    public void DisableCollision() {
        foreach (var coll in colliders) {
            coll.enabled = false;
        }
    }

    private void FallToDeath() {
        AudioController.Play("PetFalling");
        rigidbody2DRef.gravityScale = 1f;

        float side = 1;
        // side is -1 when the killing enemy is on the left half of the view, otherwise +1. It
        // signs the launch x speed, and the spin takes the opposite sign.
        if (Camera.main.WorldToViewportPoint(killedBy.transform.position).x < .5f) {
            side = -1;
        }

        // Releasing the constraints lets the pet spin while falling.
        rigidbody2DRef.constraints = RigidbodyConstraints2D.None;
        rigidbody2DRef.angularVelocity = -side * angularSpeedOnDieToEnemy;

        rigidbody2DRef.velocity = new Vector2(side * speedOnDieToEnemy.x, speedOnDieToEnemy.y);
    }

    public void RevertToPreviousVelocity() {
        rigidbody2DRef.velocity = PreviousVelocity;
    }

    /// <summary>
    /// A pet moving outward past a side edge is sent back at enforceOnScreenSpeed, and the return
    /// timer restarts. One already moving inward is left alone. Example: viewport x 1.05 with speed
    /// 3 becomes -enforceOnScreenSpeed.
    /// </summary>
    private void SolveOffscreen() {

        var coord = Camera.main.WorldToViewportPoint(transform.position);
        var newVelocity = rigidbody2DRef.velocity;
        var moveToOtherSide = false;

        if (newVelocity.x > 0 && coord.x > 1)
        {
            newVelocity.x = -enforceOnScreenSpeed;
            moveToOtherSide = true;
        }
        else if (newVelocity.x < 0 && coord.x < 0)
        {
            newVelocity.x = enforceOnScreenSpeed;
            moveToOtherSide = true;
        }

        if (moveToOtherSide)
        {
            rigidbody2DRef.velocity = newVelocity;
            CurrentVelocity = rigidbody2DRef.velocity;
            goingBackOnScreenTime = 0f;
        }
    }
}
