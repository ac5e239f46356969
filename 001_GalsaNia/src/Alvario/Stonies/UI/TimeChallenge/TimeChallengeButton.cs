using System;
using Alvario.Stonies.Modules.TimeChallenge;
using UnityEngine;

namespace Alvario.Stonies.UI.TimeChallenge
{
    /// <summary>
    /// Column button of a running time challenge; it leaves the column when the challenge's time
    /// has run out.
    /// </summary>
    public class TimeChallengeButton : DataButton<VOTimeChallenge>
    {
        protected override int Priority
        {
            get { return 1; }
        }

        public override event Action<VOTimeChallenge> OnClick;
        public override event Action<ActionButton> OnDestroy;

        public override void Click()
        {
            if (OnClick != null)
                OnClick(Data);
        }

        protected void Update()
        {
            if (Data == null || Data.RemainingTime - (Time.realtimeSinceStartup - Data.TimeOfCreation) > 0f)
                return;
            if (OnDestroy != null)
                OnDestroy(this);
            Destroy(gameObject);
        }
    }
}
