/*
 * Runs a three-lane runner character. Update calls Powerups, then Control, then Animate, so each
 * frame's timers are settled before movement and animation read them. OnInput is called by the
 * gamepad, which Awake registers with. It turns directions into one-lane shifts or jumps, and on a
 * jump it records the enemies and holes ahead in the same lane so the landing can count the ones
 * passed. Control applies vertical velocity with gravity and moves forward faster under boost or
 * an active sharpnado. It also asks CheckHoles, which calls Damage once a grounded player stands
 * inside a hole. SetInvincible is the only method that clears the dead flag, and SetNewground must
 * be called before the first Animate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Player:MonoBehaviour
{
    /// <summary>
    /// Death and jump sources come from the inspector; the run and ground sources are replaced in
    /// Awake by children of the selected level's Sfx prefab.
    /// </summary>
    public AudioSource sfxDeath;
    public AudioSource sfxGround;
    public AudioSource sfxJump1;
    public AudioSource sfxJump2;
    public AudioSource sfxRun;
    /// <summary>
    /// Optional; Awake stores its local position so SetInvincible can put it back when the player
    /// revives.
    /// </summary>
    public GameObject football;
    public bool multipleSkinColors = true;
    /// <summary>
    /// When true, jumps and shifts pick between the two jump sounds at random; otherwise
    /// PlayJumpSfx picks by whether this is a normal jump.
    /// </summary>
    public bool randomizeJumpSounds = true;
    /// <summary>
    /// Skips the one-in-three chance in PlayJumpSfx of playing no jump sound at all.
    /// </summary>
    public bool forceJumpSounds;
    public int bonusGames;
    private Gameplay gameplay;
    private Scroller scroller;
    private GamepadExtended gamepad;
    private HeadsUpDisplay headsUpDisplay;
    private Vector2 tilt;
    private GameObject sprite;
    private CapsuleCollider capsuleCollider;
    private CapsuleCollider capsuleTrigger;
    private GameObject shadow;
    private bool dead;
    private Animation[] animations;
    private Renderer[] renderers;
    private bool renderersEnabled = true;
    /// <summary>
    /// Lane index that OnInput keeps between -1 and 1; Control multiplies it by the gameplay lane
    /// spacing to get the target x.
    /// </summary>
    private int targetLane;
    /// <summary>
    /// Base upward speed of a jump; scaled by jumpMultiplier it also caps the falling speed in
    /// Control.
    /// </summary>
    private float jump = 7.5f;
    /// <summary>
    /// z is forward speed in units per second; GetSpeedMultiplier divides it by 10, so the starting
    /// value gives a multiplier of 1.
    /// </summary>
    private Vector3 velocity = new Vector3(0, 0, 10.000000f);
    private bool jumping;
    private bool shifting;
    private string currentAnimation = string.Empty;
    private int money;
    /// <summary>
    /// Wings, invincible and bulletTime are seconds counted down in Powerups; boost instead holds
    /// the scroller yard mark at which the boost ends.
    /// </summary>
    private float wings;
    private float boost;
    private float invincible;
    private float bulletTime;
    /// <summary>
    /// Chosen when a jump starts and reset to 1 on landing; Control also derives gravity and the
    /// falling speed cap from it.
    /// </summary>
    private float jumpMultiplier = 1.000000f;
    private Vector3 footballDefaultPosition;
    private GameObject newground;
    private string newgroundAnimationLabel = "PlayingField 5 Strip";
    private Jumbotron jumbotron;
    private bool displayingPowerup;
    /// <summary>
    /// Denominator for RenderTimer's fraction, shared by all powerups, so the last Set call with a
    /// nonzero value decides it.
    /// </summary>
    private float timerStartValue;
    /// <summary>
    /// Filled when a jump starts and checked on landing; an entry counts only if it is then behind
    /// the player.
    /// </summary>
    private Enemy[] jumpedEnemyCandidates = (new Enemy[0]);
    private int enemiesJumped;
    private int enemiesKilled;
    /// <summary>
    /// Totals read from PlayerPrefs; the per-run counters are added to them before they go to the
    /// achievement checks.
    /// </summary>
    private int enemiesJumpedTotal;
    private int enemiesKilledTotal;
    private Hole[] jumpedHoleCandidates = (new Hole[0]);
    private int holesJumped;
    private int holesJumpedTotal;
    private Sharpnado sharpnado;
    /// <summary>
    /// True while the current jump was started by the sharpnado; it lets lane input through mid-air
    /// and lowers the jump height.
    /// </summary>
    private bool sharpnadoJumping;
    /// <summary>
    /// Hole the grounded player fell into; while set, Control skips grounding so the player sinks,
    /// and limits forward travel past the hole's far edge.
    /// </summary>
    private Hole targetHole;
    public virtual void Awake ()
    {
        // Children are matched by exact name; Sprite must exist, since the component lookups just
        // below read from it.
        foreach (Transform child in transform)
        {
            var childName = child.gameObject.name;
            if (childName == "Sprite")
            {
                sprite = child.gameObject;
                continue;
            }
            if (childName == "Collider")
            {
                capsuleCollider = child.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
                continue;
            }
            if (childName == "Trigger")
            {
                capsuleTrigger = child.gameObject.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;
                continue;
            }
            if (childName == "Shadow")
            {
                shadow = child.gameObject;
            }
        }
        animations = sprite.GetComponentsInChildren<Animation>();
        renderers = sprite.GetComponentsInChildren<Renderer>();
        gameplay = (GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay)) as Gameplay);
        scroller = (GameObject.Find("Scroller").GetComponent(typeof(Scroller)) as Scroller);
        gamepad = (GameObject.Find("Gamepad").GetComponent(typeof(GamepadExtended)) as GamepadExtended);
        headsUpDisplay = (GameObject.Find("HeadsUpDisplay").GetComponent(typeof(HeadsUpDisplay)) as HeadsUpDisplay);
        // The body is kinematic with rotation and y frozen, so every move in this class is done by
        // writing the transform directly.
        rigidbody.freezeRotation = true;
        rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        rigidbody.mass = 0.0000001f;
        rigidbody.drag = 0;
        rigidbody.angularDrag = 0;
        rigidbody.useGravity = false;
        rigidbody.isKinematic = true;
        rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
        rigidbody.interpolation = RigidbodyInterpolation.None;
        // Keeps the text before the first "(", so "Runner(Clone)" becomes "Runner"; Start and
        // OnInput compare this name to "GR-366".
        gameObject.name = gameObject.name.Split("(".ToCharArray()[0])[0];
        // The prefab path is built from the selected level's name; only its player_run and
        // player_ground sources are taken here.
        var sfxInstance = Instantiate(Resources.Load(("Levels/" + Levels.Instance().selected.name) + "/Sfx", typeof(GameObject))) as GameObject;
        sfxRun = sfxInstance.transform.Find("player_run").GetComponent<AudioSource>();
        sfxGround = sfxInstance.transform.Find("player_ground").GetComponent<AudioSource>();
        sfxRun.Play();
        PlayAnimation("Run");
        // Without this registration the gamepad has no player to send OnInput calls to.
        gamepad.SetPlayer(this);
        if (null != football)
        {
            footballDefaultPosition = football.transform.localPosition;
        }
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts all three totals
        // at zero.
        enemiesJumpedTotal = PlayerPrefs.GetInt("EnemiesJumpedTotal");
        enemiesKilledTotal = PlayerPrefs.GetInt("EnemiesKilledTotal");
        holesJumpedTotal = PlayerPrefs.GetInt("HolesJumpedTotal");
        // The sharpnado lives under the gameplay object rather than the player; LateUpdate moves
        // it to follow the player each frame.
        sharpnado = ((GameObject)Instantiate(Resources.Load("Player/Sharpnado", typeof(GameObject)))).GetComponent(typeof(Sharpnado)) as Sharpnado;
        sharpnado.transform.parent = gameplay.transform;
        sharpnado.transform.position = new Vector3(0, 0, 0);
        sharpnado.SetPlayer(this);
    }

    private IEnumerator TestSharpnado ()
    {
        yield return new WaitForSeconds (1.000000f);
        SetSharpnado(15.000000f);
        yield return new WaitForSeconds (14.900000f);
        SetSharpnado(15.000000f);
    }

    /// <summary>
    /// Started only from Start for the player named "GR-366"; it starts a 15-second sharpnado one
    /// second in.
    /// </summary>
    private IEnumerator Special ()
    {
        yield return new WaitForSeconds (1.000000f);
        SetSharpnado(15.000000f);
    }

    public virtual void Start ()
    {
        for (var ii = 0; ii < renderers.Length; ii++)
        {
            var rend = renderers[ii];
            if (null != rend.material && multipleSkinColors)
            {
                rend.material.mainTexture = Skins.Instance().player;
            }
        }
        // Found here rather than in Awake, so the Set powerup methods, which write to the
        // jumbotron, need Start to have run.
        jumbotron = (GameObject.Find("Jumbotron").GetComponent(typeof(Jumbotron)) as Jumbotron);
        if (gameObject.name == "GR-366")
        {
            StartCoroutine(Special());
        }
    }

    public virtual void Update ()
    {
        // A paused or zero-length frame returns before the powerup timers, motion and animation
        // speeds can change.
        if (0 == Time.deltaTime || 0 == Time.timeScale)
        {
            return;
        }
        Powerups();
        Control();
        Animate();
    }

    public virtual void LateUpdate ()
    {
        // The shadow stays at a fixed height just above the ground however high the player jumps;
        // Animate shrinks it instead.
        var shadowPosition = shadow.transform.position;
        shadowPosition.y = 0.010000f;
        shadow.transform.position = shadowPosition;
        // Runs after Update's movement, so the sharpnado sits on the ground a quarter unit ahead
        // of this frame's position.
        sharpnado.transform.position = new Vector3(transform.position.x, 0, (transform.position.z + 0.250000f));
    }

    public virtual void OnCollisionStay (Collision c)
    {
        var collisionName = c.gameObject.name;
        if (collisionName == "Terrain")
        {
        }
    }

    public virtual void OnInput (Vector2 direction, string type)
    {
        if (dead)
        {
            return;
        }
        // During a jump, input is accepted only if it is a sharpnado jump, and then only while the
        // vertical velocity is 0, which Control sets while the player rides the placement.
        if (jumping && !sharpnadoJumping)
        {
            return;
        }
        if (jumping && 0 != velocity.y)
        {
            return;
        }
        // A new lane request is read only when no shift is in progress; blocked becomes true when
        // the input asked for a lane change.
        if (!shifting)
        {
            var blocked = true;
            if (type == "absolute")
            {
                // In absolute mode direction.x names a lane and the player moves one lane toward
                // it per call: from lane -1, an input of 1 gives lane 0 with a step of +1.
                if (targetLane != Mathf.Round(direction.x))
                {
                    // direction.x becomes the step, so the shift animation follows the move.
                    if (direction.x > targetLane)
                    {
                        targetLane++;
                        direction.x = 1;
                    }
                    else
                    {
                        targetLane--;
                        direction.x = -1;
                    }
                }
                else
                {
                    blocked = false;
                }
            }
            else
            {
                if (type == "relative" && 0 != direction.x)
                {
                    // In relative mode the rounded x is added; from lane 1 an input of 1 gives 2,
                    // which the clamp below turns back to 1 without starting a shift.
                    targetLane = (int)(targetLane + Mathf.Round(direction.x));
                }
                else
                {
                    blocked = false;
                }
            }
            if (blocked)
            {
                // An out-of-range request only restores the edge lane; no shift starts, so the
                // jump check below still runs in the same call.
                if (targetLane > 1)
                {
                    targetLane = 1;
                }
                else
                {
                    if (targetLane < -1)
                    {
                        targetLane = -1;
                    }
                    else
                    {
                        shifting = true;
                        // No shift animation is played during a sharpnado jump, so the jump or
                        // spin animation keeps running.
                        if (!sharpnadoJumping)
                        {
                            if (direction.x <= 0)
                            {
                                PlayAnimation("ShiftLeft");
                            }
                            else
                            {
                                PlayAnimation("ShiftRight");
                            }
                        }
                        PlayJumpSfx();
                    }
                }
            }
        }
        // A shift in progress, including one started just above, blocks starting a jump.
        if (shifting)
        {
            return;
        }
        if (0 != direction.y && !jumping)
        {
            jumping = true;
            velocity.y = jump;
            // Wings give 1.5 and a sharpnado jump gives 0.25, which overrides wings: 7.5 becomes
            // 11.25 or 1.875.
            if (0 != wings)
            {
                jumpMultiplier = 1.500000f;
            }
            if (sharpnadoJumping)
            {
                jumpMultiplier = 0.250000f;
            }
            velocity.y = velocity.y * jumpMultiplier;
            if (sharpnadoJumping && gameObject.name == "GR-366")
            {
                PlayAnimation("Special");
            }
            else
            {
                PlayAnimation("JumpUp");
            }
            PlayJumpSfx();
            // Candidates are enabled, alive, ahead of the player in z, and within 0.5 in x, which
            // is the player's lane.
            var enemyCandidates = new List<Enemy>();
            var enemies = ObjectPools.Instance().GetEnemies();
            for (var ii = 0; ii < enemies.Length; ii++)
            {
                var enemy = enemies[ii];
                if (!enemy.enabled)
                {
                    continue;
                }
                if (enemy.GetDead())
                {
                    continue;
                }
                if (!(enemy.transform.position.z > transform.position.z))
                {
                    continue;
                }
                if (!(Mathf.Abs((transform.position.x - enemy.transform.position.x)) <= 0.500000f))
                {
                    continue;
                }
                enemyCandidates.Add(enemy);
            }
            jumpedEnemyCandidates = enemyCandidates.ToArray();
            var holeCandidates = new List<Hole>();
            // Holes are gathered the same way, without the alive test.
            var holes = ObjectPools.Instance().GetHoles();
            for (var ii = 0; ii < holes.Length; ii++)
            {
                var hole = holes[ii];
                if (!hole.enabled)
                {
                    continue;
                }
                if (!(hole.transform.position.z > transform.position.z))
                {
                    continue;
                }
                if (!(Mathf.Abs((transform.position.x - hole.transform.position.x)) <= 0.500000f))
                {
                    continue;
                }
                holeCandidates.Add(hole);
            }
            jumpedHoleCandidates = holeCandidates.ToArray();
        }
    }

    private void Control ()
    {
        // After death, movement continues only while the player falls into a hole.
        if (dead && null == targetHole)
        {
            return;
        }
        var speedMultiplier = GetSpeedMultiplier();
        if (shifting)
        {
            // Slides toward the lane at 4.5 units per second times the speed multiplier;
            // MoveTowards returns the target exactly when it arrives, so the equality test ends
            // the shift.
            float targetX = targetLane * gameplay.GetLaneSpacing();
            var moved = Mathf.MoveTowards(transform.localPosition.x, targetX, Time.deltaTime * 4.500000f * speedMultiplier);
            var localPosition = transform.localPosition;
            localPosition.x = moved;
            transform.localPosition = localPosition;
            if (transform.localPosition.x == targetX)
            {
                shifting = false;
            }
        }
        // Explicit per-frame step with 22.5 units per second squared of gravity. A normal 7.5 jump
        // peaks after a third of a second at 1.25 units. With wings the jump speed is 11.25,
        // gravity scales by 1.25, and the peak is 2.25 units.
        var y = transform.localPosition.y + ((velocity.y * Time.deltaTime));
        var playerLocalPosition = transform.localPosition;
        playerLocalPosition.y = y;
        transform.localPosition = playerLocalPosition;
        float gravity = 1;
        if (jumpMultiplier > 1.000000f)
        {
            gravity = 1 + ((jumpMultiplier - 1) * 0.500000f);
        }
        velocity.y = velocity.y - Time.deltaTime * 22.500000f * gravity;
        // Falling speed is capped at the jump's own take-off speed, for example -7.5 normally or
        // -1.875 on a sharpnado jump.
        if (!(velocity.y >= -(jump * jumpMultiplier)))
        {
            velocity.y = -(jump * jumpMultiplier);
        }
        // The shadow is switched back on each frame, and CheckHoles then hides it again while the
        // player is over a hole.
        if (!dead)
        {
            shadow.renderer.enabled = true;
        }
        CheckHoles();
        // Without a target hole the player is held at ground level; with one, y keeps falling
        // below zero.
        if (null == targetHole)
        {
            if (!(transform.localPosition.y > 0))
            {
                var groundedLocalPosition = transform.localPosition;
                groundedLocalPosition.y = 0;
                transform.localPosition = groundedLocalPosition;
            }
        }
        if (jumping)
        {
            if (sharpnadoJumping)
            {
                // When the sharpnado reports direction 1 and the player has stopped rising, the
                // placement animation is started once from the player's height. From then on, each
                // frame pins the player's y to the placement and holds vertical velocity at 0.
                if (1 == sharpnado.GetDirection())
                {
                    if (!(velocity.y > 0))
                    {
                        if (!sharpnado.GetPlacement().animation.isPlaying)
                        {
                            var sharpnadoY = transform.position.y;
                            var sharpnadoPosition = sharpnado.GetPlacement().transform.parent.position;
                            sharpnadoPosition.y = sharpnadoY;
                            sharpnado.GetPlacement().transform.parent.position = sharpnadoPosition;
                            sharpnado.GetPlacement().animation.Play();
                        }
                        var playerY = sharpnado.GetPlacement().transform.position.y;
                        var playerPosition = transform.position;
                        playerPosition.y = playerY;
                        transform.position = playerPosition;
                        velocity.y = 0;
                    }
                }
                else
                {
                    // Any other direction ends the sharpnado jump and resets the sprite's yaw,
                    // which the Special animation spins in Animate.
                    sharpnadoJumping = false;
                    var spriteLocalEulerAngles = sprite.transform.localEulerAngles;
                    spriteLocalEulerAngles.y = 0;
                    sprite.transform.localEulerAngles = spriteLocalEulerAngles;
                }
            }
            if (null == targetHole)
            {
                // On the way down, JumpDown plays once; within 0.5 of the ground, JumpLand and the
                // ground sound play once, guarded by currentAnimation.
                if (!(velocity.y > 0) && !sharpnadoJumping)
                {
                    if (currentAnimation == "JumpUp" || currentAnimation == "Special")
                    {
                        PlayAnimation("JumpDown");
                    }
                    if (!(transform.localPosition.y > 0.500000f))
                    {
                        if (currentAnimation != "JumpLand")
                        {
                            PlayAnimation("JumpLand");
                            sfxGround.Play();
                        }
                    }
                }
                // Landing counts each candidate that is now behind the player, and for enemies
                // still alive. Counts are capped at 99999999, and the candidate lists are emptied
                // afterward.
                if (!(transform.localPosition.y > 0))
                {
                    jumping = false;
                    jumpMultiplier = 1;
                    for (var ii = 0; ii < jumpedEnemyCandidates.Length; ii++)
                    {
                        var enemy = jumpedEnemyCandidates[ii];
                        if (!(enemy.transform.position.z < transform.position.z))
                        {
                            continue;
                        }
                        if (enemy.GetDead())
                        {
                            continue;
                        }
                        enemiesJumped++;
                        if (enemiesJumped > 99999999)
                        {
                            enemiesJumped = 99999999;
                        }
                        Achievements.Instance().CheckEnemiesJumpedTotal((enemiesJumpedTotal + enemiesJumped));
                    }
                    jumpedEnemyCandidates = (new Enemy[0]);
                    for (var ii = 0; ii < jumpedHoleCandidates.Length; ii++)
                    {
                        var hole = jumpedHoleCandidates[ii];
                        if (!(hole.transform.position.z < transform.position.z))
                        {
                            continue;
                        }
                        holesJumped++;
                        if (holesJumped > 99999999)
                        {
                            holesJumped = 99999999;
                        }
                        Achievements.Instance().CheckHolesJumpedTotal((holesJumpedTotal + holesJumped));
                    }
                    jumpedHoleCandidates = (new Hole[0]);
                }
            }
        }
        // Base forward target is 10 units per second. It is 22.5 while the boost mark is at least
        // 10 yards ahead of the scroller, otherwise 16.25 while the sharpnado direction is
        // nonzero. The speed changes by 15 per second, so 10 to 22.5 takes about 0.83 seconds.
        float boostZ = 10;
        if (boost >= (scroller.GetYards() + 10))
        {
            boostZ += 12.500000f;
        }
        else
        {
            if (0 != sharpnado.GetDirection())
            {
                boostZ += 6.250000f;
            }
        }
        velocity.z = Mathf.MoveTowards(velocity.z, boostZ, Time.deltaTime * 15.000000f);
        var newZ = (transform.position.z + (velocity.z * Time.deltaTime));
        var position = transform.position;
        position.z = newZ;
        transform.position = position;
        // Keeps the player no further than the hole's far z edge plus its radius. With the edge at
        // 20, radius 0.5 and z at 20.8, overlapAmount is -0.3 and z returns to 20.5.
        if (null != targetHole)
        {
            var playerPoint = new Vector2(transform.position.x, transform.position.z);
            var playerRadius = (capsuleTrigger.radius * capsuleTrigger.transform.localScale.x);
            var holeBounds = targetHole.GetBoxCollider().bounds;
            var overlapAmount = (((holeBounds.max.z - playerPoint.y) + playerRadius));
            if (!(overlapAmount >= 0))
            {
                var playerZ = (transform.position.z + overlapAmount);
                var playerPosition = transform.position;
                playerPosition.z = playerZ;
                transform.position = playerPosition;
            }
        }
        // Once on the ground, a sharpnado direction of 1 starts a sharpnado jump through OnInput,
        // with x 0 so no lane changes.
        if (!jumping)
        {
            if (1 == sharpnado.GetDirection())
            {
                sharpnadoJumping = true;
                OnInput(new Vector2(0, 1.000000f), "relative");
            }
        }
    }

    private void Animate ()
    {
        // After death, Damage has already set the death animation and its speed, so nothing here
        // changes them.
        if (dead)
        {
            return;
        }
        if (currentAnimation == "Special")
        {
            sprite.transform.localEulerAngles = (sprite.transform.localEulerAngles + new Vector3(0, ((300.000000f * Time.deltaTime) * GetSpeedMultiplier()), 0));
        }
        if (!jumping)
        {
            if (!shifting)
            {
                if (currentAnimation != "Run")
                {
                    // Run resumes only once the first Animation component stops playing, so shift
                    // and landing clips finish first; the run sound stopped by PlayJumpSfx
                    // restarts with it.
                    if (!animations[0].isPlaying)
                    {
                        PlayAnimation("Run");
                        sfxRun.Play();
                    }
                }
            }
        }
        var speedMultiplier = GetSpeedMultiplier();
        float shadowEffect = 0;
        // Shadow scale is 0.125 at ground level and shrinks linearly to 0 at height 4; at height 2
        // it is 0.0625.
        var maximumSpriteY = 4.000000f;
        if (transform.position.y < maximumSpriteY)
        {
            shadowEffect = (maximumSpriteY - transform.position.y) / maximumSpriteY;
        }
        else
        {
            shadowEffect = 0;
        }
        var shadowLocalScale = shadow.transform.localScale;
        shadowLocalScale.x = 0.125000f * shadowEffect;
        shadow.transform.localScale = shadowLocalScale;
        shadowLocalScale = shadow.transform.localScale;
        shadowLocalScale.z = 0.125000f * shadowEffect;
        shadow.transform.localScale = shadowLocalScale;
        // Non-shift clips play 1.375 times faster, and all but the jump and Special clips also
        // scale with speed. At speed multiplier 2.25, Run plays at 3.09375. A shift plays at 2.25,
        // and SetAnimationSpeed then cuts that by 5%.
        float animationSpeed = 1;
        if (currentAnimation != "ShiftRight" && currentAnimation != "ShiftLeft")
        {
            animationSpeed *= 1.375000f;
        }
        if (!(currentAnimation == "JumpUp" || currentAnimation == "JumpDown" || currentAnimation == "Special"))
        {
            animationSpeed *= speedMultiplier;
        }
        SetAnimationSpeed(currentAnimation, animationSpeed);
        sfxRun.pitch = speedMultiplier;
        // The ground strip animation scrolls at three quarters of the speed multiplier.
        newground.animation[newgroundAnimationLabel].speed = speedMultiplier * 0.750000f;
    }

    public virtual void Powerups ()
    {
        if (dead)
        {
            return;
        }
        // Each timer counts down by frame time and is clamped at 0, which is how the other methods
        // recognize an inactive powerup.
        if (0 != invincible)
        {
            invincible -= Time.deltaTime;
            if (!(invincible >= 0))
            {
                invincible = 0;
            }
        }
        // Boost ends when the scroller reaches its yard mark rather than after a time.
        if (0 != boost)
        {
            if (!(scroller.GetYards() < boost))
            {
                boost = 0;
            }
        }
        if (0 != wings)
        {
            wings -= Time.deltaTime;
            if (!(wings >= 0))
            {
                wings = 0;
            }
        }
        if (0 != bulletTime)
        {
            bulletTime -= Time.deltaTime;
            if (!(bulletTime >= 0))
            {
                bulletTime = 0;
            }
        }
        // While invincible, the renderers flip on or off every frame to blink. Once invincibility
        // ends, they are switched back on if they were left off.
        if (0 != invincible)
        {
            RenderersEnabled(!renderersEnabled);
        }
        else
        {
            if (!renderersEnabled)
            {
                RenderersEnabled(!renderersEnabled);
            }
        }
    }

    private void RenderJumbotron ()
    {
        // With no powerup active the display is cleared only once, guarded by displayingPowerup.
        // Otherwise it shows the first active of invincible, wings, bullet time and boost, rounded
        // up, so 3.2 seconds shows as 4.
        if (CanUsePowerup())
        {
            if (displayingPowerup)
            {
                jumbotron.DisplayPowerup(string.Empty);
            }
            displayingPowerup = false;
        }
        else
        {
            displayingPowerup = true;
            if (0 != invincible)
            {
                jumbotron.DisplayPowerupValue((Mathf.Ceil(invincible) + "  sec"));
            }
            else
            {
                if (0 != wings)
                {
                    jumbotron.DisplayPowerupValue((Mathf.Ceil(wings) + "  sec"));
                }
                else
                {
                    if (0 != bulletTime)
                    {
                        jumbotron.DisplayPowerupValue((Mathf.Ceil(bulletTime) + "  sec"));
                    }
                    else
                    {
                        if (0 != boost)
                        {
                            jumbotron.DisplayPowerupValue((Mathf.Ceil((boost - scroller.GetYards())) + "  yds"));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the death and schedules OnDie. Clearing and redrawing the powerups comes before dead
    /// is set, because Powerups returns early for a dead player and CanUsePowerup is false then.
    /// </summary>
    public virtual void Damage (string death, float direction, Enemy enemy)
    {
        if (dead)
        {
            return;
        }
        ClearPowerups();
        Powerups();
        RenderJumbotron();
        RenderTimer();
        // Emptied so the remaining fall or landing counts no jumps.
        jumpedEnemyCandidates = (new Enemy[0]);
        jumpedHoleCandidates = (new Hole[0]);
        dead = true;
        PlayAnimation(death);
        shadow.renderer.enabled = false;
        {
            var spriteLocalEulerAngles = sprite.transform.localEulerAngles;
            spriteLocalEulerAngles.y = 0;
            sprite.transform.localEulerAngles = spriteLocalEulerAngles;
        }
        // Turns the player 90 degrees per unit of direction; -1 turns left 90, and values that
        // round to 0 cause no turn.
        if (0 != Mathf.Round(direction))
        {
            var playerY = transform.eulerAngles.y + ((90.000000f * direction));
            var playerEulerAngles = transform.eulerAngles;
            playerEulerAngles.y = playerY;
            transform.eulerAngles = playerEulerAngles;
        }
        // Unless the player is falling into a hole, motion stops and the player is snapped to the
        // ground. With a hole, velocity is kept so Control continues the fall.
        if (null == targetHole)
        {
            velocity = new Vector3(0, 0, 0);
            var playerPosition = transform.position;
            playerPosition.y = 0;
            transform.position = playerPosition;
        }
        jumping = false;
        SetAnimationSpeed(currentAnimation, 1);
        newground.animation[newgroundAnimationLabel].speed = 0.750000f;
        sfxRun.Stop();
        sfxDeath.Play();
        gameplay.sfxAww.Play();
        if (null != enemy)
        {
            ModifyMoney(enemy.penalty);
        }
        // Waits for the length of the death clip on the first Animation component before OnDie
        // acts.
        StartCoroutine(OnDie(animations[0][death].clip.length));
    }

    public virtual IEnumerator OnDie (float delay)
    {
        yield return new WaitForSeconds (delay);
        Popups.Instance().Close(string.Empty);
        // A nonzero recovery slot opens the recovery popup instead of ending the game.
        if (0 != headsUpDisplay.GetRecoverySlot())
        {
            Popups.Instance().Open("Popups/PopupRecovery");
        }
        else
        {
            gameplay.sfxGameOver.Play();
            gameplay.OnGameOver();
        }
    }

    public virtual bool GetDead ()
    {
        return dead;
    }

    public virtual int GetMoney ()
    {
        return money;
    }

    /// <summary>
    /// Returns the boost's end yard mark, not the yards remaining.
    /// </summary>
    public virtual int GetBoost ()
    {
        return (int)boost;
    }

    public virtual float GetInvincible ()
    {
        return invincible;
    }

    public virtual float GetBulletTime ()
    {
        return bulletTime;
    }

    public virtual float GetWings ()
    {
        return wings;
    }

    /// <summary>
    /// Restarts the clip from time 0 on every Animation component under the sprite, so each of them
    /// must have a clip with this label.
    /// </summary>
    public virtual void PlayAnimation (string label)
    {
        currentAnimation = label;
        for (var ii = 0; ii < animations.Length; ii++)
        {
            var anim = animations[ii];
            anim[label].time = 0;
            anim.Play(label);
        }
    }

    /// <summary>
    /// Labels containing "Shift" play 5% slower than asked.
    /// </summary>
    public virtual void SetAnimationSpeed (string label, float speed)
    {
        if (label.Contains("Shift"))
        {
            speed *= 0.950000f;
        }
        for (var ii = 0; ii < animations.Length; ii++)
        {
            var anim = animations[ii];
            anim[label].speed = speed;
        }
    }

    public virtual void RenderersEnabled (bool value)
    {
        for (var ii = 0; ii < renderers.Length; ii++)
        {
            var renderer = renderers[ii];
            renderer.enabled = value;
        }
        renderersEnabled = value;
    }

    /// <summary>
    /// A value of 0 only stores it. A nonzero value shows the timer title and the seconds left, and
    /// draws the timer bar full.
    /// </summary>
    public virtual void SetBulletTime (float value)
    {
        bulletTime = value;
        if (0 != value)
        {
            jumbotron.DisplayPowerup("Timer");
            RenderJumbotron();
            timerStartValue = value;
            RenderTimer();
        }
    }

    public virtual void SetWings (float value)
    {
        wings = value;
        if (0 != value)
        {
            jumbotron.DisplayPowerup("Wings");
            RenderJumbotron();
            timerStartValue = value;
            RenderTimer();
        }
    }

    /// <summary>
    /// A nonzero value on a dead player also revives it. It clears dead and targetHole, puts the
    /// player back on the ground facing forward, and restores the football. This is the path that
    /// lets grounding and Animate run again.
    /// </summary>
    public virtual void SetInvincible (float value)
    {
        invincible = value;
        if (0 != value)
        {
            if (dead)
            {
                dead = false;
                shadow.renderer.enabled = true;
                var position = transform.position;
                position.y = 0;
                transform.position = position;
                var eulerAngles = transform.eulerAngles;
                eulerAngles.y = 0;
                transform.eulerAngles = eulerAngles;
                PlayAnimation("Run");
                if (null != football)
                {
                    football.transform.localPosition = footballDefaultPosition;
                    football.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                targetHole = null;
            }
            jumbotron.DisplayPowerup("Recovery");
            RenderJumbotron();
            timerStartValue = value;
            RenderTimer();
        }
    }

    /// <summary>
    /// A nonzero value ends the boost that many yards ahead. At 250 yards, 50 gives a mark of 300,
    /// and exactly 100 shows Mega Boost.
    /// </summary>
    public virtual void SetBoost (int value)
    {
        if (0 != value)
        {
            boost = (scroller.GetYards() + value);
            if (value == 100)
            {
                jumbotron.DisplayPowerup("Mega Boost");
            }
            else
            {
                jumbotron.DisplayPowerup("Boost");
            }
            RenderJumbotron();
            timerStartValue = value;
            RenderTimer();
        }
        else
        {
            boost = value;
        }
    }

    /// <summary>
    /// Money is clamped to 0 through 99999999, so enemy penalties can bring it down to zero but not
    /// below.
    /// </summary>
    public virtual void ModifyMoney (int value)
    {
        money += value;
        if (money > 99999999)
        {
            money = 99999999;
        }
        else
        {
            if (money < 0)
            {
                money = 0;
            }
        }
    }

    /// <summary>
    /// Only one powerup may run at a time, and none after death.
    /// </summary>
    public virtual bool CanUsePowerup ()
    {
        return !dead && (0 == bulletTime && (0 == invincible && (0 == wings && 0 == boost)));
    }

    /// <summary>
    /// Passing 0 to each setter only stores it, so the displays are not redrawn here; Damage
    /// redraws them itself.
    /// </summary>
    public virtual void ClearPowerups ()
    {
        SetInvincible(0);
        SetBulletTime(0);
        SetWings(0);
        SetBoost(0);
    }

    private void PlayJumpSfx ()
    {
        // The run sound stops on every call, even when no jump sound plays.
        sfxRun.Stop();
        var jumpSfxChance = 0;
        if (!forceJumpSounds)
        {
            // Random.Range with integers excludes the maximum, so this gives 0, 1 or 2, and 0
            // means a silent jump one time in three.
            jumpSfxChance = UnityEngine.Random.Range(0, 3);
            if (0 == jumpSfxChance)
            {
                return;
            }
        }
        if (randomizeJumpSounds)
        {
            jumpSfxChance = UnityEngine.Random.Range(0, 2);
            if (0 != jumpSfxChance)
            {
                sfxJump1.Play();
            }
            else
            {
                sfxJump2.Play();
            }
        }
        else
        {
            // With random choice off, a normal jump plays the first sound, and shifts and
            // sharpnado jumps play the second.
            if (jumping && !sharpnadoJumping)
            {
                sfxJump1.Play();
            }
            else
            {
                sfxJump2.Play();
            }
        }
    }

    public virtual float GetSpeedMultiplier ()
    {
        // 10 gives 1, full boost at 22.5 gives 2.25, and the sharpnado speed of 16.25 gives 1.625.
        return velocity.z / 10.000000f;
    }

    /// <summary>
    /// The fraction comes from the first active of invincible, boost, wings and bullet time. For
    /// boost it is yards remaining over the starting yards, so 25 of 50 gives 0.5; zero remaining
    /// skips the division.
    /// </summary>
    public virtual void RenderTimer ()
    {
        float fractionLeft = 0;
        if (0 != invincible)
        {
            fractionLeft = invincible / timerStartValue;
        }
        else
        {
            if (0 != boost)
            {
                fractionLeft = boost - scroller.GetYards();
                if (0 != fractionLeft)
                {
                    fractionLeft /= timerStartValue;
                }
            }
            else
            {
                if (0 != wings)
                {
                    fractionLeft = wings / timerStartValue;
                }
                else
                {
                    if (0 != bulletTime)
                    {
                        fractionLeft = bulletTime / timerStartValue;
                    }
                }
            }
        }
        headsUpDisplay.RenderTimer(fractionLeft);
    }

    public virtual void RenderCameraSpecials ()
    {
        if (!dead)
        {
            RenderJumbotron();
            RenderTimer();
        }
    }

    public virtual void OnEnemyKilled ()
    {
        enemiesKilled++;
        if (enemiesKilled > 99999999)
        {
            enemiesKilled = 99999999;
        }
        Achievements.Instance().CheckEnemiesKilledTotal((enemiesKilledTotal + enemiesKilled));
    }

    public virtual int GetEnemiesJumped ()
    {
        return enemiesJumped;
    }

    public virtual int GetEnemiesKilled ()
    {
        return enemiesKilled;
    }

    public virtual int GetHolesJumped ()
    {
        return holesJumped;
    }

    public virtual void SetSharpnado (float value)
    {
        wings = 0;
        sharpnado.SetTime(value);
    }

    public virtual Sharpnado GetSharpnado ()
    {
        return sharpnado;
    }

    /// <summary>
    /// Skipped while dead, invincible, boosted or while the sharpnado timer runs. Otherwise the
    /// player's circle is tested against each enabled hole's collider bounds, flattened to x and z.
    /// Only the first hole that matches is used.
    /// </summary>
    private void CheckHoles ()
    {
        if (dead)
        {
            return;
        }
        if (0 != invincible)
        {
            return;
        }
        if (0 != boost)
        {
            return;
        }
        if (0 != sharpnado.GetTime())
        {
            return;
        }
        var groundedOrNear = !(transform.localPosition.y > 0);
        var playerPoint = new Vector2(transform.position.x, transform.position.z);
        var playerRadius = (capsuleTrigger.radius * capsuleTrigger.transform.localScale.x);
        var holes = ObjectPools.Instance().GetHoles();
        for (var i = 0; i < holes.Length; i++)
        {
            var hole = holes[i];
            if (!hole.enabled)
            {
                continue;
            }
            var holeBounds = hole.GetBoxCollider().bounds;
            Rect holeBounding = default(Rect);
            holeBounding.center = new Vector2(holeBounds.center.x, holeBounds.center.z);
            holeBounding.xMin = holeBounds.min.x;
            holeBounding.xMax = holeBounds.max.x;
            holeBounding.yMin = holeBounds.min.z;
            holeBounding.yMax = holeBounds.max.z;
            // Over a hole in the air only the shadow hides. On the ground the hole becomes the
            // target, and Damage follows with HitWall and no turn.
            if (Math2.IsCircleInsideRectangle(playerPoint, playerRadius, holeBounding))
            {
                shadow.renderer.enabled = false;
                if (groundedOrNear)
                {
                    targetHole = hole;
                }
                break;
            }
        }
        if (null == targetHole)
        {
            return;
        }
        Damage("HitWall", 0, null);
    }

    /// <summary>
    /// Bonus games are added without any limit.
    /// </summary>
    public virtual void ModifyBonusGames (int value)
    {
        bonusGames += value;
    }

    public virtual int GetBonusGames ()
    {
        return bonusGames;
    }

    /// <summary>
    /// Animate and Damage both change this object's animation speed, so it must be set before the
    /// first Update that gets past the pause check.
    /// </summary>
    public virtual void SetNewground (GameObject target)
    {
        newground = target;
    }
}
