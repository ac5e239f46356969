/*
 * Contract for driving an actor: playing animations, visual states and activities with optional
 * completion callbacks, moving along a path, setting or forcing position and rotation, and
 * querying pose and motion state.
 */
using System;
using UnityEngine;

namespace GalsaNia.Assets.Scripts.Actors
{
    public interface IActorController
    {
        float DefaultMovementSpeed { get; set; }
        float GetDistanceToTarget();
        /// <summary>
        /// The abortFadeTime default of -1 differs from the 0 default of AbortCurrentAnimation.
        /// </summary>
        void PlayAnimation(string animName, GalsaNia.Animations.AnimationCompleteCallback onAnimComplete = null, float abortFadeTime = -1f);
        void SetVisualState(string visualStateName, GalsaNia.Animations.AnimationCompleteCallback onAnimComplete = null);
        void SetActivity(string activity, GalsaNia.Animations.AnimationCompleteCallback onAnimComplete = null);
        void StopAnimation();
        /// <summary>
        /// The optional callback receives a MotionActionResult for the move.
        /// </summary>
        void MoveOnPath(Path path, float posTolerance, Action<MotionActionResult> callback = null);
        void StopMove();
        void SetTargetRotation(Quaternion rot, float tolerance = 0f);
        void SetTargetPosition(Vector3 pos);
        void SetLookAtPosition(Vector3 targetPosition, float tolerance = 0f);
        void ForcePosition(Vector3 pos);
        void AbortCurrentAnimation(float fadeTime = 0f);
        bool IsTargetRotationReached();
        GalsaNia.Animations.AutoAnimationController GetAutoAnimationController();
        MotionState GetMotionState();
        Vector3 GetPosition();
        Quaternion GetRotation();
        Vector3 GetForwardDir();
        void ForceRotation(Quaternion rot);
        void ForceTargetRotation();
        void ForceTargetPosition();
    }
}
