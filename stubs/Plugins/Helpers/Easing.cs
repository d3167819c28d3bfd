// Stand-in for the single-file easing helper: linear interpolation and the quartic ease-in curve.
public static class Easing
{
    public static float linear(float start, float end, float t)
    {
        return start + (end - start) * t;
    }

    public static class Quartic
    {
        public static float easeIn(float t)
        {
            return t * t * t * t;
        }
    }
}
