/// <summary>
/// Wraps an int in a class so several holders can share and change one value.
/// </summary>
public class RefInt
{
    public int i;

    public RefInt(int value)
    {
        i = value;
    }
}
