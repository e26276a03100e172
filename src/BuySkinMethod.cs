/// <summary>
/// How a locked fighter is unlocked. CreditsAndReal (0) is the coin unlock.
/// </summary>
public enum BuySkinMethod
{
    CreditsAndReal,
    Real,
    Videos,
    UnlockTip1,
    UnlockTip2,
    UnlockTip3,
    UnlockTip4,
    UnlockTip5,
    UnlockTip6,
    UnlockTip7
}
