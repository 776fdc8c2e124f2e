/*
 * Drives a 2D monster through a loop of timed moves, turns, bounces and off-screen exits and
 * re-entries, and handles what happens when the monster is touched. Set configures the monster and
 * starts its first move, and nothing runs until it has been called. After that, Update counts
 * CurrentTimeMove up to MaxTimeMove while moving the transform along CurrentDirection. At the end
 * of each move it picks the next move through SetNextMove and GetNewDirectionAndTimeMove, may hold
 * a short turn phase, and then restarts the counter in Move. The collision callbacks and
 * CheckIsOut set the flags that the next direction choice reads, and Destroy resolves a touch
 * through shell life, a spiky penalty or death.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System;


/// <summary>
/// Groups the enums that describe a monster, with two static lookups over its Color enum.
/// </summary>
public class MonsterType
{

    public MonsterType() {

    }

    public enum Color
    {
        Red = 0, Blue = 1, Purple = 2, None = 3
    }

    public enum Level
    {
        Level1 = 0, Level2 = 1, Level3 = 2
    }

    public enum ShellType
    {
        None = 0, Normal = 1, Strong = 2, Spiky = 3
    }

    public enum Type
    {
        Jump = 0, Walk = 1, Stand = 2, Boss = 3, None = 4
    }

    /// <summary>
    /// Red, Blue and Purple map to 0, 1 and 2; None and any other value fall through to 0, the same
    /// as Red.
    /// </summary>
    public static int GetIndex(Color C)
    {
        switch (C)
        {
            case Color.Red:
                return 0;

            case Color.Blue:
                return 1;

            case Color.Purple:
                return 2;
        }
        return 0;
    }

    /// <summary>
    /// Components are written on a 0 to 255 scale and divided by 255 to reach Unity's 0 to 1 range,
    /// so Red becomes about (0.84, 0.06, 0, 1). None falls through to the purple value.
    /// </summary>
    public static UnityEngine.Color GetColor(Color C)
    {
        switch (C) {
            case Color.Red:
                return new UnityEngine.Color(215, 15, 0, 255) / 255;

            case Color.Blue:
                return new UnityEngine.Color(0, 169, 255, 255) / 255;
            case Color.Purple:
                return new UnityEngine.Color(157, 0, 190, 255) / 255;
        }
        return new UnityEngine.Color(157, 0, 190, 255) / 255;
    }


}

public class MonsterMovement : MonoBehaviour
{
    /// <summary>
    /// Stays false until Set finishes its setup, and Update returns at once while it is false.
    /// </summary>
    private bool IsAtive = false;
    /// <summary>
    /// True only during the directed first move started by Set; OnCollisionEnter ignores contacts
    /// while it is set, and the parameterless SetNextMove clears it.
    /// </summary>
    private bool IsFirstMove = false;
    private bool IsChangeDirection = false;
    /// <summary>
    /// IsMoveOut, OnMoveOut, IsMoveIn and IsMoveNormal are read in that priority by
    /// GetNewDirectionAndTimeMove to run a leave, re-enter and resume sequence.
    /// </summary>
    private bool IsMoveOut = false;
    private bool IsMoveIn = false;
    private bool OnMoveOut = false;
    private bool IsMoveNormal = false;
    private bool IsChangeDirectionRotateEffect = true;

    /// <summary>
    /// Frames left of the shake started by touching a spiky shell; while it is above zero, Update
    /// only wobbles the monster.
    /// </summary>
    private int TimeSpiky = 0;
    /// <summary>
    /// 0 means no fade, -1 means the boss is fading out and 1 means it is fading in; LateUpdate
    /// turns it into an alpha value.
    /// </summary>
    private int BlurDirection = 0;
    /// <summary>
    /// Number of 45-degree turn steps for the current turn; it sets how long the turn phase after a
    /// move lasts.
    /// </summary>
    private int TimeChangeDirection = 0;
    private int TurnDirection;
    /// <summary>
    /// Counts moves for Level3 monsters only; it starts at -1, so the first increment makes it 0.
    /// </summary>
    private int NumberOfMove = -1;
    private int MaxMove = 0;
    private int MaxTimeMove = 0;
    /// <summary>
    /// Set starts it at 1 for a boss, and disappearing sets it to -1, so the next increment reaches
    /// 0 and triggers the teleport.
    /// </summary>
    private int NumberOfBossMove = 0;
    /// <summary>
    /// Counts OnCollisionStay callbacks while a Level3 monster is over its move limit.
    /// </summary>
    private int TimeFreeze = 0;
    /// <summary>
    /// Lets CheckIsOut act only on every second off-screen check.
    /// </summary>
    private int TimeOut = 0;
    /// <summary>
    /// Frames between turn animation steps during the turn phase.
    /// </summary>
    private int DelayTimeChangeDirection = 2;

    private float TimeEnableTouchCollider = 0;
    private float TimeBossBlur = GameManager.TimeBossBlur;
    /// <summary>
    /// Seconds per normal move. Set derives it as DistanceMove / Speed / FrameRate, so a distance
    /// of 300 at speed 5 and 60 fps gives 60 frames, which is 1 second.
    /// </summary>
    private float TimeMove = 1f;
    private float ShadowSize = 70;
    /// <summary>
    /// Distance used for leaving and re-entering moves, which last WallDistance / Speed frames, for
    /// example 180 / 5 = 36.
    /// </summary>
    private float WallDistance = 180;

    /// <summary>
    /// Added to the graphic's position in UpdateShadow; only its Z is ever set, to lift a jumping
    /// monster while it leaves or re-enters.
    /// </summary>
    private Vector3 OffSetPosition = Vector3.zero;
    private Vector3[] TotalDirection;
    private MonsterAnimation MonsterAnim;
    /// <summary>
    /// Indices into TotalDirection from the last direction choice that were both clear and inside
    /// the centre area; OnDrawGizmos draws them.
    /// </summary>
    private System.Collections.ArrayList CanMoveDirection;

    public int CurrentRoom;
    public bool IsReduceSpeed;
    /// <summary>
    /// Shell hits left, from 0 to 3, taken from ShellType in Set.
    /// </summary>
    public int Life = 0;

    public float Speed;
    /// <summary>
    /// Frame counter for the current move. Below MaxTimeMove the monster moves; equal to it, the
    /// next move is chosen; above it, the turn phase runs.
    /// </summary>
    public float CurrentTimeMove;
    public Vector3 CurrentPosition = Vector3.zero;
    public Vector3 CurrentDirection = Vector3.zero;
    public Vector3 LastDirection;
    public GameObject GraphicObject;
    public GameObject Shadow;
    public GameObject ColliderObject;
    public GameObject TouchObject;
    public MonsterType.Level Level;
    public MonsterType.Type Type;
    public MonsterType.Color MColor;
    public MonsterType.ShellType SType;

    /*** Private function ***/

    public void Set(float S, MonsterType.Type T, MonsterType.Level L, bool _IsMoveIn, bool IsRandomDirection, Vector3 FristDirection, int MaxM, float DistanceMove, MonsterType.ShellType ST)
    {
        // Set must run before the monster does anything, because it fills MonsterAnim,
        // TotalDirection and the timing fields that Update reads.
        CurrentRoom = GameManager.CurrentRoom;

        MonsterAnim = GetComponent<MonsterAnimation>();
        Speed = S;
        Level = L;
        Type = T;
        SType = ST;

        MaxMove = MaxM;

        TimeMove = DistanceMove / Speed / GameManager.FrameRate;

        TotalDirection = MonsterController.Direction;
        NumberOfMove = -1;
        IsChangeDirection = true;

        // In the random start, a monster that is entering is put on the no-wall layer so that it
        // can pass walls on its way in.
        if (IsRandomDirection)
        {
            IsMoveIn = _IsMoveIn;
            SetCollision(!_IsMoveIn);
            FirstMoveRandom();
        }
        else
        {
            // A directed start always lasts 1 second, or FrameRate frames. The monster is pushed
            // half its collider radius along the direction, and its collider stays off while it
            // enters.
            TimeMove = 1f;
            CapsuleCollider C = ColliderObject.GetComponent<CapsuleCollider>();
            transform.position = transform.position + (FristDirection.normalized * C.radius / 2);
            ColliderObject.SetActive(!_IsMoveIn);
            FirstMoveWithDirection(FristDirection);
        }

        // The boss gets a new material with a half-alpha white tint that is assigned only to its
        // shadow, and it starts its move counter at 1.
        if (Type == MonsterType.Type.Boss)
        {
            Material m = new Material(Shadow.GetComponent<MeshRenderer>().material.shader);
            m.mainTexture = Shadow.GetComponent<MeshRenderer>().material.mainTexture;
            m.color = new Color(1f, 1f, 1f, 0.5f);
            Shadow.GetComponent<MeshRenderer>().material = m;
            NumberOfBossMove = 1;
        }
        else if (this.gameObject.name.Contains("Red"))
        {
            MColor = MonsterType.Color.Red;
        }
        else if (this.gameObject.name.Contains("Purple"))
        {
            MColor = MonsterType.Color.Purple;
        }
        else if (this.gameObject.name.Contains("Blue"))
        {
            MColor = MonsterType.Color.Blue;
        }




        // Touch is disabled at spawn; LateUpdate enables it again after
        // GameManager.TimeEnableTouchColliderDelay seconds.
        TouchObject.SetActive(false);

        UpdateShadow();

        IsAtive = true;

        // On Android and iOS the touch sphere is made 1.925 times wider.
        if (GameManager.Device == GameManager.DeviceType.Android || GameManager.Device == GameManager.DeviceType.IOS)
        {
            SphereCollider SC = TouchObject.GetComponent<SphereCollider>();
            SC.radius = SC.radius * 1.925f;
        }

        // Bosses skip this part. Other monsters get their shell life here, and Move runs a second
        // time, which resets CurrentTimeMove to 0 and restarts the animation.
        if (Type != MonsterType.Type.Boss)
        {
            switch (SType)
            {
                case MonsterType.ShellType.None:
                    Life = 0;
                    break;

                case MonsterType.ShellType.Normal:
                    Life = 1;
                    break;

                case MonsterType.ShellType.Strong:
                    Life = 2;
                    break;

                case MonsterType.ShellType.Spiky:
                    Life = 3;
                    break;
            }
            MonsterAnim.ShellAmor.Set(Life);
            Move();
        }
    }

    /// <summary>
    /// Uses the given direction with no path check and no wall-layer change.
    /// </summary>
    void FirstMoveWithDirection(Vector3 D)
    {
        IsFirstMove = true;
        SetNextMove(D);
        Move();
    }

    void FirstMoveRandom()
    {
        SetNextMove();
        Move();
    }

    /// <summary>
    /// During a boss fade, N = Clamp01(BlurDirection) minus the remaining frames divided by the
    /// fade length. With a 30-frame fade, fading in runs N from 0 to 1, and fading out runs N from
    /// -1 to 0, so its absolute value goes from 1 down to 0.
    /// </summary>
    void LateUpdate()
    {

        if (MonsterAnim != null && BlurDirection != 0)
        {
            float N = Mathf.Clamp01(BlurDirection) - (MaxTimeMove - CurrentTimeMove) / TimeBossBlur / GameManager.FrameRate;
            if (BlurDirection == 1)
            {
                MonsterAnim.UpdateAlpha(Mathf.Abs(N), false, Shadow);
            }
            else
            {
                MonsterAnim.UpdateAlpha(Mathf.Abs(N), true, Shadow);
            }

        }

        // The delay adds real seconds, and the timer is never reset, so touch is enabled only
        // once.
        if (!TouchObject.activeSelf)
        {
            TimeEnableTouchCollider += Time.deltaTime;
            if (TimeEnableTouchCollider >= GameManager.TimeEnableTouchColliderDelay)
            {
                TouchObject.SetActive(true);
            }
        }
    }


    void Update()
    {

        // Runs only after Set and only in the ChangeRoom or Game states; a Stand monster never
        // moves and runs only to shake.
        if (!IsAtive || (GameManager.GameScr != GameManager.State.ChangeRoom && GameManager.GameScr != GameManager.State.Game) || (Type == MonsterType.Type.Stand && TimeSpiky == 0))
        {

            return;
        }

        // PingPong(t*2, 0.2) - 0.1 lies between -0.1 and 0.1, so times 100 the monster rocks about
        // ±10 degrees. On the last frame it returns to 0, and no movement happens during the
        // shake.
        if (TimeSpiky > 0)
        {
            TimeSpiky--;

            float mAngel = Mathf.PingPong(Time.time * 2, 0.2f) - 0.1f;
            transform.localEulerAngles = new Vector3(0, 0, mAngel * 100);
            if (TimeSpiky == 0)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            return;
        }



        // Moving phase: the counter advances once per Update, while the step scales with
        // deltaTime*FrameRate. At FrameRate fps each step is Speed units, or a quarter of that
        // after a bounce.
        if (CurrentTimeMove < MaxTimeMove)
        {
            CurrentTimeMove++;

            if (IsReduceSpeed)
            {
                transform.position += CurrentDirection.normalized * Speed * .25f * Time.deltaTime * GameManager.FrameRate;

            }
            else
            {
                transform.position += CurrentDirection.normalized * Speed * Time.deltaTime * GameManager.FrameRate;

            }
        }
        else if (CurrentTimeMove == MaxTimeMove)
        {
            // The move has ended, so the next move is chosen here.
            if (Type == MonsterType.Type.Boss)
            {

                // Once the boss has made more than two moves since appearing, it has a one-in-two
                // chance to vanish.
                int TR = UnityEngine.Random.Range(0, 2);

                if (TR == 0 && NumberOfBossMove > 2)
                {
                    // Vanishing keeps the monster still and rewinds the counter to leave exactly
                    // the fade length, so the moving phase carries the fade-out. When the counter
                    // runs out again, NumberOfBossMove goes from -1 to 0.
                    NumberOfBossMove = -1;
                    CurrentDirection = Vector3.zero;
                    CurrentTimeMove = MaxTimeMove - TimeBossBlur * GameManager.FrameRate;
                    BlurDirection = -1;
                    
                    MonsterAnim.EnableEffect(true);
                    Sound.PlayOtherAudioClip(Sound.BossDisappear, 1f);
                    return;
                }

                NumberOfBossMove++;
                if (NumberOfBossMove == 0)
                {
                	Effect.CreateObjectEffect(Effect.EffectType.Smoke, new Vector3(ColliderObject.transform.position.x, ColliderObject.transform.position.y, GameManager.ShadowDeep - 0.5f));

                    // The boss reappears at a random point with smoke at both ends, searched
                    // around one move's length, TimeMove*Speed*FrameRate, and then fades in over
                    // the same rewound counter.
                    transform.position = SpawnPoint.GetRandomPoint(GameManager.CurrentRoom, transform.position, (TimeMove * Speed * GameManager.FrameRate));

                    Effect.CreateObjectEffect(Effect.EffectType.Smoke, new Vector3(ColliderObject.transform.position.x, ColliderObject.transform.position.y, GameManager.ShadowDeep - 0.5f));
                    CurrentDirection = Vector3.zero;
                    CurrentTimeMove = MaxTimeMove - TimeBossBlur * GameManager.FrameRate;
                    BlurDirection = 1;
                    
                    MonsterAnim.EnableEffect(false);
                    Sound.PlayOtherAudioClip(Sound.BossAppear, 1f);
                    return;
                }
                else
                {
                    SetNextMove();
                }

            }
            else
            {
                SetNextMove();

            }

            // The turn logic runs by default, because the flag starts true and is never changed.
            if (!IsChangeDirectionRotateEffect)
            {
                Move();
            }
            else
            {

                // Angles of the old and new direction in degrees; the sign of their difference
                // gives the spin direction for the turn animation.
                float LastAngle = Mathf.Atan2(LastDirection.y, LastDirection.x) * Mathf.Rad2Deg;
                float CurrentAngle = Mathf.Atan2(CurrentDirection.y, CurrentDirection.x) * Mathf.Rad2Deg;

                TurnDirection = (int)Mathf.Sign(CurrentAngle - LastAngle);

                float AngleOffSet = (int)Mathf.Abs(CurrentAngle - LastAngle);



                // A turn under 60 degrees, or any start from standing still, begins the next move
                // at once.
                if (AngleOffSet < 60 && LastDirection != Vector3.zero)
                {
                    Move();
                }
                else
                {
                    // Wraps the difference onto the short way round. From 170° to -170° the
                    // difference is -340, which becomes 20 with the spin direction flipped, so
                    // there are 0 steps and the next Update calls Move.
                    if (AngleOffSet > 180)
                    {
                        AngleOffSet = Mathf.Abs(360f - AngleOffSet);
                        TurnDirection = -TurnDirection;
                    }

                    // At 45 degrees per step, a 90-degree turn gives 2 steps and a 180-degree turn
                    // gives 4.
                    TimeChangeDirection = (int)AngleOffSet / 45;

                    // Pushes the counter past MaxTimeMove so that the next Update enters the turn
                    // phase.
                    CurrentTimeMove++;
                }
            }



        }
        else if (CurrentTimeMove < MaxTimeMove + TimeChangeDirection * DelayTimeChangeDirection)
        {

            // TimeT starts at 1. For a 180-degree turn the phase covers TimeT 1 to 7, and
            // SetAnimationCircle is called at 2, 4 and 6.
            int TimeT = (int)(CurrentTimeMove - MaxTimeMove);

            if (TimeT % DelayTimeChangeDirection == 0)
            {

                MonsterAnim.SetAnimationCircle(TurnDirection, Type);
            }

            CurrentTimeMove++;
        }
        else
        {
            Move();
        }

        // Skipped only by the early returns above.
        UpdateShadow();
    }

    /// <summary>
    /// A jumping monster's shadow shrinks along ShadowCurve as the move progresses, for example 30
    /// / 60 frames = 0.5. The graphic's Z follows its Y through GetZPosition plus the lift offset,
    /// and the shadow always sits at ShadowDeep.
    /// </summary>
    void UpdateShadow()
    {
        switch (Type)
        {
            case MonsterType.Type.Jump:
                Shadow.transform.localScale = Vector3.one * ShadowSize * (1 - MonsterController.ShadowCurve.Evaluate(CurrentTimeMove / (TimeMove * GameManager.FrameRate)));
                break;
        }


        GraphicObject.transform.position = new Vector3(GraphicObject.transform.position.x, GraphicObject.transform.position.y, GameManager.GetZPosition(transform.position.y)) + OffSetPosition;
        Shadow.transform.position = new Vector3(Shadow.transform.position.x, Shadow.transform.position.y, GameManager.ShadowDeep);
    }

    /// <summary>
    /// Sets a fixed direction and duration without running the path search, and leaves the collider
    /// and alpha unchanged.
    /// </summary>
    void SetNextMove(Vector3 Direction)
    {

        MonsterAnim.StopAnimation();

        CurrentTimeMove = 0f;
        IsReduceSpeed = false;
        if (Level == MonsterType.Level.Level3)
        {
            NumberOfMove++;
        }
        MaxTimeMove = (int)(TimeMove * GameManager.FrameRate);

        CurrentDirection = Direction;
    }

    /// <summary>
    /// Ends the first move's special handling. It turns the collider on, resets any fade to full
    /// alpha, and then chooses the next direction.
    /// </summary>
    void SetNextMove()
    {
        IsFirstMove = false;

        MonsterAnim.StopAnimation();

        if (!ColliderObject.activeSelf)
        {
            ColliderObject.SetActive(true);
        }

        IsReduceSpeed = false;

        if (Level == MonsterType.Level.Level3)
        {
            NumberOfMove++;
        }


        MonsterAnim.UpdateAlpha(1, false, Shadow);
        BlurDirection = 0;


        GetNewDirectionAndTimeMove();
    }


    /// <summary>
    /// Updates the off-screen flags first, then takes the first branch that applies, so the flag
    /// order matters.
    /// </summary>
    void GetNewDirectionAndTimeMove()
    {
        CheckIsOut(GameManager.CameraPostion);

        // Keeps the current direction and duration and clears every leave or re-enter flag. Level1
        // monsters come here after any nonzero choice until a collision sets IsChangeDirection
        // again.
        if (!IsChangeDirection)
        {
            MaxTimeMove = (int)(TimeMove * GameManager.FrameRate);
            IsMoveNormal = false;
            IsMoveIn = false;
            IsMoveOut = false;
            SetCollision(true);
        }
        else if (IsMoveOut)
        {
            // Leaving keeps the current direction, raises a jumping monster and turns off wall
            // contact. OnMoveOut lets CheckIsOut start the re-entry once the monster is off
            // screen.
            MaxTimeMove = (int)(WallDistance / Speed);
            if (Type == MonsterType.Type.Jump)
            {
                OffSetPosition = new Vector3(0f, 0f, GameManager.MonsterJump + 1);
            }

            SetCollision(false);
            IsMoveOut = false;

            OnMoveOut = true;
        }
        else if (IsMoveIn)
        {
            // Re-entering places the monster at a spawn point at Z 0, facing the paired direction,
            // and resets the move count. IsMoveNormal makes the following move restore the offset
            // and wall contact.
            MaxTimeMove = (int)(WallDistance / Speed);

            Vector3[] Pos = SpawnPoint.GetRandomSpawnPointToMoveIn(GameManager.CurrentRoom, Type);

            transform.position = new Vector3(Pos[0].x, Pos[0].y, 0);
            CurrentDirection = Pos[1];

            NumberOfMove = -1;

            if (Type == MonsterType.Type.Jump)
            {
                OffSetPosition = new Vector3(0f, 0f, GameManager.MonsterJump);

            }

            IsMoveIn = false;
            IsMoveNormal = true;
            SetCollision(false);
        }
        else if (IsMoveNormal)
        {
            MaxTimeMove = (int)(TimeMove * GameManager.FrameRate);
            OffSetPosition = Vector3.zero;
            IsMoveNormal = false;
            SetCollision(true);
        }
        else if (NumberOfMove > MaxMove)
        {
            // NumberOfMove only grows for Level3 monsters, so other levels stay at -1 here; this
            // branch points the monster toward an exit.
            MaxTimeMove = (int)(TimeMove * GameManager.FrameRate);
            CurrentDirection = SpawnPoint.GetDirectionMoveOut(GameManager.CurrentRoom, Type, ColliderObject.transform.position);
        }
        else
        {
            // Each candidate endpoint is tested one move away. Clear endpoints inside the centre
            // area are preferred, then any clear one; with none, the monster stands still for the
            // move.
            MaxTimeMove = (int)(TimeMove * GameManager.FrameRate);

            CanMoveDirection = new ArrayList();
            ArrayList Normal = new ArrayList();

            for (int i = 0; i < TotalDirection.Length; i++)
            {
                Vector3 A = transform.position + TotalDirection[i].normalized * Speed * TimeMove * GameManager.FrameRate;
                if (CheckCanMove(A))
                {
                    Normal.Add(i);
                    if (SpawnPoint.CheckIsCenterMoveSize(A))
                    {
                        CanMoveDirection.Add(i);
                    }
                }
            }

            if (CanMoveDirection.Count > 0)
            {
                CurrentDirection = TotalDirection[(int)CanMoveDirection[UnityEngine.Random.Range(0, CanMoveDirection.Count)]];
            }
            else if (Normal.Count > 0)
            {
                CurrentDirection = TotalDirection[(int)Normal[UnityEngine.Random.Range(0, Normal.Count)]];
            }
            else
            {
                CurrentDirection = Vector3.zero;
            }

            // A Level1 monster locks onto a nonzero direction, so later moves repeat it; a zero
            // direction leaves the choice open for the next move.
            if (Level == MonsterType.Level.Level1)
            {
                if (CurrentDirection != Vector3.zero)
                {
                    IsChangeDirection = false;
                }
                else
                {
                    IsChangeDirection = true;
                }
            }

        }
    }

    /// <summary>
    /// Restarts the counter and stores the direction for the next turn angle. The animation lasts
    /// MaxTimeMove / FrameRate seconds, so 60 frames at 60 fps gives 1 second, or half that for a
    /// boss.
    /// </summary>
    void Move()
    {
        CurrentTimeMove = 0f;

        LastDirection = CurrentDirection;

        GraphicObject.transform.localEulerAngles = Vector3.zero;
        if (Type == MonsterType.Type.Boss)
        {
            MonsterAnim.SetAnimation((float)MaxTimeMove / GameManager.FrameRate / 2, MonsterAnim.GetAnimationName(CurrentDirection), Type);
        }
        else
        {
            MonsterAnim.SetAnimation((float)MaxTimeMove / GameManager.FrameRate, MonsterAnim.GetAnimationName(CurrentDirection), Type);
        }

        if (Type == MonsterType.Type.Jump)
        {
            Effect.CreateObjectEffect(Effect.EffectType.Smoke, new Vector3(ColliderObject.transform.position.x, ColliderObject.transform.position.y, GameManager.ShadowDeep - 0.5f));

        }


    }

    /// <summary>
    /// Casts three parallel rays from the collider centre and from 0.55 radius on either side,
    /// perpendicular in the XY plane. Each ray is 110% of the distance, so a target 100 away is
    /// checked to 110, and any hit blocks the move.
    /// </summary>
    private bool CheckCanMove(Vector3 Po)
    {
        Vector3[] Positons = new Vector3[3];
        Vector3 hDir = Vector3.Cross(Po - ColliderObject.transform.position, Vector3.forward).normalized;
        Positons[0] = ColliderObject.transform.position + hDir * ColliderObject.GetComponent<CapsuleCollider>().radius * 0.55f;

        Positons[1] = ColliderObject.transform.position;

        Positons[2] = ColliderObject.transform.position - hDir * ColliderObject.GetComponent<CapsuleCollider>().radius * 0.55f;


        float Distance = Vector3.Distance(Po, ColliderObject.transform.position) * 1.1f;

        Ray R;
        R = new Ray();
        R.direction = (Po - ColliderObject.transform.position).normalized;

        for (int i = 0; i < 3; i++)
        {

            R.origin = Positons[i];

            RaycastHit hit;
            if (Physics.Raycast(R, out hit, Distance))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// IsWall decides whether the collider keeps wall contact until the leaving branch in
    /// GetNewDirectionAndTimeMove turns it off.
    /// </summary>
    private void MoveOut(bool IsWall)
    {
        IsMoveOut = true;
        SetCollision(IsWall);
    }

    /// <summary>
    /// Forces the next direction choice to take the re-entry branch.
    /// </summary>
    private void MoveIn()
    {
        IsChangeDirection = true;
        IsMoveIn = true;
        NumberOfMove = -1;
    }

    /// <summary>
    /// Layer 8 is used for wall contact. Without it, Walk and Boss use layer 9 and Jump uses layer
    /// 12, while Stand keeps its current layer.
    /// </summary>
    private void SetCollision(bool IsContact)
    {

        if (IsContact) // Contact with wall
        {
            ColliderObject.layer = 8;
        }
        else //Dont contact with wall
        {

            switch (Type)
            {
                case MonsterType.Type.Walk:
                    ColliderObject.layer = 9;
                    break;
                case MonsterType.Type.Boss:
                    ColliderObject.layer = 9;
                    break;
                case MonsterType.Type.Jump:
                    ColliderObject.layer = 12;
                    break;

            }

        }
    }



    /// <summary>
    /// A Level3 monster over its move limit that stays in contact for FrameRate*3 callbacks is
    /// returned under the limit; the counter is not reset when the contact ends.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        switch (Level)
        {
            case MonsterType.Level.Level3:
                if (NumberOfMove > MaxMove)
                {
                    if (TimeFreeze < GameManager.FrameRate * 3)
                    {

                        TimeFreeze++;
                    }
                    else
                    {
                        RemoveOut();
                        TimeFreeze = 0;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Setting the count to MaxMove - 1 grants two more normal moves before the limit applies
    /// again. With MaxMove 4, the count becomes 3, then 4, which is not over the limit, then 5.
    /// </summary>
    void RemoveOut()
    {
        NumberOfMove = MaxMove - 1;
        SetCollision(true);
        IsMoveOut = false;
    }

    /// <summary>
    /// Contacts are ignored during boss fades and the directed first move. Ang is the angle between
    /// the contact point and the heading, and under 90 means the hit is ahead.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {


        if (BlurDirection != 0) return;

        if (IsFirstMove) return;

        float Ang = Vector3.Angle(collision.contacts[0].point - ColliderObject.transform.position, CurrentDirection);
        bool IsBounce = true;
        switch (Level)
        {
            case MonsterType.Level.Level1:
                IsChangeDirection = true;
                break;
            case MonsterType.Level.Level2:

                break;
            // Over the limit, a Walk monster hitting a Bush, or a Jump monster hitting a Bush or
            // Wall, starts leaving instead of bouncing; only the Wall case keeps wall contact.
            case MonsterType.Level.Level3:
                if (NumberOfMove > MaxMove)
                {

                    RemoveOut();
                    switch (Type)
                    {
                        case MonsterType.Type.Walk:

                            if (collision.gameObject.tag == "Bush")
                            {
                                IsBounce = false;
                                MoveOut(false);
                            }

                            break;
                        case MonsterType.Type.Jump:
                            if (collision.gameObject.tag == "Bush" || collision.gameObject.tag == "Wall")
                            {
                                IsBounce = false;

                                if (collision.gameObject.tag == "Wall")
                                {
                                    MoveOut(true);
                                }
                                else
                                {
                                    MoveOut(false);
                                }

                            }
                            break;
                    }
                }

                break;
        }

        // Walk and Boss monsters jump to 5 frames before the end of the move, so a new move is
        // chosen soon; Jump and Stand monsters keep their counter.
        switch (Type)
        {
            case MonsterType.Type.Walk:
                if (IsBounce)
                {
                    CurrentTimeMove = MaxTimeMove - 5;
                }

                break;
            case MonsterType.Type.Boss:
                if (IsBounce)
                {
                    CurrentTimeMove = MaxTimeMove - 5;
                }
                break;
        }

         // Reverses the heading at quarter speed only when the contact is ahead and the monster is
         // not leaving.
         if (Ang < 90 && IsBounce && !IsMoveOut)
        {
            CurrentDirection = CurrentDirection * -1f;
            IsReduceSpeed = true;
        }



    }

    /// <summary>
    /// The horizontal window is ±512 around the camera X, and the vertical window is half of
    /// SpawnPoint.ScreenSize.y around 0, not around the camera.
    /// </summary>
    void CheckIsOut(Vector3 CameraPosition)
    {
        if (transform.position.x < -512f + CameraPosition.x ||
    transform.position.x > 512f + CameraPosition.x ||
    transform.position.y < -SpawnPoint.ScreenSize.y / 2 ||
    transform.position.y > SpawnPoint.ScreenSize.y / 2)
        {

            // When off screen, nothing happens during a re-entry, a finished exit arms the
            // re-entry, and otherwise every second check calls MoveIn.
            if (IsMoveIn)
            {

            }
            else if (OnMoveOut)
            {
                IsMoveIn = true;
            }
            else
            {

                if (TimeOut < 1)
                {
                    TimeOut++;
                }
                else
                {
                    TimeOut = 0;
                    MoveIn();
                }
            }
        }
    }

    /******** Public function *******/

    public bool Destroy()
    {


        // Returns true only when a non-boss monster is killed and scored; a boss is removed but
        // returns false.
        if (Type == MonsterType.Type.Boss)
        {
            MonsterController.OnMonsterTouch(this.gameObject);
            DestroyImmediate(this.gameObject);

            return false;

        }
        else if (Life > 0 && Life < 3)
        {

            // With Life 1 or 2, the shell part at index Life - 1 is removed, and life drops only
            // if the removal succeeds. The sound plays either way, and the monster survives.
            bool IsRemoved = MonsterAnim.ShellAmor.RemovePart(Life - 1);

            if (IsRemoved)
            {
                Effect.CreateObjectEffect(Effect.EffectType.Smoke, new Vector3(MonsterAnim.ShellAmor.transform.position.x, MonsterAnim.ShellAmor.transform.position.y, transform.position.z - 10));

                Life -= 1;
            }

            Sound.PlayInteractiveObjectClip("Skull");
            return false;
        }
        else
        {
            // A Spiky shell that cannot be destroyed costs game time and starts a shake lasting
            // FrameRate frames. Touches during the shake have no effect, and Life 0, or Life 3
            // without IsCannotDestroy, falls through to the kill.
            if (Life == 3 && SType == MonsterType.ShellType.Spiky && MonsterAnim.ShellAmor.IsCannotDestroy)
            {
                if (TimeSpiky == 0)
                {
                    TimeGame.AddTimeGame(-ReadINI.TimeDecreaseWhenTouchSpiky * GameManager.FrameRate);
                    Camera.main.gameObject.SendMessage("CameraShaking", true);
                    TimeSpiky = GameManager.FrameRate;

                   Sound.PlayOtherAudioClip(Sound.SpikyTapping, 1f);

                    TimeGame.Shak();
                }
                return false;
            }

            Score.IncreaseScore(new Vector3(transform.position.x, transform.position.y, 0), 0, MColor);


            Effect.CreateDieEffect(new Vector3(transform.position.x, transform.position.y, 10));
            Sound.PlayDieClip(MColor);

            MonsterController.OnMonsterTouch(this.gameObject);
            // The GameObject is destroyed immediately after MonsterController is notified, so
            // callers must not use this component afterwards.
            DestroyImmediate(this.gameObject);

            return true;

        }
    }

    /// <summary>
    /// Draws three red lines per centre-area direction at the full collider radius, wider than the
    /// 0.55 radius used by CheckCanMove, each one move long.
    /// </summary>
    void OnDrawGizmos()
    {
        if (CanMoveDirection == null)
        {
            return;
        }
        for (int i = 0; i < CanMoveDirection.Count; i++)
        {
            Vector3[] Positons = new Vector3[3];
            Vector3 hDir = Vector3.Cross(TotalDirection[(int)CanMoveDirection[i]], Vector3.forward).normalized;
            Positons[0] = ColliderObject.transform.position + hDir * ColliderObject.GetComponent<CapsuleCollider>().radius;

            Positons[1] = ColliderObject.transform.position;

            Positons[2] = ColliderObject.transform.position - hDir * ColliderObject.GetComponent<CapsuleCollider>().radius;

            for (int j = 0; j < 3; j++)
            {

                Gizmos.color = Color.red;
                Gizmos.DrawLine(Positons[j], Positons[j] + TotalDirection[(int)CanMoveDirection[i]].normalized * Speed * TimeMove * GameManager.FrameRate);
            }
        }
    }



}
