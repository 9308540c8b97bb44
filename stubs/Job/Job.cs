// Stands in for the coroutine-job helper class Job of an outside plug-in; the game only names it as a field type.
public class Job
{
}
