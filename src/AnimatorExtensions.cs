using System;
using UnityEngine;

public static class AnimatorExtensions {
	/// <summary>
	/// Length of the clip named state, or 0 when the controller has no such clip.
	/// </summary>
	public static float getAnimationLength(this Animator animator, string state) {
		foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips) {
			if (clip.name == state) {
				return clip.length;
			}
		}
		return 0;
	}

	public static void setOnCompleted(this Animator animator, string state, Action action) {
		LeanTween.delayedCall (animator.getAnimationLength (state), action);
	}
}
