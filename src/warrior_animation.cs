/*
 * Cuts the warrior model's base animation into named clips by frame range at Start. It then
 * assigns them to the player controller's action slots by ActionID, one clip per action plus an
 * alternative clip for IDLE.
 */
using System;
using UnityEngine;

[Serializable]
public class warrior_animation : MonoBehaviour {
    public PlayerController player;

    public virtual void Start() {
        animation.AddClip(animation.clip, "idle", 0, 100, true);
        // The ranges need not follow frame order; each clip names its own start and end frame.
        animation.AddClip(animation.clip, "wait_battle", 184, 234, true);
        animation.AddClip(animation.clip, "run", 138, 160);
        animation.AddClip(animation.clip, "attack", 567, 602, true);
        animation.AddClip(animation.clip, "talk", 353, 429, true);
        animation.AddClip(animation.clip, "charge", 161, 183, true);
        animation.AddClip(animation.clip, "hit", 235, 270, true);
        animation.AddClip(animation.clip, "die", 430, 500);

        // Needs player set and its actions array holding an entry at each ActionID index used
        // here.
        player.actions[(int)PlayerController.ActionID.IDLE].animationClip = animation.GetClip("idle");
        // IDLE also carries wait_battle as its alternative clip.
        player.actions[(int)PlayerController.ActionID.IDLE].alternativeAnimationClip = animation.GetClip("wait_battle");
        player.actions[(int)PlayerController.ActionID.RUN].animationClip = animation.GetClip("run");
        player.actions[(int)PlayerController.ActionID.ATTACK].animationClip = animation.GetClip("attack");
        // Both dance actions play the same talk clip.
        player.actions[(int)PlayerController.ActionID.DANCE_1].animationClip = animation.GetClip("talk");
        player.actions[(int)PlayerController.ActionID.DANCE_2].animationClip = animation.GetClip("talk");
        player.actions[(int)PlayerController.ActionID.DIE].animationClip = animation.GetClip("die");
        player.actions[(int)PlayerController.ActionID.TAKE_DAMAGE].animationClip = animation.GetClip("hit");
    }

    public virtual void Main() { }
}
