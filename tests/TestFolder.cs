/*
 * Gives each test its own temporary working directory, copies the test binaries' Template folder
 * into it and makes it the process's current directory. Dispose restores the previous directory,
 * releases pooled SQLite connections and deletes the folder. WithTables also builds the tables and
 * settings rows, and Scalar opens a new connection for each query.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

// 作業フォルダ（savedata.db）を共有するので並列実行しない
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// テストごとの一時作業フォルダ。savedata.dbはここに作られる。
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public string Path { get; }
        private readonly string previous;

        public TestFolder()
        {
            previous = Environment.CurrentDirectory;
            // The GUID in "N" form keeps each test's folder name unique.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wfa1test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            string template = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template");
            if (Directory.Exists(template))
            {
                Directory.CreateDirectory(System.IO.Path.Combine(Path, "Template"));
                foreach (string f in Directory.GetFiles(template))
                {
                    File.Copy(f, System.IO.Path.Combine(Path, "Template", System.IO.Path.GetFileName(f)));
                }
            }
            // This switch comes after the copy, so relative paths used from here on resolve inside
            // the new folder.
            Environment.CurrentDirectory = Path;
        }

        /// <summary>
        /// プログラムの起動時と同じく、テーブルと設定行を作る
        /// </summary>
        public static TestFolder WithTables()
        {
            TestFolder folder = new TestFolder();
            // Tables are created first so the row-setting calls have somewhere to write.
            FunctionForDatabase.createTables();
            FunctionForDatabase.setPrintFormRow();
            FunctionForDatabase.setSuishitsuKanriRow();
            SyorijouConfigSet.presetSyorijouConfigSet();
            return folder;
        }

        /// <summary>
        /// SQLを実行して最初の値を返す
        /// </summary>
        public static object Scalar(string sql)
        {
            using (SQLiteConnection conn = new SQLiteConnection(DataBaseConfig.ConnectionString))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    return cmd.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previous;
            // Pooled connections can keep the database file open and block the delete. A delete
            // that still fails with IOException is ignored, and the folder stays behind.
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
