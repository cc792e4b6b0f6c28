/*
 * Holds the relative path of an Access file, appended by DataAccess to the application folder; the
 * factories pick one of two database files.
 */
namespace common {
    public class dbConfig {
        public string dbFileName = "";//效果网站数据文件（存放新闻，管理员等）:SysData/#siteData.mdb

        public dbConfig(string _dbFileName) {
            this.dbFileName = _dbFileName;
        }

        public static dbConfig dbConfig1() {
            return new dbConfig("SysData/#siteData.mdb");
        }

        public static dbConfig dbConfig2() {
            return new dbConfig("SysData/#biaodan.mdb");
        }
    }
}
