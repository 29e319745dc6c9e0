/// <summary>
/// The player's stats. health and mana are the maxima that potions refill to.
/// </summary>
public static class PlayerData
{
    public static float health = 100;
    public static float mana = 100;
    public static float critChance = 10;
    public static int PhysDamage = 30;
    public static int ads;
    public static int XChest;
}
