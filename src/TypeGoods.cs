/// <summary>
/// The player's goods. The numbers matter: car prices are cast from a bool (1 = diamonds) and the
/// store tab is passed around as an int (2 = manikins). The other names are aliases of the same
/// values, so every spelling the scripts use means the same goods.
/// </summary>
public enum TypeGoods
{
    Money = 0,
    Diamond = 1,
    Manikin = 2,

    Coins = Money,
    Diamonds = Diamond,
    MONEY = Money,
    DIAMOND = Diamond
}
