/// <summary>
/// Plays back a crafting result for PopupTypeMakeProgress. The server decides the craft and sends
/// how many success and fail steps it took (ten steps fill a bar, so the side that reached 10 won);
/// each Step adds one success or fail step in a random order until both counts are reached. A side
/// with more steps left is more likely to move, so the bars race as the odds stood.
/// </summary>
public class CreateSimulator
{
	public int success;
	public int fail;

	private int successCount;
	private int failCount;
	private System.Random random = new System.Random();

	public CreateSimulator(int _successCount, int _failCount)
	{
		Init(_successCount, _failCount);
	}

	public void Init(int _successCount, int _failCount)
	{
		successCount = _successCount;
		failCount = _failCount;
		success = 0;
		fail = 0;
	}

	public void Step()
	{
		int successLeft = successCount - success;
		int failLeft = failCount - fail;
		if (successLeft <= 0 && failLeft <= 0)
			return;

		if (random.Next(successLeft + failLeft) < successLeft)
			success++;
		else
			fail++;
	}
}
