namespace Alvario.Packages.MaterialAnimations
{
    /// <summary>
    /// How BaseAnimator maps its timer: Loop wraps at Duration, Ping runs forward and back over
    /// twice the Duration, Once stops at the end. Loop is 0, the value a new component holds.
    /// </summary>
    public enum AnimationType
    {
        Loop = 0,
        Ping,
        Once
    }
}
