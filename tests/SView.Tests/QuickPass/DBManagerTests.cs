using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using MIROVIA.CalriNex.QuickPass;
using Xunit;

namespace SView.Tests.QuickPass
{
    /// <summary>The upload log kept by DBManager, on a fresh database file each test.</summary>
    public class DBManagerTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "quickpass-db-" + Guid.NewGuid().ToString("N"));
        private readonly DBManager db;

        public DBManagerTests()
        {
            Directory.CreateDirectory(dir);
            db = new DBManager(new SQLiteConnection("Data Source=" + Path.Combine(dir, "calrinex.s3db") + ";Version=3;new=False;datetimeformat=CurrentCulture"));
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        private static PassModel Entry(string id, string createTime)
        {
            return new PassModel { Id = id, Name = "name " + id, Description = "", FileName = id + ".sv3d", FileSize = 1234,
                ImagePath = "", CreaterId = "", CreaterName = "", QRCodeStr = "url " + id, CreateTime = createTime };
        }

        [Fact]
        public void LogIsAddedListedNewestFirstAndDeleted()
        {
            Assert.Equal("", db.AddUploadFileLog(Entry("old", "2024-01-02 08:00:00")));
            Assert.Equal("", db.AddUploadFileLog(Entry("new", "2024-03-01 09:30:00")));

            List<PassModel> list = db.getAllUploadFileLogList();
            Assert.Equal(new[] { "new", "old" }, list.Select(m => m.Id));
            Assert.Equal("new.sv3d", list[0].FileName);
            Assert.Equal(1234, list[0].FileSize);
            Assert.Equal("url new", list[0].QRCodeStr);

            Assert.Null(db.DelUploadFileLog("new"));
            Assert.Equal(new[] { "old" }, db.getAllUploadFileLogList().Select(m => m.Id));
        }

        [Fact]
        public void DeleteRefusesAnEmptyId()
        {
            db.AddUploadFileLog(Entry("kept", "2024-01-02 08:00:00"));

            Assert.False(string.IsNullOrEmpty(db.DelUploadFileLog("  ")));
            Assert.Single(db.getAllUploadFileLogList());
        }
    }
}
