/*
 * Carries a loading percentage and an optional tip under the fixed loading name; the percent is
 * stored as given, with no range check.
 */
using SELSAVIO.MVC;

public class LoadingNotication : Notification
{
    public const string LOADING = "loadingNotification";

    public string loadingTip = string.Empty;

    public LoadingNotication(int percent, string loadingTip = "")
        : base(LOADING)
    {
        this.Percent = percent;
        this.loadingTip = loadingTip;
    }

    public int Percent { get; private set; }
}
