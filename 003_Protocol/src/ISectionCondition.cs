/// <summary>
/// Contract with two bool-returning calls, Condition and Execute, for implementers.
/// </summary>
public interface ISectionCondition
{
    bool Condition();
    bool Execute();
}
