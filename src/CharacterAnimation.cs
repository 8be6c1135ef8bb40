/*
 * Each frame, picks a movement clip from whether the character is grounded and from the joystick
 * axes, then cross-fades this object's Animation component to it.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {
    private CharacterController cc;
    private Animation anim;
    /// <summary>
    /// Clips are played by name, so each assigned clip must also exist in the Animation component.
    /// </summary>
    public AnimationClip idle;
    public AnimationClip walkForward;
    public AnimationClip walkBack;
    public AnimationClip walkRight;
    public AnimationClip walkLeft;
    public AnimationClip falling;

    private void Start () {
        cc = GetComponentInChildren<CharacterController>();
        anim = GetComponentInChildren <Animation>() ;       
    }

    /// <summary>
    /// All checks run in order and the last CrossFade wins, so order sets priority: with Vertical
    /// at 0, the forward and back checks both fire, and then idle or a sideways clip overrides
    /// them.
    /// </summary>
    private void LateUpdate () {
        if(cc.isGrounded && ETCInput.GetAxis("Vertical") >= 0 ) {
            GetComponent <Animation>().CrossFade(walkForward.name);
        }
        if(cc.isGrounded && ETCInput.GetAxis("Vertical") <= 0 ) {
            GetComponent <Animation>().CrossFade(walkBack.name);
        }
        if(cc.isGrounded && ETCInput.GetAxis("Vertical") == 0f && ETCInput.GetAxis("Horizontal") == 0f) {
            GetComponent <Animation>().CrossFade(idle.name);
        }
        // When airborne, every grounded check fails, so only falling plays.
        if(!cc.isGrounded) {
            GetComponent <Animation>().CrossFade(falling.name);
        }
        if(cc.isGrounded && ETCInput.GetAxis("Vertical") == 0f && ETCInput.GetAxis("Horizontal") > 0 ) {
            GetComponent <Animation>().CrossFade(walkRight.name);
        }
        if(cc.isGrounded && ETCInput.GetAxis("Vertical") == 0f && ETCInput.GetAxis("Horizontal") < 0 ) {
            GetComponent <Animation>().CrossFade(walkLeft.name);
        }
    }
}
