namespace TowerDefense
{
    /// <summary>
    /// The eight tower kinds, by variation number. The order is that of the towers in
    /// Towers/towers, of the Immune flags and of Creep.ImmuneAttributes.
    /// </summary>
    public enum Variation
    {
        Laser = 0,
        Freeze = 1,
        Poison = 2,
        Air = 3,
        Rocket = 4,
        Magic = 5,
        Zone = 6,
        Black = 7,
    }
}
