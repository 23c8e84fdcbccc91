namespace IxveTec.Database
{
    /// <summary>
    /// Connections to the book storage index database (Books and their addition data).
    /// </summary>
    public interface IAppBookStorageIndexDatabaseProvider : ISqliteDatabaseProvider
    {
    }
}
