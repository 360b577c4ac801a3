/// <summary>
/// What a SplineWalker does at the end of its path: stop, start again, or come back.
/// </summary>
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
