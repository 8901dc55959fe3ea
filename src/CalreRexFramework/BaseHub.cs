namespace CalreRexFramework
{
    /// <summary>
    /// A manager that does one part of the work and reports to the controllers with PostMessage.
    /// </summary>
    public class BaseHub : BaseManager
    {
    }
}
