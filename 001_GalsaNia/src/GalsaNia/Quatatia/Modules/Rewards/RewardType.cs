namespace GalsaNia.Quatatia.Modules.Rewards
{
    /// <summary>
    /// What a reward grants; the server names the member in a reward's "type".
    /// </summary>
    public enum RewardType
    {
        Product,
        Energy,
        Premium,
        Employee,
        UnlockObject,
        Decoration,
        Pets,
        Building,
        Bundle,
        ExtraEmployee,
        Construction,
        PremiumShard,
        PaintingBox,
        Boost
    }
}
