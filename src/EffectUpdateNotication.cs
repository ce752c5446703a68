/*
 * Carries one PropertyConstants value under the fixed effect_update name.
 */
using SELSAVIO.MVC;

public class EffectUpdateNotication : Notification
{
    public const string EFFECT_UPDATE = "effect_update";
    public PropertyConstants property;

    public EffectUpdateNotication(PropertyConstants property)
        : base(EFFECT_UPDATE)
    {
        this.property = property;
    }
}
