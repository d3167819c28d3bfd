/* CustomTimer.cs
 * 초단위 카운트다운 타이머와 시간 문자열
 */

using System;

// BuildTimer와 같은 카운트다운을 초(double) 하나로 관리한다.
public class CustomTimer
{
    public enum ResultStringType
    {
        Shop,           // 상점 생산시간: 쓰는 단위만, 예) "1h 30m"
        BattleTime,     // 전투 기록: "mm:ss"
        Battle          // 전투 대기시간: "hh:mm:ss"
    }

    private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public double totalTime;
    public double maxTime;

    public CustomTimer()
    {
    }

    public CustomTimer(double _time)
    {
        SetTimer(_time);
    }

    public void SetTimer(double _time)
    {
        maxTime = totalTime = _time;
    }

    // Restores the time set last.
    public void Reset()
    {
        totalTime = maxTime;
    }

    /// <summary>
    /// Takes the size of deltaTime off the remaining time; growth passes a positive delta and decay
    /// a negated one, and both count down. The time stops at 0, and false means it has run out.
    /// </summary>
    public bool CalcTime(double deltaTime)
    {
        totalTime -= Math.Abs(deltaTime);
        if (totalTime > 0)
        {
            return true;
        }
        totalTime = 0;
        return false;
    }

    // Share of the time still left, 1 at the start and 0 at the end.
    public float fProgress
    {
        get { return maxTime > 0 ? (float)(totalTime / maxTime) : 0f; }
    }

    // Remaining time in whole seconds rounded up, e.g. 59.2 s left shows "1m 0s".
    public string GetStringTime()
    {
        return GetStringTime((int)Math.Ceiling(totalTime));
    }

    /// <summary>
    /// Countdown text with the two largest units: "1d 2h", "2h 5m", "3m 20s", "45s"; 0 is "0s".
    /// </summary>
    public static string GetStringTime(int seconds)
    {
        if (seconds < 0) seconds = 0;
        int day = seconds / 86400;
        int hour = seconds / 3600 % 24;
        int minute = seconds / 60 % 60;
        int second = seconds % 60;

        if (day > 0) return day + "d " + hour + "h";
        if (hour > 0) return hour + "h " + minute + "m";
        if (minute > 0) return minute + "m " + second + "s";
        return second + "s";
    }

    public static string GetStringTime(int seconds, ResultStringType type)
    {
        if (seconds < 0) seconds = 0;
        switch (type)
        {
            case ResultStringType.BattleTime:
                return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            case ResultStringType.Battle:
                return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
            default:
                // 0인 단위는 빼고 쓴다. 예) 5400 -> "1h 30m", 3600 -> "1h"
                string result = string.Empty;
                if (seconds >= 86400) result += (seconds / 86400) + "d ";
                if (seconds / 3600 % 24 > 0) result += (seconds / 3600 % 24) + "h ";
                if (seconds / 60 % 60 > 0) result += (seconds / 60 % 60) + "m ";
                if (seconds % 60 > 0 || result.Length == 0) result += (seconds % 60) + "s";
                return result.TrimEnd();
        }
    }

    // Unix time (seconds, UTC) to local time, so it compares with DateTime.Now.
    public static DateTime ConvertFromUnixTimestamp(double timestamp)
    {
        return unixEpoch.AddSeconds(timestamp).ToLocalTime();
    }

    public static double ConvertToUnixTimestamp(DateTime date)
    {
        return (date.ToUniversalTime() - unixEpoch).TotalSeconds;
    }

    /// <summary>
    /// How long ago a unix time was, in its largest unit: "3d ago", "5h ago", "10m ago".
    /// </summary>
    public static string CompareTime(int timestamp)
    {
        int passed = (int)(ConvertToUnixTimestamp(DateTime.UtcNow) - timestamp);
        if (passed < 0) passed = 0;
        if (passed >= 86400) return (passed / 86400) + "d ago";
        if (passed >= 3600) return (passed / 3600) + "h ago";
        return (passed / 60) + "m ago";
    }
}
