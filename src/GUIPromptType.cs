/// <summary>
/// Transition type of the prompt
/// </summary>
public enum EGUIPromptType
{
    Invalid = 0,
    Simple,
    CenterScreen,
    TopRight
};

public enum EGUIPromptPriotity
{
    Low = 0,
    Medium,
    High
};
