/*
 * Handles a breakable scene object. Awake and Reset set the graphic's z from the collider's y and
 * leave the follow-up animation hidden; Reset also turns the collider and touch objects back on.
 * Broken moves the graphic to near background depth, disables both objects, plays the broken
 * animation, shows NextAnim and plays the object's sound.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {
    private SkeletonAnimation Anim;
    public GameObject ColliderObject;
    public GameObject GraphicObject;
    public GameObject TouchObject;
    public string BrokenName;
    public SkeletonAnimation NextAnim;
    public string Name;
    private void Awake() {
        GraphicObject.transform.position = new Vector3(GraphicObject.transform.position.x, GraphicObject.transform.position.y, GameManager.GetZPosition(ColliderObject.transform.position.y));
        Anim = GraphicObject.GetComponent<SkeletonAnimation>();
        SetNextAnim(false);
    }
    public void Reset() {
        GraphicObject.transform.position = new Vector3(GraphicObject.transform.position.x, GraphicObject.transform.position.y, GameManager.GetZPosition(ColliderObject.transform.position.y));
        ColliderObject.SetActive(true);
        TouchObject.SetActive(true);
        // Anim is null when GraphicObject has no SkeletonAnimation.
        if(Anim != null){
            Anim.Reset();
        }
        SetNextAnim(false);
    }
    private void Broken() {
        // Z is set half a unit below GameManager.BackGroundDeep instead of being derived from y.
        GraphicObject.transform.position = new Vector3(GraphicObject.transform.position.x, GraphicObject.transform.position.y, GameManager.BackGroundDeep-0.5f);
        ColliderObject.SetActive(false);
        TouchObject.SetActive(false);
        PlayAnim(0, BrokenName, false);
        SetNextAnim(true);

        Sound.PlayInteractiveObjectClip(Name);
    }
    private void PlayAnim(int n, string Name, bool IsLoop) {
        // Animation names shorter than two characters play nothing.
        if (Anim != null && Name.Length > 1) {
            Anim.state.SetAnimation(n, Name, false);
        }
    }

    private void SetNextAnim(bool boo){
        if(NextAnim != null){
            NextAnim.gameObject.SetActive(boo);
        }
    }
}
