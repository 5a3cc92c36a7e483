/// <summary>
/// Holds the name of whatever caused a death, read through GetMurder.
/// </summary>
public class DeathInfo
{
    public DeathInfo(string murder)
    {
        this.murder = murder;
    }

    public string GetMurder()
    {
        return murder;
    }

    private string murder;
}
