// The services kept across scenes that fetch from the server once boot enables them.
public abstract class SolvaraService<T> : SolvaraMonoSingleton<T> where T : SolvaraService<T>
{
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        enabled = false;
    }
}
