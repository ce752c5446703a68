/*
 * Carries either a march line or a worker under one fixed name. Each constructor sets the other
 * field to null, so a listener can tell the two cases apart with a null check.
 */
using SELSAVIO.MVC;
using WelveLia;

public class ClickMarchLineNotication : Notification
{
    public const string CLICK_MARCHLINE = "click_marchline_notification";
    public MarchLine marchLine;
    public Worker worker;

    public ClickMarchLineNotication(MarchLine marchLine)
        : base(CLICK_MARCHLINE)
    {
        this.marchLine = marchLine;
        this.worker = null;
    }

    public ClickMarchLineNotication(Worker worker)
        : base(CLICK_MARCHLINE)
    {
        this.worker = worker;
        this.marchLine = null;
    }
}
