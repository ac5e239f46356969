using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using UnityEngine;

namespace GalsaNia.Assets.Scripts.Actors
{
    /// <summary>
    /// Moves and animates the actor of its game object. It walks toward its target position, or through
    /// the nodes of a path, at DefaultMovementSpeed and turns toward its target rotation at TurnSpeed.
    /// Animations go through an AutoAnimationController: the actor is in one visual state of its
    /// config at a time; while it stands idle with nothing queued, it plays animations of that state
    /// picked by the filter. An animation whose TargetSate names another state brings the actor into
    /// that state when it completes.
    /// </summary>
    public class ActorController : MonoBehaviour, IActorController
    {
        /// <summary>
        /// Degrees per second.
        /// </summary>
        public float TurnSpeed = 360f;

        private AutoAnimationController _animations;
        private AutoAnimationConfig _config;
        private AutoAnimationStateCollection _states;
        private IAutoAnimationFilter _filter;
        private IAnimationPlayer _player;
        private string _visualState;
        private AutoAnimationActivityConfig _activity;
        private AutoAnimationPlaybackItem _animation;

        private bool _moving;
        private Vector3 _targetPosition;
        private Path _path;
        private int _nodeIndex;
        private float _posTolerance;
        private Action<MotionActionResult> _pathCallback;

        private bool _turning;
        private Quaternion _targetRotation;
        private float _rotationTolerance;

        /// <summary>
        /// Units per second.
        /// </summary>
        public float DefaultMovementSpeed { get; set; } = 1f;

        /// <summary>
        /// Creates the actor's AutoAnimationController on the given player and puts the actor into the
        /// first state of the config.
        /// </summary>
        public void Init(AutoAnimationConfig config, IAnimationResourceProvider resources, IAutoAnimationFilter filter, IAnimationPlayer player)
        {
            _animations = new AutoAnimationController();
            _animations.Init(config, resources, filter, player);
            _config = config;
            _states = new AutoAnimationStateCollection(config.States);
            _filter = filter;
            _player = player;
            _visualState = config.States != null && config.States.Count > 0 ? config.States[0].Name : null;
        }

        void Awake()
        {
            _targetPosition = transform.position;
            _targetRotation = transform.rotation;
        }

        void Update()
        {
            if (_moving)
                Walk(DefaultMovementSpeed * Time.deltaTime);
            if (_turning) {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, _targetRotation, TurnSpeed * Time.deltaTime);
                _turning = Quaternion.Angle(transform.rotation, _targetRotation) > 0f;
            }
            if (_animations != null && _player.InputRequired && GetMotionState() == MotionState.Idle)
                PlayStateAnimation();
        }

        /// <summary>
        /// Passes the nodes that this frame's step reaches, carrying the rest of the step on, and faces
        /// the way it walks. A path ends once its last node is within posTolerance.
        /// </summary>
        private void Walk(float step)
        {
            var position = transform.position;
            while (_path != null && _nodeIndex < _path.Count - 1 && Vector3.Distance(position, _targetPosition) <= step) {
                step -= Vector3.Distance(position, _targetPosition);
                position = _targetPosition;
                _targetPosition = _path[++_nodeIndex].TargetPosition;
            }
            FaceTowards(_targetPosition - position, 0f);
            transform.position = Vector3.MoveTowards(position, _targetPosition, step);

            var arrived = _path == null
                ? transform.position == _targetPosition
                : _nodeIndex == _path.Count - 1 && _path[_nodeIndex].Distance(transform.position) <= _posTolerance;
            if (arrived) {
                _moving = false;
                _targetPosition = transform.position;
                EndPath(MotionActionResult.Success);
            }
        }

        private void EndPath(MotionActionResult result)
        {
            var callback = _pathCallback;
            _path = null;
            _pathCallback = null;
            if (callback != null)
                callback(result);
        }

        public float GetDistanceToTarget()
        {
            return Vector3.Distance(transform.position, _targetPosition);
        }

        /// <summary>
        /// Drops the queued animations and queues the named one, after the current animation or, when
        /// abortFadeTime is 0 or more, cutting the current animation short with that fade.
        /// </summary>
        public void PlayAnimation(string animName, AnimationCompleteCallback onAnimComplete = null, float abortFadeTime = -1f)
        {
            var anim = _states.GetAnimationWhere(a => a.Name == animName);
            if (anim == null) {
                Report(onAnimComplete, AnimationResult.Failed, animName, "No animation " + animName);
                return;
            }
            _animations.ClearPendingAnimations();
            if (abortFadeTime >= 0f)
                _animations.AbortCurrentAnimation(abortFadeTime);
            _animation = Enqueue(anim, onAnimComplete);
        }

        /// <summary>
        /// Leaves any activity and brings the actor into the state; the callback runs once it is there.
        /// </summary>
        public void SetVisualState(string visualStateName, AnimationCompleteCallback onAnimComplete = null)
        {
            if (FindState(visualStateName) == null) {
                Report(onAnimComplete, AnimationResult.Failed, visualStateName, "No visual state " + visualStateName);
                return;
            }
            _activity = null;
            EnterState(new List<string> { visualStateName }, onAnimComplete);
        }

        /// <summary>
        /// Brings the actor into one of the activity's states; while idle it may then also play the
        /// animations that move it between them.
        /// </summary>
        public void SetActivity(string activity, AnimationCompleteCallback onAnimComplete = null)
        {
            var config = _config.Activities == null ? null : _config.Activities.Find(a => a != null && a.Name == activity);
            if (config == null || config.States == null || config.States.Count == 0) {
                Report(onAnimComplete, AnimationResult.Failed, activity, "No activity " + activity);
                return;
            }
            _activity = config;
            EnterState(config.States, onAnimComplete);
        }

        /// <summary>
        /// Plays an animation of the current state whose TargetSate is one of the states, or switches
        /// straight to the first of them when the current state has none.
        /// </summary>
        private void EnterState(List<string> states, AnimationCompleteCallback onAnimComplete)
        {
            if (states.Contains(_visualState)) {
                Report(onAnimComplete, AnimationResult.Success, _visualState, null);
                return;
            }
            var transitions = StateAnimations(a => states.Contains(a.TargetSate));
            var anim = _filter.FilterAnimations(transitions, GetForwardDir()) ?? transitions.FirstOrDefault();
            if (anim == null) {
                _visualState = states[0];
                Report(onAnimComplete, AnimationResult.Success, _visualState, null);
                return;
            }
            _animations.ClearPendingAnimations();
            Enqueue(anim, onAnimComplete);
        }

        /// <summary>
        /// Animations that keep the actor in its state, or move it to another state of its activity.
        /// </summary>
        private void PlayStateAnimation()
        {
            var anim = _filter.FilterAnimations(StateAnimations(a => string.IsNullOrEmpty(a.TargetSate) || a.TargetSate == _visualState
                || _activity != null && _activity.States.Contains(a.TargetSate)), GetForwardDir());
            if (anim != null)
                Enqueue(anim, null);
        }

        private List<AutoAnimationAnimConfig> StateAnimations(Func<AutoAnimationAnimConfig, bool> predicate)
        {
            var state = FindState(_visualState);
            if (state == null || state.Animations == null)
                return new List<AutoAnimationAnimConfig>();
            return state.Animations.Where(a => a != null && predicate(a)).ToList();
        }

        private AutoAnimationStateConfig FindState(string name)
        {
            return _config.States == null ? null : _config.States.Find(s => s != null && s.Name == name);
        }

        private AutoAnimationPlaybackItem Enqueue(AutoAnimationAnimConfig anim, AnimationCompleteCallback onAnimComplete)
        {
            return _animations.EnqueueAnimation(anim, result => {
                if (result.AnimResult == AnimationResult.Success && !string.IsNullOrEmpty(anim.TargetSate))
                    _visualState = anim.TargetSate;
                if (onAnimComplete != null)
                    onAnimComplete(result);
            });
        }

        private static void Report(AnimationCompleteCallback callback, AnimationResult result, string name, string info)
        {
            if (callback != null)
                callback(new CallbackResult { AnimResult = result, AnimationName = name, AdditionalInfo = info });
        }

        /// <summary>
        /// Drops the queued animations and ends the current one at once.
        /// </summary>
        public void StopAnimation()
        {
            _animations.ClearPendingAnimations();
            _animations.AbortCurrentAnimation();
        }

        /// <summary>
        /// Ends a path being walked (Canceled) first; a null or empty path fails at once.
        /// </summary>
        public void MoveOnPath(Path path, float posTolerance, Action<MotionActionResult> callback = null)
        {
            StopMove();
            if (path == null || path.Count == 0) {
                if (callback != null)
                    callback(MotionActionResult.Failed);
                return;
            }
            _path = path;
            _nodeIndex = 0;
            _posTolerance = posTolerance;
            _pathCallback = callback;
            _targetPosition = path[0].TargetPosition;
            _moving = true;
        }

        /// <summary>
        /// Stops where the actor stands; a path being walked ends as Canceled.
        /// </summary>
        public void StopMove()
        {
            _moving = false;
            _targetPosition = transform.position;
            EndPath(MotionActionResult.Canceled);
        }

        public void SetTargetRotation(Quaternion rot, float tolerance = 0f)
        {
            _targetRotation = rot;
            _rotationTolerance = tolerance;
            _turning = true;
        }

        /// <summary>
        /// Walks straight to the position; a path being walked ends as Canceled.
        /// </summary>
        public void SetTargetPosition(Vector3 pos)
        {
            EndPath(MotionActionResult.Canceled);
            _targetPosition = pos;
            _moving = true;
        }

        /// <summary>
        /// Turns about the up axis until it faces the position.
        /// </summary>
        public void SetLookAtPosition(Vector3 targetPosition, float tolerance = 0f)
        {
            FaceTowards(targetPosition - transform.position, tolerance);
        }

        private void FaceTowards(Vector3 direction, float tolerance)
        {
            direction.y = 0f;
            if (direction != Vector3.zero)
                SetTargetRotation(Quaternion.AngleAxis(Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg, Vector3.up), tolerance);
        }

        /// <summary>
        /// Places the actor; a walk goes on from there, otherwise the actor stays.
        /// </summary>
        public void ForcePosition(Vector3 pos)
        {
            transform.position = pos;
            if (!_moving)
                _targetPosition = pos;
        }

        public void AbortCurrentAnimation(float fadeTime = 0f)
        {
            _animations.AbortCurrentAnimation(fadeTime);
        }

        /// <summary>
        /// True when the rotation is within the tolerance of the target rotation.
        /// </summary>
        public bool IsTargetRotationReached()
        {
            return !_turning || Quaternion.Angle(transform.rotation, _targetRotation) <= _rotationTolerance;
        }

        public AutoAnimationController GetAutoAnimationController()
        {
            return _animations;
        }

        /// <summary>
        /// Walk while moving, StandTurn while turning on the spot, PlayAnimation until an animation
        /// started with PlayAnimation has ended, otherwise Idle.
        /// </summary>
        public MotionState GetMotionState()
        {
            if (_moving)
                return MotionState.Walk;
            if (!IsTargetRotationReached())
                return MotionState.StandTurn;
            if (_animation != null && _animation.State != AutoAnimationPlaybackState.Done)
                return MotionState.PlayAnimation;
            return MotionState.Idle;
        }

        public Vector3 GetPosition()
        {
            return transform.position;
        }

        public Quaternion GetRotation()
        {
            return transform.rotation;
        }

        public Vector3 GetForwardDir()
        {
            return transform.rotation * Vector3.forward;
        }

        public void ForceRotation(Quaternion rot)
        {
            transform.rotation = rot;
            _targetRotation = rot;
            _turning = false;
        }

        public void ForceTargetRotation()
        {
            transform.rotation = _targetRotation;
            _turning = false;
        }

        public void ForceTargetPosition()
        {
            transform.position = _targetPosition;
        }
    }
}
