/*
 * Runs a two-page tutorial panel. show marks the tutorial as played, opens the first page and
 * resets the hand tween and coconuts, and after one second it plays the panel's Animation.
 * hitCoconut_1 to hitCoconut_5 map to coconut indexes 0 to 4. Each hit spawns an effect and a
 * bullet aimed at the egg and hides that coconut. Half a second later it spawns a hit effect and
 * sets the egg's health from that index. Passing the last page hides the panel and starts the
 * game.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class UIIntructionControl : MonoBehaviour {


    /// <summary>
    /// Step starts at -1, so the first nextStep call, made by show, lands on STEP_COMBO (0) and
    /// opens page 0.
    /// </summary>
    private const int STEP_BEGIN = -1;
    private const int STEP_COMBO = 0;
    private const int STEP_SPIKE = 1;
    private const int STEP_TOTAL = 2;

    public static UIIntructionControl instance;


    UIControl uiControl;

    public Egg egg;
    public SkeletonAnimation[] coconutList;
    public GameObject bullet;
    public GameObject effect;
    public GameObject effectEggHit;
    public TweenRotation twRhand;
    public GameObject[] content;

    /// <summary>
    /// Every spawned effect and bullet is tracked here, so cleanEffect can destroy them when the
    /// page changes or the panel closes.
    /// </summary>
    System.Collections.Generic.List<GameObject> EffectList;

    int step = STEP_BEGIN ;

    Animation animIntruction;

    /// <summary>
    /// Because this is static, the value survives scene reloads. TitleScreenControl reads it to
    /// decide whether Play goes straight to the game.
    /// </summary>
    public static bool  IS_PLAY_TUTORIAL = false ;
	// Use this for initialization
	void Start () {
        instance = this;
        uiControl = this.GetComponent<UIControl>();
        animIntruction =this.GetComponent<Animation>();
        EffectList = new System.Collections.Generic.List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void setToBeginning()
    {

        animIntruction.Stop() ;
             twRhand.ResetToBeginning();
        twRhand.gameObject.SetActive(false);
        // Loop keeps the hand tween repeating until hitCoconut_5 switches it to Once.
        twRhand.style = UITweener.Style.Loop;
        foreach (var item in coconutList)
        {
            item.gameObject.SetActive(true);
            item.state.TimeScale = Random.Range(0.9f, 1.2f);
        }
    }
    public void show()
    {
        IS_PLAY_TUTORIAL = true; 
        this.step = STEP_BEGIN;
        nextStep();
        uiControl.show();
        setToBeginning();
        // hide cancels this pending call by the same name, so playIntruction cannot fire after the
        // panel has closed.
        Invoke("playIntruction", 1);
    }


    public void hide()
    {
        cleanEffect();
        this.CancelInvoke("playIntruction");
        animIntruction.Stop(); 
        twRhand.gameObject.SetActive(false);

        uiControl.hide();
        GameManager.instance.StartGame();
        Sound.playClickButton();
    }


    void cleanEffect()
    {
        foreach (var item in EffectList)
        {
            Destroy(item);
        }
    }
    /// <summary>
    /// With step reset to -1 by show, the first call gives 0 and shows page 0. The second gives 1
    /// and swaps to page 1. The third gives 2 and calls hide, which starts the game. Any later call
    /// falls to default and only plays the click sound.
    /// </summary>
    public void nextStep()
    {
        step++;

        switch (step)
        {
            case STEP_COMBO:
                content[0].SetActive(true); 
                break;
            case STEP_SPIKE:
                cleanEffect();
                animIntruction.Stop(); 
                content[0].SetActive(false);
                content[1].SetActive(true);     
                break;
            case STEP_TOTAL:
                content[1].SetActive(false);
                hide();
                break;
            default:
                break;
        }
        Sound.playClickButton();
    }

    public void playIntruction()
    {
        this.GetComponent<Animation>().Play();
        twRhand.gameObject.SetActive(true);
        twRhand.ResetToBeginning();
        twRhand.PlayForward();

        foreach (var item in coconutList)
        {
            item.gameObject.SetActive(true);
            item.state.TimeScale = Random.Range(0.9f, 1.2f);
        }
    }

    /// <summary>
    /// The hit effect is placed 10 units above the egg in y and then pushed 0.1 further in z. After
    /// that, the egg's health is set from the coconut index.
    /// </summary>
    IEnumerator shakeTheEgg(float waitTime,int index)
    {

        yield return new WaitForSeconds(waitTime);
        

        Vector3 pos = egg.transform.position;
        pos.y += 10;

        GameObject effectDead = Instantiate(effectEggHit, pos, Quaternion.identity) as GameObject;
        EffectList.Add(effectDead);
        effectDead.GetComponent<DieEffect>().setLocalScale(Vector3.one * 2f);
        pos = effectDead.transform.position;
        pos.z += 0.1f; 
        effectDead.transform.position = pos;
        Sound.PlayDieClip( MonsterType.Color.Red);
        this.egg.setHealthByIndex(index );
        this.egg.ShakEggLittle(  );
    }


    void hitCoconut(int index)
    {
        Vector3 pos = coconutList[index].transform.position;
        Vector3 posTarget = egg.transform.position;

        Vector3 posEff = pos;
        posEff.y += 30;

        GameObject eff1 = Instantiate(effect, posEff, Quaternion.identity) as GameObject;
        EffectList.Add(eff1);

        GameObject b = Instantiate(bullet, coconutList[index].transform.position, Quaternion.identity) as GameObject;
        EffectList.Add(b);
        // The bullet is aimed 100 units lower in z than the egg itself.
        posTarget.z -= 100;
        b.GetComponent<Bullet>().Set(posTarget, MonsterType.Color.Red, 0);
        StartCoroutine(shakeTheEgg(0.5f, index));
        Sound.PlayDieClip( MonsterType.Color.Red );

        coconutList[index].gameObject.SetActive(false);
    }

    public void hitCoconut_1()
    {
        hitCoconut( 0 );
    }
    public void hitCoconut_2()
    {
        hitCoconut(1);
    }

    public void hitCoconut_3()
    {
        hitCoconut(2);
    }
    public void hitCoconut_4()
    {
        hitCoconut(3);
    }
    public void hitCoconut_5()
    {
        hitCoconut(4);
        twRhand.style = UITweener.Style.Once;
    }
}
