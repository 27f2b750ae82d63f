/*
 * Numbers the ten sign-reading groups 0 to 9, and gives each group a descriptive alias with the
 * same value, so either name picks the same group.
 */
namespace Cydevex.Voices.Hitachi
{
    /// <summary>
    /// 記号読みのグループ。HitachiSign.SignA の添字順。後半は同じ 10 グループの別名。
    /// </summary>
    public enum SignGroupe
    {
        G0,
        G1,
        G2,
        G3,
        G4,
        G5,
        G6,
        G7,
        G8,
        G9,

        Symbol = G0,
        Sentence = G1,
        Bracket = G2,
        Arithmetic = G3,
        Comparison = G4,
        Condition = G5,
        InternalCode = G6,
        ControlCode = G7,
        UnitPrefix = G8,
        Ra = G9,
    }
}
