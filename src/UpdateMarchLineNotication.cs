/*
 * Wraps one march line object under the fixed FINISH_MARCH_LINE name.
 */
using WelveLia;

public class UpdateMarchLineNotication : SELSAVIO.MVC.Notification
{
    public const string FINISH_MARCH_LINE = "finish_march_line";
    public MarchLineVO marchLine;
    public UpdateMarchLineNotication(MarchLineVO marchLine)
        : base(FINISH_MARCH_LINE)
    {
        this.marchLine = marchLine;
    }
}
