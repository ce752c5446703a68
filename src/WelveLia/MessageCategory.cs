namespace WelveLia
{
    //消息大类, same numbers as the global MessageCategory
    public enum MessageCategory
    {
        MC_SYSTEM = 0,
        MC_REPORT = 1,
        MC_MAIL = 2,
        MC_ALLIANCE = 7,
    }
}
