/*
 * Carries activity data in one of three shapes. Each constructor fixes the notification name for
 * the one field it fills and leaves the other two null. A listener should read only the field that
 * goes with the name it receives.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKView;

public class ActivityNotification : Notification
{
    public const string GET_ACTIVITY_LIST = "get_activity_list";
    public List<WelveLia.ActivityVO> activity_list;

    public const string GET_PAYMENT_ACTIVITY_INFO = "get_payment_activity_info";
    public Activity_PaymentDataVO data;

    public const string GET_PAYMENT_ACTIVITY_LOG = "get_payment_activity_log";
    public WelveLia.Activity_PaymentLogListVO log;

    public ActivityNotification(List<WelveLia.ActivityVO> list)
        : base(GET_ACTIVITY_LIST)
    {
        activity_list = list;
    }

    public ActivityNotification(Activity_PaymentDataVO info)
        : base(GET_PAYMENT_ACTIVITY_INFO)
    {
        data = info;
    }

    public ActivityNotification(WelveLia.Activity_PaymentLogListVO vo)
        : base(GET_PAYMENT_ACTIVITY_LOG)
    {
        log = vo;
    }
}
