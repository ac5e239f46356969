namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    /// <summary>
    /// The names are the "type" names of the item data, compared ignoring case.
    /// </summary>
    public enum EmployeeEffectType
    {
        MovementSpeed,
        UnlockSlot,
        HarvestFood,
        HarvestMaterial,
        Produce,
        Construct,
        WisdomScience,
        WisdomReligion,
        FarmingStocks,
        FarmingCrops,
        HuntingWeapons
    }
}
