/*
 * The five regions that a power-up location's Area can name.
 */
namespace MetroidRando
{
    enum GameArea
    {
        Brinstar,
        Norfair,
        Kraid,
        Ridley,
        Tourian
    }
}
