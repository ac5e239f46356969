namespace GalsaNia.Quatatia.Modules.Agents.Jobs
{
    /// <summary>
    /// The agent stops where it is and stands, playing its idle animations, until the job is
    /// stopped.
    /// </summary>
    public class IdleJob : AgentJob
    {
        protected override void OnStart()
        {
            Controller.StopMove();
        }
    }
}
