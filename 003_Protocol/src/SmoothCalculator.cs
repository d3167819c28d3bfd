/// <summary>
/// 값을 부드럽게 움직이게 해주는 클래스
/// </summary>
public class SmoothCalculator {

    /// <summary>
    /// 현재 값
    /// </summary>
	public float result {get; private set;}

    /// <summary>
    /// 시작 값
    /// </summary>
	float start;
    /// <summary>
    /// 종료 값
    /// </summary>
	float end;

    /// <summary>
    /// 흐른 시간
    /// </summary>
	float elapsedTime;

	/// <summary>
	/// Velocity carried between updates; Init starts it at 1, not 0.
	/// </summary>
	float startVelocity;

    /// <summary>
    /// 스무드하는 시간. 값이 작을수록 빨리 변화한다.
    /// </summary>
	float smoothTime;

    /// <summary>
    /// 오차 허용 범위
    /// </summary>
	float smoothLimit;

	/// <summary>
	/// SmoothDamp의 결과를 보간해서 end에 없는 값을 얻어낸다.
	/// </summary>
	bool cutResult;


	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="start">스무싱을 시작할 값</param>
	/// <param name="end">목표 값</param>
	/// <param name="smoothLimit">오차 허용 범위</param>
	/// <param name="cutResult">SmoothDamp의 결과를 보간해서 end에 없는 값을 얻어낸다.</param>
	public void Init (float start, float end, float smoothLimit, bool cutResult)
	{
		this.start = start;
		this.end = end;

		isFinish = false;

		result = 0;
		elapsedTime = 0;
		
		startVelocity = 1;
		smoothTime = 1;
		this.smoothLimit = smoothLimit;

		this.cutResult = cutResult;
	}

	/// <summary>
	/// 갱신
	/// </summary>
	public void Update (float deltaTime)
	{
		// Time accumulates, so each step recomputes from start using the total elapsed time rather
		// than the last result.
		elapsedTime += deltaTime;

		// Frame rate independent damping using a half-life
		float w = 2 / smoothTime;						
		float x = w * elapsedTime;
		// A cubic approximation of e^-x; at x = 1 it gives 1 / 2.715 ≈ 0.368.
		float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
		
		float change = start - end;
		float temp = (startVelocity + w * change) * elapsedTime;
		startVelocity = (startVelocity - w * temp) * exp;

		float result_ = (change + temp) * exp;
		result = end + result_;
		
		// Within smoothLimit of end the smoothing counts as finished; unless cutResult is set, the
		// result snaps exactly to end.
		if (System.Math.Abs(result - end) <= smoothLimit)
		{
			isFinish = true;
			if (!cutResult)
			{
				result = end;
			}
		}
	}
	
	public bool isFinish {get; private set;}

}
