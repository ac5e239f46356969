

/*
 * Holds what an AnimationCompleteCallback receives: the AnimationResult, the animation's name and
 * optional extra text.
 */
namespace GalsaNia.Animations
{
    public class CallbackResult
    {
        private string _animationName;
        public AnimationResult AnimResult { get; set; }
        public string AnimationName { set{ _animationName = value; }}
        public string AdditionalInfo {get;set;}
    }
}
