namespace PFSchedulerObjects
{
    /// <summary>
    /// The schedule a task runs on. PFTask holds it and writes it with the task's XML.
    /// </summary>
    public class PFSchedule
    {
    }
}
