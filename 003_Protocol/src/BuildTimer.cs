/* BuildTimer.cs
 * 건축 소요시간 관리
 */

using UnityEngine;

// Time System

// 생산주기 및 성장주기에 대한 값들은 초단위 였으나,
// 더 긴 시간의 값을 표현하기 위해 day, hour, minute, second 단위로 쪼개어 변수화 시켜 데이터를 관리한다.
public class BuildTimer
{
	public BuildTimer(int _day, int _hour, int _minute, float _second)
	{
        // Both overloads of SetTimer fill the current and max values, so Reset can later restore
        // the full duration.
        SetTimer(_day, _hour, _minute, _second);
	}
    public void SetTimer(int _day, int _hour, int _minute, float _second)
    {
        maxDay = day = _day;
        maxHour = hour = _hour;
        maxMinute = minute = _minute;
        maxSecond = second = _second;
        // For example, 1 day, 2 h, 3 min and 4 s give ((24+2)*60+3)*60+4 = 93784 seconds.
        maxTime = totalTime = TimeToFloat(day, hour, minute, second);
    }
    // 순수 float 값으로 계산
    public void SetTimer(float _totalTime)
    {
        maxTime = totalTime = _totalTime;
        var time = FloatToTime(totalTime);
        maxDay = day = time.day;
        maxHour = hour = time.hour;
        maxMinute = minute = time.minute;
        maxSecond = second = time.second;
    }

    public void Reset()
    {
        day = maxDay;
        hour = maxHour;
        minute = maxMinute;
        second = maxSecond;
        totalTime = maxTime;
    }

    /// <summary>
    /// Subtracts the frame time and returns true while time remains, re-splitting the units. At
    /// zero or below, it returns false and leaves the units at their last values.
    /// </summary>
    public bool CalcTime(float deltaTime)
    {
        totalTime -= deltaTime;
        // 타이머 끝이 아직 아닐시.
        if (totalTime > 0)
        {   // 단위 계산
            var time = FloatToTime(totalTime);
            day = time.day;
            hour = time.hour;
            minute = time.minute;
            second = time.second;
            return true;
        }
        return false;
    }

    public int day { get; private set; }
    public int hour { get; private set; }
    public int minute { get; private set; }
    public float second { get; private set; }
    public float totalTime { get; private set; }


    public int maxDay { get; private set; }
    public int maxHour { get; private set; }
    public int maxMinute { get; private set; }
    public float maxSecond { get; private set; }
    public float maxTime { get; private set; }


    private float TimeToFloat(int _day, int _hour, int _minute, float _second)
    {
        return ((_day * 24 + _hour) * 60 + _minute) * 60 + _second;
    }

    private struct TimeInfo
    {
        public int day;
        public int hour;
        public int minute;
        public float second;
        public TimeInfo(int _day, int _hour, int _minute, float _second)
        {
            day = _day;
            hour = _hour;
            minute = _minute;
            second = _second;
        }
    }

    private TimeInfo FloatToTime(float _totalTime)
    {
        int _day, _hour, _minute;
        // Seconds keep the fraction, while the other units come from whole seconds. For example,
        // 93784.5 gives 4.5 s, then 1563 minutes, which is 3 min, then 26 h, which splits into 1
        // day and 2 h.
        float _second = _totalTime % 60;

        int temp = (int)_totalTime / 60;
        _minute = temp % 60;
        temp = temp / 60;
        _day = temp / 24;
        _hour = temp % 24;
        return new TimeInfo(_day, _hour, _minute, _second);
    }
}
