/*
 * Shows one shell graphic chosen by a monster's remaining life. For the three-life shell, it also
 * toggles between a spiky, indestructible state and a breakable one. Set picks the active entry of
 * ShellObject and starts the toggle. SetShellEnable then reschedules itself so each state lasts
 * its own configured time, and IsAvailbe offers the same cycle counted in frames. RemovePart hides
 * one piece of the shell only while it is breakable, and SetShellGraphicDirection poses the shell
 * for the monster's facing.
 */
using UnityEngine;

public class Shell : MonoBehaviour {
	
	public GameObject[] ShellObject;
	int CurrentShell;
	
	public  bool IsCannotDestroy = false;
	private int CurrentTimeSheel = 0;
	
	public void Set(int Life)
	{
		CancelInvoke();
		// Life maps to array index Life-1. Life 0 gives -1, which means no shell is shown.
		CurrentShell = Life - 1;
		
		if(CurrentShell == 2)
		{
			// Cleared first so that the following SetShellEnable call flips it on and the cycle
			// starts in the spiky state.
			IsCannotDestroy = false;
			SetShellEnable();
		}

		if(CurrentShell == -1)
		{
			for(int i = 0;i < ShellObject.Length;i++)
				ShellObject[i].SetActive(false);
		}
		else
		{
			for(int i = 0;i < ShellObject.Length;i++)
				if(i == CurrentShell)
					ShellObject[i].SetActive(true);
				else
					ShellObject[i].SetActive(false);
		}
	}
	
	public void SetShellEnable()
	{
		if(IsCannotDestroy)
		{
			IsCannotDestroy = false;
			ShellObject[CurrentShell].gameObject.SetActive(false);

			CancelInvoke();
			// Each call cancels and reschedules itself, so only the first delay takes effect. The
			// spiky state lasts TimeSpikyEnable seconds and the breakable state lasts
			// TimeSpikyDisable seconds.
			InvokeRepeating("SetShellEnable",ReadINI.TimeSpikyDisable,ReadINI.TimeSpikyEnable);
		}
		else
		{
			IsCannotDestroy = true;
			ShellObject[CurrentShell].gameObject.SetActive(true);

			CancelInvoke();
			InvokeRepeating("SetShellEnable",ReadINI.TimeSpikyEnable,ReadINI.TimeSpikyDisable);
		}
	}
	
	public void IsAvailbe()
	{
		// With TimeSpikyEnable 2, TimeSpikyDisable 3 and 60 frames per second, the shell turns
		// breakable at frame 120 and spiky again at frame 300, when the counter restarts at 0.
		if(CurrentTimeSheel < ReadINI.TimeSpikyEnable * GameManager.FrameRate)
			CurrentTimeSheel ++;
		else if(CurrentTimeSheel == ReadINI.TimeSpikyEnable * GameManager.FrameRate)
		{
			CurrentTimeSheel ++;
			IsCannotDestroy = false;
			ShellObject[CurrentShell].gameObject.SetActive(false);
		}
		else if(CurrentTimeSheel < (ReadINI.TimeSpikyEnable + ReadINI.TimeSpikyDisable) * GameManager.FrameRate)
			CurrentTimeSheel ++;
		else
		{
			
			ShellObject[CurrentShell].gameObject.SetActive(true);
			IsCannotDestroy = true;
			CurrentTimeSheel = 0;
		}
	}
	
	public bool RemovePart(int Life)
	{
		if(CurrentShell != -1 && !IsCannotDestroy)
		{
			// The Life argument is used as the child index within the current shell.
			ShellObject[CurrentShell].transform.GetChild(Life).gameObject.SetActive(false);
			return true;
		}
		return false;
	}
	
	public void SetShellGraphicDirection(string D, MonsterType.Type T)
	{
		Vector3 BossAdjustVector = Vector3.zero;
		Vector3 BossAdjustVector2 = Vector3.zero;
		if(T == MonsterType.Type.Boss)
		{
			BossAdjustVector = new Vector3(0,-0.65f,0);
			BossAdjustVector2 = new Vector3(0.15f,0,0);
		}
		
		if(CurrentShell == -1)
			return;
		
		switch(D)
		{
			case "Left":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.46f,0.8f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,5);
				break;
			case "Right":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.46f,0.8f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,5);
				break;
			case "Up":	
				ShellObject[CurrentShell].transform.localPosition = new Vector3(0.07f,0.87f,-1) + BossAdjustVector;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-35);
				break;
			case "Down":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(0.07f,0.82f,-1) + BossAdjustVector;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-35);
				break;
			case "UpLeft":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.14f,0.88f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-20);
				break;
			case "UpRight":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.14f,0.88f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-20);
				break;
			case "DownLeft":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.14f,0.88f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-20);
				break;
			case "DownRight":
				ShellObject[CurrentShell].transform.localPosition = new Vector3(- 0.14f,0.88f,-1) + BossAdjustVector + BossAdjustVector2;
				ShellObject[CurrentShell].transform.localEulerAngles = new Vector3(0,0,-20);
				break;
		}
	}
}
