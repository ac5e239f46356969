/*
 * Declares motion contracts for actors: a path node with a target position and distance query, the
 * result and state enums of a motion, and a wrapper whose Update reads a driver for walk, turn and
 * stop requests, current animation, speed, angle and fade time.
 */
using UnityEngine;

namespace GalsaNia.Assets.Scripts.Actors
{
    public interface IPathNode
    {
        Vector3 TargetPosition { get; set; }
        float Distance(Vector3 pos);
    }
    
    public enum MotionActionResult
    {
        Success, Canceled, Failed
    }
    
    public enum MotionState
    {
        Idle, StartWalk, Walk, 
        StartTurnAround, StandTurn, StartStandTurn, TurnAround,
        Stop,
        PlayAnimation
    }

    public interface IMecaWrapper
    {
        float SteerRatio { get; set; }
        void Update(IMecaDriver driver);        
        float GetCurrentActiveStateNormalizedTime();
        void SetCurrentActiveStateNormalizedTime(float nt, float fadeTime);
        MotionState MotionState { get; set; }
        RuntimeAnimatorController Controller { get; set; }
    }

    public interface IMecaDriver
    {
        bool IsStandTurnRequested();
        bool IsTurnAroundRequested();
        bool IsWalkRequested();
        bool IsStopRequested();
        /// <summary>
        /// Each out value is nullable, so a match may fix position, rotation, both or neither.
        /// </summary>
        bool IsMatchRequired(out Vector3? pos, out Quaternion? rot);
        void UpdateCurrentAnimation();
        GalsaNia.Animations.AutoAnimationPlaybackItem CurrentAnimation { get; }
        float MoveSpeed { get; }
        float MoveAngle { get; }
        float CurrentClipFadeTime { get; }
    }
}
