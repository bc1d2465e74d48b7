namespace MetroidRando
{
    /// <summary>
    /// The symbols of a location's requisite expression. nothing marks the end of the list.
    /// </summary>
    enum ItemRequisiteToken
    {
        nothing,
        And,
        Or,
        Open_paren,
        Close_paren,
        B,
        M,
        TM,
        H,
        I,
        XMORPH,
        NOMORPH,
        UMJ,
        UBJ,
        CW,
        KRAID,
        DB,
        RIDLEY,
        HBJ
    }
}
