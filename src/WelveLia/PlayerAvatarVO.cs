/*
 * Carries one avatar number as a WelveLiaVO.
 */
namespace WelveLia
{
    public class PlayerAvatarVO : WelveLiaVO
    {
        public int avatar { get; set; }
    }
}
