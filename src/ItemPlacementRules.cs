namespace MetroidRando
{
    /// <summary>
    /// NormalGame leaves the items alone. Casual randomizes with no tricks; Intermediate and
    /// Advanced move more items early and count more tricks as requisites.
    /// </summary>
    enum ItemPlacementRules
    {
        NormalGame,
        Casual,
        Intermediate,
        Advanced
    }
}
