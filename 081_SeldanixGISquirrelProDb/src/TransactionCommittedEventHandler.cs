namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// Handles the commit of the database's open transaction.
    /// </summary>
    public delegate void TransactionCommittedEventHandler();
}
