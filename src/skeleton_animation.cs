/*
 * Splits the model's single animation into named clips by frame range at Start. It then hands
 * those clips to the AI controller's action slots, indexed by ActionID, so the controller can play
 * them by action.
 */
using System;
using UnityEngine;

[Serializable]
public class skeleton_animation : MonoBehaviour {
    public AI_Controller ai;

    public virtual void Start() {
        // Each range gives the first and last frame of the base clip, and the true argument adds a
        // loop frame at the end.
        animation.AddClip(animation.clip, "idle", 0, 240, true);
        animation.AddClip(animation.clip, "run", 241, 263);
        animation.AddClip(animation.clip, "wait_battle", 264, 314, true);
        animation.AddClip(animation.clip, "attack", 315, 350, true);
        animation.AddClip(animation.clip, "hit", 351, 386, true);
        animation.AddClip(animation.clip, "die", 387, 457);
        animation.AddClip(animation.clip, "dance", 458, 1275, true);

        // Needs ai set and its actions array holding an entry at every ActionID index used below.
        ai.actions[(int)AI_Controller.ActionID.IDLE].animationClip = animation.GetClip("idle");
        ai.actions[(int)AI_Controller.ActionID.MOVE_TO_PLAYER].animationClip = animation.GetClip("run");
        // The HOT_TO_PLAYER action is given the attack clip.
        ai.actions[(int)AI_Controller.ActionID.HOT_TO_PLAYER].animationClip = animation.GetClip("attack");
        ai.actions[(int)AI_Controller.ActionID.SEARCH_PLAYER].animationClip = animation.GetClip("run");
        ai.actions[(int)AI_Controller.ActionID.PLAY_DANCE].animationClip = animation.GetClip("dance");
        // Battle waiting reuses the idle clip, and every movement action below reuses run.
        ai.actions[(int)AI_Controller.ActionID.BATTLE_WAIT].animationClip = animation.GetClip("idle");
        ai.actions[(int)AI_Controller.ActionID.BATTLE_RUN].animationClip = animation.GetClip("run");
        ai.actions[(int)AI_Controller.ActionID.DIE].animationClip = animation.GetClip("die");
        ai.actions[(int)AI_Controller.ActionID.BATTLE_WALK].animationClip = animation.GetClip("run");
        ai.actions[(int)AI_Controller.ActionID.TAKE_DAMAGE].animationClip = animation.GetClip("hit");
    }

    public virtual void Main() { }
}
