/*
 * Groups database table names as static string fields, read without creating an instance.
 */
namespace common {
    public class tableName {
        public tableName() {
        }

        public static string myConfig = "myConfig";//配置表数据
        public static string NewsCatalog = "newsmulu";//新闻目录表
        public static string news = "news";//新闻数据表
        public static string bdList = "bdList";
        public static string biaodan = "biaodan";
        public static string userManager = "userManager";//用户管理表
    }
}
