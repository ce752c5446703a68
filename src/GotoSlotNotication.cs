/*
 * Carries a slot number under the fixed goto_slot name.
 */
using SELSAVIO.MVC;

public class GotoSlotNotication : Notification
{
    public const string GOTO_SLOT = "goto_slot";
    public int slot;

    public GotoSlotNotication(int slot)
        : base(GOTO_SLOT)
    {
        this.slot = slot;
    }
}
