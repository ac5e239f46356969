namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// A challenge to upgrade the event's building while the challenge runs.
    /// </summary>
    public class UpgradeBuildingChallenge : BaseChallenge
    {
        public UpgradeBuildingChallenge(VOTimeChallenge data) : base(data)
        {
        }
    }
}
