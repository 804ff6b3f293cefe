/// <summary>
/// A contract for moving in and out, where each direction has one call with an instant flag and one
/// call without it.
/// </summary>
public interface ITransition
{
    void TransitionIn();
    void TransitionIn(bool instant);
    void TransitionOut();
    void TransitionOut(bool instant);
}

/// <summary>
/// UNKNOWN (0) is the default value. IN and OUT sit apart from TRANSITION_IN and TRANSITION_OUT,
/// which name the moves between them.
/// </summary>
public enum TransitionState
{
    UNKNOWN = 0,
    IN = 1,
    TRANSITION_IN = 2,
    OUT = 3,
    TRANSITION_OUT = 4,
}
