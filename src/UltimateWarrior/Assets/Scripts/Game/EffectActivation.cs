public enum EffectActivation
{
}
