/// <summary>
/// Data holder for one damage display: amount, crit and parade flags, effect id and level, and an
/// onlyAnimation flag, each copied unchanged from the constructor.
/// </summary>
public class DamageDisplayerInformations {

    public int damage;
    public bool crit;
    public bool parade;
    public int effectId;
    public int effectLevel;
    public bool onlyAnimation;

    public DamageDisplayerInformations(int damage, bool crit, bool parade, int effectId, int effectLevel, bool onlyAnimation) {
        this.damage = damage;
        this.crit = crit;
        this.parade = parade;
        this.effectId = effectId;
        this.effectLevel = effectLevel;
        this.onlyAnimation = onlyAnimation;
    }
}
