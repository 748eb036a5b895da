namespace SoltaRix.Enums.NavigationBar
{
    /// <summary>
    /// Template ids from the recogniser are cast to this enum and compared with it as ints.
    /// </summary>
    public enum TicketTypeEnum
    {
        None,
        Automatic,
        Receipt_Normal,
        Receipt_EType,
        TrainTicket,
        IDCard,
        Passport,
        NewTemplate,
        TRAIN,
        IDCARD,
        INTLPASSPORT
    }
}
