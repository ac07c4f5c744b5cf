/// <summary>
/// Step kinds for a scripted sequence.
/// </summary>
public enum StepType
{
    SWIPE,
    PRESS,
    FOCUS,
    RUNNINGGAME,
    MoveTo
}
