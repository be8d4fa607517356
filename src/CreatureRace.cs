/// <summary>
/// None is 0, and the eleven races after it take 1 to 11 in declaration order.
/// </summary>
public enum CreatureRace {
    None, Human, Orc, Goblin, Skeleton, Mummy, Banshee, Ghost, Cyclopse, CaveTroll, Minotaur, Zombie
}
