/*
 * Drives a Spine skeleton animation for a monster facing one of eight directions, using five
 * skeleton assets and mirroring the x scale for the three left-facing ones. DirectionIndex tracks
 * the facing so SetAnimationCircle can turn it step by step through
 * MonsterController.AnimationName. Playback speed is chosen so one cycle of the current animation
 * takes a requested time, and Update reapplies it each frame only in the Game and ChangeRoom
 * states and when not stopped, otherwise setting speed 0.
 */
using UnityEngine;
using System;

public class MonsterAnimation : MonoBehaviour
{

    public SkeletonDataAsset Up, Down, Right, UpRight, DownRight;
    public SkeletonAnimation MonsterAnim;
    public SkeletonAnimation BossEffect;
    public AnimationCurve TranparentAlpha;
    public Shell ShellAmor;
    /// <summary>
    /// Index 0..7 runs Right, UpRight, Up, UpLeft, Left, DownLeft, Down, DownRight, as set by the
    /// switch below.
    /// </summary>
    public int DirectionIndex;

    private bool IsStop;
    private float t; 
    private float Scale;

    public void SetAnimationCircle(int D, MonsterType.Type T)
    {
        // Overflow resets to the other end instead of wrapping by remainder, e.g. 7 + 2 gives 0,
        // not 1.
        DirectionIndex += D;
        if (DirectionIndex > (MonsterController.AnimationName.Length - 1))
        {
            DirectionIndex = 0;
        }
        else if (DirectionIndex < 0)
        {
            DirectionIndex = MonsterController.AnimationName.Length - 1;
        }

        SetAnimation(MonsterController.AnimationName[DirectionIndex],T);

    }
  
    public void ShowAnimation(string Name, MonsterType.Type T)
    {
        
        SetAnimation(Name,T);
    }

	public void SetAnimation(float TimeAnim,string Name,MonsterType.Type T)
	{
		IsStop = false;
		SetAnimation (Name, T);
		// Reads the animation just set on track 0, so it must follow SetAnimation; a 1 s cycle in
		// 0.5 s gives scale 2.
		Scale = MonsterAnim.state.GetCurrent (0).animation.duration / TimeAnim;
		MonsterAnim.timeScale =Scale;
	}

	public void EnableEffect(bool Boo)
	{

	}

    public void UpdateAlpha(float f,bool IsComplicated,GameObject ShadowObject)
    {
        SkeletonRenderer SR = MonsterAnim.gameObject.GetComponent<SkeletonRenderer>();
        float _a = f;
        if (IsComplicated)
        {
            // Complicated mode maps f through the curve instead of using it directly.
            _a = TranparentAlpha.Evaluate(f);
        }
        SR.skeleton.a = _a;
        // The shadow follows at 60% of the monster's alpha, e.g. 0.5 gives 0.3.
        ShadowObject.GetComponent<MeshRenderer>().material.color = new Color(1f, 1f, 1f, _a * 0.6f);      
    }
    
    void Update()
    {
        if ((GameManager.GameScr == GameManager.State.Game || GameManager.GameScr == GameManager.State.ChangeRoom) && !IsStop)
        {
            MonsterAnim.timeScale = Scale; 
        }
        else
        {
            MonsterAnim.timeScale = 0f;
        }
    
    }

    public void StopAnimation()
    {
        IsStop = true;
    }

    public string GetAnimationName(Vector3 Direction)
    {
        for(int i = 0; i < MonsterController.Direction.Length; i++)
        {
            // Unity's Vector3 equality is approximate, so near-equal directions still match;
            // unmatched ones fall back to "Right".
            if(Direction == MonsterController.Direction[i])
            {
                return MonsterController.AnimationName[i];
            }
        }
        return "Right";
    }

    private void SetAnimation(string Name, MonsterType.Type T)
    {
        // The shell is updated even for names the switch does not handle, which leave the asset
        // and index unchanged.
        if (ShellAmor != null)
        {
            ShellAmor.SetShellGraphicDirection(Name, T);     
        }
        
        switch (Name)
        {
            case "Up":
                DirectionIndex = 2;
                MonsterAnim.skeletonDataAsset = Up;

                SetFlip(false);
                break;
            case "Down":
                DirectionIndex = 6;
                MonsterAnim.skeletonDataAsset = Down;
                SetFlip(false);
                break;
            case "Left":
                DirectionIndex = 4;
                MonsterAnim.skeletonDataAsset = Right;
                SetFlip(true);
                break;
            case "Right":
                DirectionIndex = 0;
                MonsterAnim.skeletonDataAsset = Right;
                SetFlip(false);
                break;
            case "UpRight":
                DirectionIndex = 1;
                MonsterAnim.skeletonDataAsset = UpRight;
                SetFlip(false);
                break;
            case "DownRight":
                DirectionIndex = 7;
                MonsterAnim.skeletonDataAsset = DownRight;
                SetFlip(false);
                break;
            case "UpLeft":
                DirectionIndex = 3;
                MonsterAnim.skeletonDataAsset = UpRight;
                SetFlip(true);
                break;
            case "DownLeft":
                DirectionIndex = 5;
                MonsterAnim.skeletonDataAsset = DownRight;
                SetFlip(true);
                break;

        }
        // Rebuilds the skeleton so the newly assigned data asset takes effect.
        MonsterAnim.Reset();
    }

    private void SetFlip(bool IsFlip)
    {
        int _s = 1;
        if (IsFlip)
        {
            _s = -1;
        }
        // Keeps the x magnitude and only sets its sign, so repeated flips do not accumulate.
        MonsterAnim.transform.localScale = new Vector3(_s * Mathf.Abs(MonsterAnim.transform.localScale.x), MonsterAnim.transform.localScale.y, MonsterAnim.transform.localScale.z);
    }


}
