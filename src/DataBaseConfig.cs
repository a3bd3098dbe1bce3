/*
 * Holds one shared connection string that names a relative database file, savedata.db.
 */
namespace WindowsFormsApplication1
{
    public static class DataBaseConfig
    {
        public static string ConnectionString { get; } = "Data Source=savedata.db";
    }
}
