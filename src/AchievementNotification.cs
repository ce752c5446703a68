/*
 * Carries an int array under the achievement_goto name, the same string as
 * DefaultNotication.ACHIEVEMENT_GOTO.
 */
using SELSAVIO.MVC;

public class AchievementNotification : Notification
{
    public const string ACHIEVEMENT_GOTO = "achievement_goto";//行将前往某成就


    public int[] arrs;

    public AchievementNotification(int[] arrs)
        : base(ACHIEVEMENT_GOTO)
    {
        this.arrs = arrs;
    }
}
