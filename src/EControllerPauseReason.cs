/// <summary>
/// Reason for pausing the game
/// </summary>
public enum EControllerPauseReason
{
    PauseButton,
    TouchHelper,
    WaitForPlayerStart,
    WaitForSlopeInit,

    Count,
}
