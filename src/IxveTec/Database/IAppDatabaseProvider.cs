namespace IxveTec.Database
{
    /// <summary>
    /// Connections to the app database (values, collections, briefcase).
    /// </summary>
    public interface IAppDatabaseProvider : ISqliteDatabaseProvider
    {
    }
}
