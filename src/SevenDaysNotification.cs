/*
 * Wraps one SevenDaysViewVO under the fixed UPDATE_SEVEN_DAY_LIST name.
 */
using GKView;

public class SevenDaysNotification : SELSAVIO.MVC.Notification
{
    public const string UPDATE_SEVEN_DAY_LIST = "UPDATE_SEVEN_DAY_LIST";
    public SevenDaysViewVO sevenVO;
    public SevenDaysNotification(SevenDaysViewVO vo)
        : base(UPDATE_SEVEN_DAY_LIST)
    {
        sevenVO = vo;
    }
}
