

namespace GalsaNia.Animations
{
    /// <summary>
    /// Result handed to an AnimationCompleteCallback; the animation name can be set but is never
    /// read back.
    /// </summary>
    public class CallbackResult
    {
        private string an;
        public AnimationResult AnimResult { get; set; }
        public string AnimationName { set{ an = value; }}
        public string AdditionalInfo {get;set;}
    }
}
