/*
 * Keeps a per-user local SQLite store for the instant-messaging views: chat sessions, message
 * history, per-member read receipts, file/image/video resource records and markers for app
 * notifications that have already popped up. A single static connection is opened by OpenDb
 * (usually through InitDb). The static helpers and every instance method share it, so it must
 * exist before any other call. Most write methods first run the matching "create table if not
 * exists" constant, so tables appear on first use. They then write inside their own transaction,
 * log exceptions with OutputDebugString and report success as a bool. Sync methods write lists of
 * view models to the tables; SeleteAllSession and SyncMessageListBySeesionID read rows back into
 * new view models and add them to observable collections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Data.SQLite;
using System.Windows.Documents;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.ViewModel;
using System.Windows.Controls;
using static onlineClass.RSShellFun;
using static onlineClass.RSShellData;
using RestSharp;
using onlineClass.MainView.IMModel;


namespace onlineClass.MainView.IMModel
{
    /// <summary>
    /// Instances hold only the RSOperateModel helper; the connection and database path are static,
    /// so every instance reads and writes the same database file. Constant SQL text lives in the
    /// first region, connection plumbing in the second and table-specific operations in the third.
    /// </summary>
    public class RSIMAndAddrListDbModel
    {
        #region 数据库表设计模板
        /// <summary>
        /// AppNotificationTable holds one row per notification message, keyed by msgid, with
        /// hasPupop set once the popup has been raised. SyncIMNotificationList and
        /// ReplaceIMNotificationList read this flag so that each msgid is only written and
        /// announced once while its row remains.
        /// </summary>
        public const string sqlAppNotificationTabble = "create table if not exists AppNotificationTable(" +
                                                       "sessionId varchar(100)," + "msgid bigint(1) PRIMARY KEY," +
                                                       "appId varchar(100)," + "sendTimeStamp bigint(1),hasPupop bool)";

        /// <summary>
        /// Because msgid is the primary key, "replace into" deletes any existing row with the same
        /// msgid and inserts the new values, so a second call for the same notification overwrites
        /// the first rather than failing.
        /// </summary>
        public const string sqlReplaceAppNotification = "replace into AppNotificationTable(sessionId, msgid," +
                                                        "appId,sendTimeStamp,hasPupop) " +
                                                        "values (@sessionId, @msgid, @appId,@sendTimeStamp,@hasPupop)";

        public const string sqlGetAppNotificationByMsgId =
            "select hasPupop from AppNotificationTable where msgid = '{0}'";

        /// <summary>
        /// MessageReadedTable stores one row per (message, other member) pair with an autoincrement
        /// id as key. The msgid/userId pair is not declared unique, which is why
        /// SyncIMMessageReadList tries an update first and inserts only when no row changed.
        /// </summary>
        public const string sqlMessageReadedTable = "create table if not exists MessageReadedTable(" +
                                                    "id INTEGER PRIMARY KEY AUTOINCREMENT," +
                                                    "msgid bigint(1)," + "userId varchar(100)," +
                                                    "userIcon varchar(500)," + "userName varchar(100), " +
                                                    "readStatus bool)";

        /// <summary>
        /// Named parameters match the SQLiteParameter names added in InsertToMessageReadedTable and
        /// SyncIMMessageReadList; the id column is left to AUTOINCREMENT.
        /// </summary>
        public const string sqlInsertMessageReadedTable = "Insert into MessageReadedTable (" +
                                                  "msgid ,userId ,userIcon ,userName, readStatus) values " +
                                                  "(@msgid ,@userId ,@userIcon ,@userName, @readStatus)";
        /// <summary>
        /// Rows come back ordered by userId, so GetReadedInfoByMsgIdFromMessageReadedTable fills
        /// its read and unread collections in that order; the msgid is formatted into the text
        /// inside quotes.
        /// </summary>
        public const string sqlSelectMessageReadedTableByMsgid =
            "select* from MessageReadedTable where msgid = '{0}' order by userId";

        /// <summary>
        /// Matches on both msgid and userId, so exactly the receipt rows for that member of that
        /// message are changed; a count of zero tells the caller to insert instead.
        /// </summary>
        public const string sqlUpdateMessageReadedTableForSync = "update MessageReadedTable set " +
                                                            "readStatus = @readStatus" + 
                                                            " where msgid = @msgid and userId = @userId";


        /// <summary>
        /// ResTable keeps the file metadata for file, img and video messages, one row per msgid
        /// (primary key), including the remote source and a local download location.
        /// </summary>
        public const string sqlResTable = "create table if not exists ResTable(" +
                                                     "sessionId varchar(100)," + "msgid bigint(1) PRIMARY KEY," +
                                                     "sourceuid varchar(100)," + "sourcepath varchar(500)," +
                                                     "localid varchar(100), " + "localpath varchar(500)," +
                                                     "fileicon varchar(500)," + "filesuffix varchar(100),"+
                                                     "filesize bigint(1)," +"filename varchar(100))";

        /// <summary>
        /// Writes all ten columns, including localid and localpath, and replaces any existing row
        /// for the same msgid.
        /// </summary>
        public const string sqlInserteRes = "replace into ResTable (sessionId, msgid, sourceuid, sourcepath, localid, localpath,filesuffix,filesize,filename,fileicon) values (@sessionId, @msgid, @sourceuid, @sourcepath, @localid,@localpath,@filesuffix,@filesize,@filename,@fileicon)";

        /// <summary>
        /// Format template used by GetResInfoByMsgIdFromResTabel; with msgid as primary key at most
        /// one row matches.
        /// </summary>
        public const string sqlGetResInfoByMsgId = "select * from ResTable where msgid = '{0}'";
        /// <summary>
        /// Unlike sqlInserteRes this omits localid and localpath. Because REPLACE deletes the
        /// conflicting row before inserting, a sync through this statement leaves those two columns
        /// NULL for that msgid even if they held values before.
        /// </summary>
        public const string sqlReplaceRes = "replace into ResTable (sessionId, msgid," +
                                     "sourceuid,sourcepath,filename,filesize,filesuffix,fileicon) values (@sessionId, @msgid, @sourceuid, @sourcepath, @filename,@filesize,@filesuffix,@fileicon)";


        /// <summary>
        /// SessionListTable holds one row per chat session keyed by sessionId. sessionStatus is
        /// stored as text and cast to integer when filtering, topsession holds a pin timestamp used
        /// for ordering, and bHiddenSession removes a row from the visible list without deleting
        /// it.
        /// </summary>
        public const string sqlSessionListTable = "create table if not exists SessionListTable(" +
                                    "createTimeStamp bigint(1)," + "createUser int(1)," +
                                    "createUserName varchar(20)," + "groupId int(1)," + "id int(1)," + "latestContent text(6144)," +
                                    "latestTimeStamp bigint(1)," + "sessionIconUrl varchar(200)," +
                                    "sessionId varchar(100) PRIMARY KEY," + 
                                    "receiverIMToken varchar(100)," +
                                    "sessionName varchar(20)," + "sessionNamePy varchar(20),"+"sessionNamePyInitial varchar(20)," + "sessionStatus varchar(1),"
                                  + "sessionType varchar(20)," +"disturb bool," + "unreadMsg int(1)," + "topsession bigint(1),"
                                  + "lastOperateTimeStamp bigint(1),"+"bHiddenSession bool)";

        /// <summary>
        /// Loads the visible session list: status must cast to an integer of at least 0 and not
        /// equal 3 or 4, and hidden rows are excluded. Sorting puts pinned sessions first (larger
        /// topsession first), then more unread messages, then newer content, then newer activity.
        /// For example a status of "103" passes the filter while "3" does not.
        /// </summary>
        public const string sqlSelectAllSessionListTable = "select * from SessionListTable where cast(sessionStatus as integer)>=0 and cast(sessionStatus as integer)!=3 and cast(sessionStatus as integer)!=4" +
                                                           " and bHiddenSession = false" +
                                                           " order by topsession desc,unreadMsg desc,latestTimeStamp desc,lastOperateTimeStamp desc";

        /// <summary>
        /// A replace that leaves out sessionNamePy, sessionNamePyInitial, topsession,
        /// lastOperateTimeStamp and bHiddenSession; REPLACE reinserts the row, so those columns
        /// become NULL for the replaced session.
        /// </summary>
        public const string sqlReplaceSession = "replace into SessionListTable (createTimeStamp, createUser, " +
                                  "createUserName, groupId, id, latestContent,latestTimeStamp,sessionIconUrl,sessionId,receiverIMToken,sessionName,sessionStatus,sessionType,unreadMsg,disturb) values (" +
                                  "@createTimeStamp, @createUser, @createUserName, @groupId, @id, " +
                                  "@latestContent,@latestTimeStamp,@sessionIconUrl,@sessionId,@receiverIMToken,@sessionName,@sessionStatus,@sessionType,@unreadMsg,@disturb)";
        /// <summary>
        /// Full update keyed by sessionId, including the unread counter; sessionId is also assigned
        /// to itself, which leaves it unchanged. SyncSessionListAsync uses the affected-row count
        /// of this statement to decide which sessions still need an insert.
        /// </summary>
        public const string sqlUpdateSession = "update SessionListTable set createTimeStamp = @createTimeStamp, createUser = @createUser, " +
                                                   "createUserName = @createUserName, groupId = @groupId, id = @id, " +
                                                   "latestContent = @latestContent,latestTimeStamp = @latestTimeStamp,sessionIconUrl = @sessionIconUrl," +
                                                 "receiverIMToken = @receiverIMToken,sessionName = @sessionName,sessionNamePy = @sessionNamePy,sessionNamePyInitial = @sessionNamePyInitial,sessionStatus = @sessionStatus,sessionType = @sessionType,unreadMsg = @unreadMsg,disturb = @disturb" +
                                                 ",sessionId = @sessionId,topsession = @topsession,lastOperateTimeStamp = @lastOperateTimeStamp,bHiddenSession = @bHiddenSession" +
                                                 " where sessionId = @sessionId ";

        /// <summary>
        /// Same as sqlUpdateSession but leaves unreadMsg untouched and also matches rows by
        /// receiverIMToken, so one call can update more than one session row when tokens coincide.
        /// </summary>
        public const string sqlUpdateSessionWithoutUnReadMsg = "update SessionListTable set createTimeStamp = @createTimeStamp, createUser = @createUser, " +
                                                                    "createUserName = @createUserName, groupId = @groupId, id = @id, " +
                                                                    "latestContent = @latestContent,latestTimeStamp = @latestTimeStamp,sessionIconUrl = @sessionIconUrl," +
                                                                     "receiverIMToken = @receiverIMToken,sessionName = @sessionName,sessionNamePy = @sessionNamePy,sessionNamePyInitial = @sessionNamePyInitial,sessionStatus = @sessionStatus,sessionType = @sessionType,disturb = @disturb" +
                                                                    ",sessionId = @sessionId,topsession = @topsession,lastOperateTimeStamp = @lastOperateTimeStamp,bHiddenSession = @bHiddenSession" +
                                                                    " where sessionId = @sessionId or receiverIMToken = @receiverIMToken";

        /// <summary>
        /// Plain insert of every session column; with sessionId as primary key, inserting an
        /// existing id raises a constraint exception, which the callers catch and turn into false.
        /// </summary>
        public const string sqlInserteSession = "Insert into SessionListTable (createTimeStamp, createUser, " +
                                            "createUserName, groupId, id, latestContent,latestTimeStamp,sessionIconUrl,sessionId,receiverIMToken,sessionName,sessionNamePy,sessionNamePyInitial,sessionStatus,sessionType,unreadMsg,disturb,topsession,lastOperateTimeStamp,bHiddenSession) values (" +
                                            "@createTimeStamp, @createUser, @createUserName, @groupId, @id, " +
                                            "@latestContent,@latestTimeStamp,@sessionIconUrl,@sessionId,@receiverIMToken,@sessionName,@sessionNamePy,@sessionNamePyInitial,@sessionStatus,@sessionType,@unreadMsg,@disturb,@topsession,@lastOperateTimeStamp,@bHiddenSession)";

        /// <summary>
        /// MessageListTable stores chat history, one row per msgid (primary key).
        /// readCount/unreadCount hold receipt counters for sent messages, readed marks whether the
        /// local user has read it, and offline flags messages stored from an offline sync.
        /// </summary>
        public const string sqlIMMessageListTable = "create table if not exists MessageListTable(" +
                                               "msgid bigint(1) PRIMARY KEY," + "senderId int(1)," +
                                               "sessionId varchar(100)," + "senderName varchar(20)," +
                                               "content text(6144)," + "sendTimeStamp bigint(1)," +
                                               "senderHead varchar(200)," + "sessionType varchar(20)," +
                                               "msgType varchar(20)," + "msgCode varchar(20)," +
                                               "msgSource varchar(100)," + "msgFrom varchar(100)," +
                                               "offline bool," + "readCount int," + "unreadCount int," + "readed bool)";

        /// <summary>
        /// Used by the sync methods so that re-syncing a message with a known msgid overwrites the
        /// stored row instead of failing on the primary key.
        /// </summary>
        public const string sqlReplaceIMhistoryMessage = "replace into MessageListTable (msgid" +
                                             ", senderId, sessionId, senderName,content,sendTimeStamp,senderHead,sessionType,msgType,msgCode,msgSource,msgFrom,offline,readCount,unreadCount,readed) " +
                                             "values (@msgid, @senderId, @sessionId, @senderName,@content,@sendTimeStamp,@senderHead,@sessionType,@msgType,@msgCode,@msgSource,@msgFrom,@offline,@readCount,@unreadCount,@readed)";

        /// <summary>
        /// Returns the 20 newest messages of one session: SQLite's "limit 0,20" means offset 0,
        /// count 20.
        /// </summary>
        public const string sqlSelectMessageListTable = "select *" +
                                                        " from MessageListTable where sessionId = '{0}' " +
                                                        "order by sendTimeStamp desc limit 0,20";

        /// <summary>
        /// {1} is the row offset and {2} the row count; for example {1}=20, {2}=20 returns the 21st
        /// to 40th newest messages of the session.
        /// </summary>
        public const string sqlSelectMessageListTableBySessionIdPage = "select * from MessageListTable where sessionId = '{0}' " +
                                                                       "order by sendTimeStamp desc limit {1},{2}";

        /// <summary>
        /// Strict insert used for live sent and received messages; a duplicate msgid raises an
        /// exception that the callers catch and report as false.
        /// </summary>
        public const string sqlInsertToMessageListTable = "Insert into MessageListTable (" +
                                                          "msgid, senderId, sessionId, senderName,content,sendTimeStamp,senderHead,sessionType,msgType,msgCode,msgSource,msgFrom,offline,readCount,unreadCount,readed) " +
                                                          "values (@msgid, @senderId, @sessionId, @senderName,@content,@sendTimeStamp,@senderHead,@sessionType,@msgType,@msgCode,@msgSource,@msgFrom,@offline,@readCount,@unreadCount,@readed)";

        /// <summary>
        /// Sending only refreshes the session's latest time and preview text; the unread counter is
        /// not touched.
        /// </summary>
        public const string
            sqlUpdateToSessionListTableMessageTableInstertbySend = "update SessionListTable set latestTimeStamp = '{0}',latestContent = '{1}' where sessionId = '{2}'";

        /// <summary>
        /// Receiving also adds one to unreadMsg, so a session with 2 unread messages shows 3 after
        /// this runs.
        /// </summary>
        public const string
            sqlUpdateToSessionListTableMessageTableInstertbyRecv = "update SessionListTable set latestTimeStamp = '{0}',latestContent = '{1}',unreadMsg = unreadMsg + 1 where sessionId = '{2}'";

        /// <summary>
        /// Rewrites a message's msgid along with its session fields, matching on the old msgid
        /// ({4}).
        /// </summary>
        public const string sqlUpdateToMessageListTableSendBack = "update MessageListTable set msgid = '{0}'," +
                                                                  "sessionType = '{1}',sessionId = '{2}',msgCode = '{3}' " +
                                                                  "where msgid = '{4}'";
        /// <summary>
        /// Generic single-column update template; {0} is the table, {1}/{2} column and value,
        /// {3}/{4} the match column and value.
        /// </summary>
        public const string sqlUpdateTemplete = "update {0} set {1} = '{2}' where {3} = '{4}'";

        public const string sqlUpdate2ColsTemplete = "update {0} set {1} = '{2}',{3} = '{4}' where {5} = '{6}'";

        public const string sqlUpdate2ColsTemplete2WhereOr = "update {0} set {1} = '{2}',{3} = '{4}' where {5} = '{6}' or {7} = '{8}'";

        public const string sqlUpdateTempleteWhereAnd = "update {0} set {1} = '{2}' where {3} = '{4}' and {5} = '{6}'";

        /// <summary>
        /// The table name is wrapped in single quotes inside the text; DeleteDateTabelTemplete
        /// builds its statement the same way.
        /// </summary>
        public const string sqlDeleteTemplete = "delete from '{0}' where {1} = '{2}'";

        /// <summary>
        /// One read receipt moves one count from unread to read, e.g. readCount 1 / unreadCount 3
        /// becomes 2 / 2.
        /// </summary>
        public const string sqlUpdateReadCount = "update MessageListTable set readCount = readCount + 1, unreadCount = unreadCount - 1 where msgid = '{0}'";
        #endregion

        /// <summary>
        /// Helper that parses message content into file and template info and supplies the resend,
        /// query-read and related click handlers attached to loaded messages.
        /// </summary>
        private RSOperateModel m_opmodel = new RSOperateModel(null);
        /// <summary>
        /// Folder of the current database file; set only by OpenDb and read by DeleteDatabase, so
        /// DeleteDatabase depends on OpenDb having run first.
        /// </summary>
        static string m_strDbpath;

       /// <summary>
       /// The one connection shared by all static helpers and instances; it is null until OpenDb
       /// runs and again after DeleteDatabase, and any call that uses it in between throws.
       /// </summary>
       static SQLiteConnection m_Sqlconnection;

        #region 数据库基础函数
        /// <summary>
        /// 连接数据库
        /// </summary>
        public static SQLiteConnection OpenDb()
        {
            // The folder is the roaming application-data folder plus a fixed subpath and the
            // selected server index g_iSelectUrl, so each server selection gets its own set of
            // databases.
            string myPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                           + "\\elmerio\\Database\\" + RSShellData.g_iSelectUrl.ToString();
            // Creates the folder tree on first use; Directory.CreateDirectory also creates any
            // missing parent folders.
            if (!string.IsNullOrEmpty(myPath) && !Directory.Exists(myPath))
            {
                Directory.CreateDirectory(myPath);
            }
            m_strDbpath = myPath;
            var sqlitePath = Path.Combine(myPath, RSShellData.g_UserID.ToString() + ".db");
            // Each user gets a "<g_UserID>.db" file; an empty file is created and its handle
            // closed immediately so the file exists before the connection opens it.
            if (!File.Exists(sqlitePath))
            {
                File.Create(sqlitePath).Close();
            }

            // Replaces the static connection; the previous connection object, if any, is not
            // closed here.
            m_Sqlconnection = new SQLiteConnection("DataSource = " + sqlitePath);
            m_Sqlconnection.Open();

            return m_Sqlconnection;
        }

        /// <summary>
        /// 打开数据库
        /// </summary>
        static void Open()
        {
            // Reopens the shared connection only when it is not already open, so repeated calls
            // cost nothing; it requires m_Sqlconnection to be non-null.
            if (m_Sqlconnection.State != System.Data.ConnectionState.Open)
            {
                m_Sqlconnection.Open();
            }
        }

        /// <summary>
        /// 参数值按文本写入
        /// </summary>
        static string ToSqlText(object value)
        {
            // Converts every bound value to text, so a null becomes "" and a number like 42
            // becomes "42" before it reaches SQLite.
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// 执行没有返回值的Sql语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static bool ExecuteNonQuery(string sql)
        {
            // Public entry for statements without parameters, such as the "create table if not
            // exists" constants; it delegates to the parameterized overload with an empty array.
            return ExecuteNonQuery(sql, new SQLiteParameter[0]);
        }

        /// <summary>
        /// 执行没有返回值的带参数Sql语句
        /// </summary>
        static bool ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            // Open() sits outside the try block, so a missing connection surfaces to the caller as
            // an exception instead of a false result.
            Open();
            int result = 0;
            try
            {
                // Each statement runs in its own transaction and is committed straight away; if
                // the command throws, the transaction is disposed without commit and the exception
                // is logged.
                using (var transaction = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.Parameters.AddRange(parameters);
                        result = command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            // A successful statement that changed no rows also yields false; a table-creation
            // statement typically reports zero rows, so callers that create tables ignore the
            // result.
            if (result == 0)
                return false;
            return true;
        }

        /// <summary>
        /// 执行有返回值的Sql语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static SQLiteDataReader ExecuteQuery(string sql)
        {
            return ExecuteQuery(sql, new SQLiteParameter[0]);
        }

        /// <summary>
        /// 执行有返回值的带参数Sql语句
        /// </summary>
        static SQLiteDataReader ExecuteQuery(string sql, params SQLiteParameter[] parameters)
        {
            // Unlike the non-query helper there is no try block here, so errors while opening or
            // executing propagate to the caller's own catch.
            Open();
            SQLiteDataReader reader = null;
            using (var transaction = m_Sqlconnection.BeginTransaction())
            {
                using (var command = m_Sqlconnection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddRange(parameters);
                    // The reader stays open after the command is disposed; the caller owns it and
                    // must dispose it, as the using blocks below do.
                    reader = command.ExecuteReader();
                }
                transaction.Commit();
                // The transaction is committed before the reader is handed back, so rows are read
                // by the caller after the commit.
                return reader;
            }
        }

        /// <summary>
        /// 删除数据库
        /// </summary>
        public static void DeleteDatabase()
        {
            // The file name is rebuilt from the stored folder and the current g_UserID, so it must
            // be called while g_UserID still names the user whose database was opened.
            string tempStrDbName = System.IO.Path.Combine(m_strDbpath, RSShellData.g_UserID.ToString() + ".db");
            m_Sqlconnection.Close();
            m_Sqlconnection = null;
            // Forcing a collection and waiting for finalizers lets any leftover SQLite objects
            // release their handles on the file before File.Delete runs.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.Delete(tempStrDbName);
        }

        public void InitDb()
        {
            // Opens (or creates) the current user's database and stores the connection; this must
            // precede every other method in this class.
            m_Sqlconnection = OpenDb();
            // Only the session table is created up front; the other tables are created by the
            // methods that first need them.
            ExecuteNonQuery(sqlSessionListTable);
        }
        #endregion


        #region 数据库操作函数

        /// <summary>
        /// 插入一条未读信息,已阅读
        /// </summary>
        /// <param name="svm"></param>
        /// <param name="msgid"></param>
        /// <returns></returns>
        public bool InsertToMessageReadedTable(RSChatSessionItemViewModel svm, long msgid)
        {
            // Ensures the receipt table exists before the explicit transaction below starts.
            ExecuteNonQuery(sqlMessageReadedTable);

            SQLiteTransaction tran = null;
            int result = 0;
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlInsertMessageReadedTable;

                        // For a group session one unread receipt row is written per member from
                        // SettingsVM.ObsSettingsGroupUsers; any other session type gets a single
                        // row for the session's user.
                        if (svm.ChatSessionType == RSShellData.EnumChatSessionType.Group )
                        {
                            foreach (RSIMUsersInfoViewModel userinfo in svm.SettingsVM.ObsSettingsGroupUsers)
                            {
                                // The current user is skipped, so a group of 5 members including
                                // the sender produces 4 receipt rows.
                                if (userinfo.UserID != RSShellData.g_UserID)
                                {
                                    command.Parameters.Clear();
                                    command.Parameters.Add(new SQLiteParameter("msgid", msgid));
                                    command.Parameters.Add(new SQLiteParameter("userId", userinfo.UserID));
                                    command.Parameters.Add(new SQLiteParameter("userIcon", userinfo.ImgHeader));
                                    // Uses the nickname when one is set and falls back to the
                                    // plain name otherwise.
                                    command.Parameters.Add(new SQLiteParameter("userName", userinfo.StrNickName == null ? userinfo.StrName : userinfo.StrNickName));
                                    command.Parameters.Add(new SQLiteParameter("readStatus", false));
                                    result = command.ExecuteNonQuery();
                                 }
                            }
                        }
                        else
                        {
                            // The one-to-one case adds parameters without clearing, which is fine
                            // because the command is new and runs only once.
                            command.Parameters.Add(new SQLiteParameter("msgid", msgid));
                            command.Parameters.Add(new SQLiteParameter("userId", svm.IUserID));
                            command.Parameters.Add(new SQLiteParameter("userIcon", svm.ImgHeader));
                            command.Parameters.Add(new SQLiteParameter("userName", svm.StrTitle));
                            command.Parameters.Add(new SQLiteParameter("readStatus", false));
                            result = command.ExecuteNonQuery();
                        }
                    }
                    // All receipt rows for the message are committed together; an exception in any
                    // insert leaves the transaction uncommitted and returns false.
                    tran.Commit();

                    // Both this branch and the fall-through after the using block return true, so
                    // the result is false only when an exception was caught; an empty member list
                    // still returns true.
                    if (result>0)
                    {
                        return true ;
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取未读信息阅读列表
        /// </summary>
        /// <param name="msgid"></param>
        /// <returns></returns>
        public object GetReadedInfoByMsgIdFromMessageReadedTable(long msgid)
        {
           
            // The view model is returned even when nothing is found or an exception occurs, so
            // callers get empty collections and zero counts rather than null.
            RSIMMessageReceiverListViewModel msginfovm = new RSIMMessageReceiverListViewModel();
            try
            {
                using (SQLiteDataReader reader = ExecuteQuery(string.Format(sqlSelectMessageReadedTableByMsgid, msgid)))
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        RSIMMessageListUserInfo userinfovm = new RSIMMessageListUserInfo();
                        userinfovm.Userid = reader["userId"].ToString();
                        userinfovm.StrUserName = reader["userName"].ToString();
                        userinfovm.ImgUserHeader = reader["userIcon"].ToString();
                        // Each row lands in exactly one list: read rows go to ObsReaded with
                        // ReadCount incremented, unread rows to ObsUnRead with UnReadCount
                        // incremented, so the two counts sum to the number of rows.
                        if ((bool)reader["readStatus"])
                        {
                            msginfovm.ObsReaded.Add(userinfovm);
                            msginfovm.ReadCount++;
                        }
                        else
                        {
                            msginfovm.ObsUnRead.Add(userinfovm);
                            msginfovm.UnReadCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return msginfovm;
            }
            return msginfovm;
        }


        /// <summary>
        /// 插入一条文件记录
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool InsertToResTabel(RSShellData.IMResDbDownLoadInfo info)
        {
            ExecuteNonQuery(sqlResTable);

            SQLiteTransaction tran = null;
            int result = 0;
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlInserteRes;
                        command.Parameters.Add(new SQLiteParameter("sessionId", info.sessionId));
                        command.Parameters.Add(new SQLiteParameter("msgid",info.msgid));
                        command.Parameters.Add(new SQLiteParameter("sourceuid", info.sourceuid));
                        command.Parameters.Add(new SQLiteParameter("sourcepath", info.sourcepath));
                        command.Parameters.Add(new SQLiteParameter("localid", info.localid));
                        command.Parameters.Add(new SQLiteParameter("localpath", info.localpath));
                        command.Parameters.Add(new SQLiteParameter("filesuffix", info.filesuffix));
                        command.Parameters.Add(new SQLiteParameter("filesize", info.filesize));
                        command.Parameters.Add(new SQLiteParameter("filename", info.filename));
                        command.Parameters.Add(new SQLiteParameter("fileicon", info.fileicon));
                        result = command.ExecuteNonQuery();
                    }
                    tran.Commit();

                    if (result > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;
        }


        public object GetResInfoByMsgIdFromResTabel(long msgid)
        {
            
            // A new, empty info object is returned when no row matches, so callers see default
            // fields rather than null.
            RSShellData.IMResDbDownLoadInfo info = new RSShellData.IMResDbDownLoadInfo();
            try
            {
                using (SQLiteDataReader reader = ExecuteQuery(string.Format(sqlGetResInfoByMsgId , msgid)))
                if (reader != null)
                {
                    while (reader.Read())
                    {
                        info.sessionId = reader["sessionId"].ToString();
                        info.msgid = reader["msgid"].ToString();
                        info.sourceuid = reader["sourceuid"].ToString();
                        info.sourcepath = reader["sourcepath"].ToString();
                        info.localid = reader["localid"].ToString();
                        info.localpath = reader["localpath"].ToString();
                        info.filesuffix = reader["filesuffix"].ToString();
                        info.filename = reader["filename"].ToString();
                        // filesize is parsed from its text form; a NULL column turns into "" and
                        // makes long.Parse throw, which the catch turns into returning the partly
                        // filled info object.
                        info.filesize = long.Parse (reader["filesize"].ToString());
                        info.fileicon = reader["fileicon"].ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return info;
            }
            return info;
        }



        /// <summary>
        /// 插入聊天历史记录（收到推送消息时）
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool InsertToMessageListTabel(RSShellData.RSIMRecvMessage msg)
        {
            // Handles a live incoming message: stores it, refreshes the session's preview and
            // unread count, stamps lastOperateTimeStamp and, for media messages, records the
            // resource, all starting from a freshly ensured table.
            ExecuteNonQuery(sqlIMMessageListTable);

            SQLiteTransaction tran = null;
            int result = 0;
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlInsertToMessageListTable;
                        // msgGid is the server-side id and becomes the primary key; a second
                        // delivery of the same msgGid makes this insert throw and the method
                        // return false.
                        command.Parameters.Add(new SQLiteParameter("msgid", msg.msgGid));
                        command.Parameters.Add(new SQLiteParameter("senderId", msg.msgFromUserId));
                        command.Parameters.Add(new SQLiteParameter("sessionId", msg.sessionGId));
                        command.Parameters.Add(new SQLiteParameter("senderName", msg.msgFromUserName));
                        command.Parameters.Add(new SQLiteParameter("sendTimeStamp", msg.sendTime));
                        command.Parameters.Add(new SQLiteParameter("senderHead", msg.msgFromUserHead));
                        command.Parameters.Add(new SQLiteParameter("sessionType", RSShellFun.RecvConterverSessionType(msg.msgCode)));
                        command.Parameters.Add(new SQLiteParameter("msgType", msg.msgType));
                        command.Parameters.Add(new SQLiteParameter("msgCode", msg.msgCode));
                        // The session type derived from msgCode decides the msgSource: "IM_GROUP"
                        // stores the group id, anything else the msgTo value.
                        if (RSShellFun.RecvConterverSessionType(msg.msgCode) == "IM_GROUP")
                        {
                            command.Parameters.Add(new SQLiteParameter("msgSource", msg.groupId));
                        }
                        else
                        {
                            command.Parameters.Add(new SQLiteParameter("msgSource", msg.msgTo));
                        }
                        // msgFrom is filled from msg.msgTo in both branches.
                        command.Parameters.Add(new SQLiteParameter("msgFrom", msg.msgTo));
                        // Incoming rows get fixed receipt counters of 1 and -1; the send path
                        // below stores the caller's unread count instead.
                        command.Parameters.Add(new SQLiteParameter("readCount", "1"));
                        command.Parameters.Add(new SQLiteParameter("unreadCount", "-1"));
                        command.Parameters.Add(new SQLiteParameter("readed", false));
                        // A non-empty groupSettingTip replaces the message body as stored content;
                        // a null tip also differs from "" and so is used.
                        if (msg.groupSettingTip != "")
                        {
                            command.Parameters.Add(new SQLiteParameter("content", msg.groupSettingTip));
                        }
                        else
                        {
                            command.Parameters.Add(new SQLiteParameter("content", msg.msg));
                        }
                        command.Parameters.Add(new SQLiteParameter("offline", false));


                        result = command.ExecuteNonQuery();

                        command.Parameters.Clear();
                        // The session row gets the new time and preview and its unread counter
                        // incremented by one, all on the same command inside the open transaction.
                        command.CommandText = "update SessionListTable set latestTimeStamp = @latestTimeStamp,latestContent = @latestContent,unreadMsg = unreadMsg + 1 where sessionId = @sessionId";
                        command.Parameters.Add(new SQLiteParameter("latestTimeStamp", ToSqlText(msg.sendTime)));
                        command.Parameters.Add(new SQLiteParameter("latestContent", ToSqlText(msg.msg)));
                        command.Parameters.Add(new SQLiteParameter("sessionId", ToSqlText(msg.sessionGId)));
                        result = command.ExecuteNonQuery();
                        // Records when the session was last active using the message's send time;
                        // UpdateTabelTemplete runs through the static ExecuteNonQuery helper on
                        // the shared connection.
                        UpdateTabelTemplete("SessionListTable", "lastOperateTimeStamp", msg.sendTime,
                            "sessionId", msg.sessionGId);

                       // For media messages the body is parsed by RSOperateModel into an
                       // IMResDbDownLoadInfo, tied to this message and session, and written to
                       // ResTable via InsertToResTabel.
                       if (msg.msgType == "file" ||
                            msg.msgType == "img" || msg.msgType == "video")
                        {
                            RSShellData.IMResDbDownLoadInfo info = (RSShellData.IMResDbDownLoadInfo)m_opmodel.FunAnalysisAppFileAndImg(msg.msg);
                            info.msgid = msg.msgGid;
                            info.sessionId = msg.sessionGId;
                            InsertToResTabel(info);
                        }
                    }

                    tran.Commit();

                    // result holds the count from the session update, but the method returns true
                    // after commit whether or not a session row matched.
                    if (result > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 插入历史聊天记录（发送消息时）
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool InsertToMessageListTabel(RSShellData.RSIMSendPacket msg, int unreadcount = -1)
        {
            ExecuteNonQuery(sqlIMMessageListTable);

            SQLiteTransaction tran = null;
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlInsertToMessageListTable;

                        // One timestamp string is used for the message's sendTimeStamp and both
                        // session updates, keeping them equal.
                        string strtime = RSShellFun.GetStrTimespamoNow(true);

                        command.Parameters.Add(new SQLiteParameter("msgid", msg.msgid));
                        command.Parameters.Add(new SQLiteParameter("senderId", RSShellData.g_UserID));
                        command.Parameters.Add(new SQLiteParameter("sessionId", msg.sessionId));
                        command.Parameters.Add(new SQLiteParameter("senderName", RSShellData.g_UserRealName));
                        command.Parameters.Add(new SQLiteParameter("content", msg.msg));
                        command.Parameters.Add(new SQLiteParameter("sendTimeStamp", strtime));
                        command.Parameters.Add(new SQLiteParameter("senderHead", RSShellData.g_UserHeadImgPath));
                        // The sent packet's msgCode is stored as-is in both sessionType and
                        // msgCode.
                        command.Parameters.Add(new SQLiteParameter("sessionType", msg.msgCode));
                        command.Parameters.Add(new SQLiteParameter("msgType", msg.msgType));
                        command.Parameters.Add(new SQLiteParameter("msgCode", msg.msgCode));
                        
                        command.Parameters.Add(new SQLiteParameter("readCount", "1"));

                        command.Parameters.Add(new SQLiteParameter("msgSource", msg.msgTo));
                        command.Parameters.Add(new SQLiteParameter("msgFrom", RSShellData.g_RSIMToken));
                        // The caller supplies the initial unread count for receipts; the default
                        // is -1.
                        command.Parameters.Add(new SQLiteParameter("unreadCount", unreadcount));
                        command.Parameters.Add(new SQLiteParameter("readed", true));
                        command.Parameters.Add(new SQLiteParameter("offline", false));

                        command.ExecuteNonQuery();


                        command.Parameters.Clear();
                        // Sending refreshes the session's preview and time but leaves unreadMsg
                        // unchanged, since the local user wrote the message.
                        command.CommandText = "update SessionListTable set latestTimeStamp = @latestTimeStamp,latestContent = @latestContent where sessionId = @sessionId";
                        command.Parameters.Add(new SQLiteParameter("latestTimeStamp", ToSqlText(strtime)));
                        command.Parameters.Add(new SQLiteParameter("latestContent", ToSqlText(msg.msg)));
                        command.Parameters.Add(new SQLiteParameter("sessionId", ToSqlText(msg.sessionId)));
                        command.ExecuteNonQuery();

                        UpdateTabelTemplete("SessionListTable", "lastOperateTimeStamp", strtime,
                            "sessionId", msg.sessionId);
                    }

                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 发送成功解析返回值，更新历史消息
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public bool UpdateMessageListTabel(RSShellData.RSIMRecvMessage msg)
        {
            ExecuteNonQuery(sqlIMMessageListTable);

            // After a successful send the server reply carries the final id: the row stored under
            // the local msgid is rewritten to msgGid along with session id, type and code.
            string strSql = "update MessageListTable set msgid = @newMsgid,sessionType = @sessionType,sessionId = @sessionId,msgCode = @msgCode where msgid = @msgid";
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("newMsgid", ToSqlText(msg.msgGid)),
                new SQLiteParameter("sessionType", ToSqlText(RSShellFun.RecvConterverSessionType(msg.msgCode))),
                new SQLiteParameter("sessionId", ToSqlText(msg.sessionGId)),
                new SQLiteParameter("msgCode", ToSqlText(msg.msgCode)),
                new SQLiteParameter("msgid", ToSqlText(msg.msgid))
            };

            try
            {
                // Returns true only if a row with the old msgid existed and was changed; if the
                // new id already exists the primary key conflict is caught inside ExecuteNonQuery
                // and also yields false.
                if (ExecuteNonQuery(strSql, parameters))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }


        /// <summary>
        /// 更新表记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="skey"></param>
        /// <param name="sValue"></param>
        /// <returns></returns>
        public bool UpdateTabelTemplete(string tableName, string key, object value, string skey, object sValue)
        {
            // Table and column names are formatted into the SQL text while the two values are
            // bound as text parameters. For example ("SessionListTable", "unreadMsg", 0,
            // "sessionId", "s1") becomes "update SessionListTable set unreadMsg = @value where
            // sessionId = @sValue" with "0" and "s1" bound.
            string strSql = string.Format("update {0} set {1} = @value where {2} = @sValue", tableName, key, skey);

            try
            {
                return ExecuteNonQuery(strSql, new SQLiteParameter("value", ToSqlText(value)),
                    new SQLiteParameter("sValue", ToSqlText(sValue)));
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }

        public bool UpdateTabelTemplete2Cols(string tableName, string[] key, object[] value, string skey,  object sValue)
        {
            // Only the first two entries of key and value are used; arrays shorter than two throw
            // IndexOutOfRangeException before the try block, so the exception reaches the caller.
            string strSql = string.Format("update {0} set {1} = @value0,{2} = @value1 where {3} = @sValue", tableName, key[0], key[1], skey);
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("value0", ToSqlText(value[0])),
                new SQLiteParameter("value1", ToSqlText(value[1])),
                new SQLiteParameter("sValue", ToSqlText(sValue))
            };

            try
            {
                return ExecuteNonQuery(strSql, parameters);
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }

        public bool UpdateTabelTemplete2ColsWhereOr(string tableName, string[] key, object[] value, string[] skey, object[] sValue)
        {
            // Updates two columns on every row matching either condition, so rows found by skey[0]
            // and by skey[1] are both changed.
            string strSql = string.Format("update {0} set {1} = @value0,{2} = @value1 where {3} = @sValue0 or {4} = @sValue1", tableName, key[0], key[1], skey[0], skey[1]);
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("value0", ToSqlText(value[0])),
                new SQLiteParameter("value1", ToSqlText(value[1])),
                new SQLiteParameter("sValue0", ToSqlText(sValue[0])),
                new SQLiteParameter("sValue1", ToSqlText(sValue[1]))
            };

            try
            {
                return ExecuteNonQuery(strSql, parameters);
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }

        public bool UpdateTabelTempleteWhereAnd(string tableName, string key, object value, string[] skey, object[] sValue)
        {
            // Both conditions must hold, e.g. a specific msgid and userId pair; skey and sValue
            // need at least two entries each.
            string strSql = string.Format("update {0} set {1} = @value where {2} = @sValue0 and {3} = @sValue1", tableName, key, skey[0],
                skey[1]);
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("value", ToSqlText(value)),
                new SQLiteParameter("sValue0", ToSqlText(sValue[0])),
                new SQLiteParameter("sValue1", ToSqlText(sValue[1]))
            };

            try
            {
                return ExecuteNonQuery(strSql, parameters);
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 删除表记录
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="skey"></param>
        /// <param name="sValue"></param>
        public void DeleteDateTabelTemplete(string tableName, string skey, object sValue)
        {
            // The return value of ExecuteNonQuery is discarded, so the caller cannot tell whether
            // any row was deleted.
            string strSql = string.Format("delete from '{0}' where {1} = @sValue", tableName, skey);
            try
            {
                ExecuteNonQuery(strSql, new SQLiteParameter("sValue", ToSqlText(sValue)));
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
        }

        /// <summary>
        /// 插入消息中的文件资源记录
        /// </summary>
        /// <param name="listmsg"></param>
        /// <param name="ChatSessionVM"></param>
        /// <returns></returns>
        public bool SyncIMResList(List<RSIMContentItemViewModel> listmsg, RSChatSessionViewViewModel ChatSessionVM)
        {
            // Both list sync methods for resources share this shape: one transaction, one replace
            // per media message, each message's content parsed by RSOperateModel to fill FileInfo.
            ExecuteNonQuery(sqlResTable);
            SQLiteTransaction tran = null;

            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlReplaceRes;
                        //更新消息在前
                        foreach (RSIMContentItemViewModel vm in listmsg)
                        {
                            // Text and other message types are skipped, so an all-text list
                            // commits an empty transaction and returns true.
                            if (vm.StrIMMsgType == "file" ||
                                vm.StrIMMsgType == "img" || vm.StrIMMsgType == "video")
                            {
                                // Parsing fills vm.FileInfo in place; the parameters below read
                                // from it, so the parse must come first.
                                m_opmodel.FunAnalysisAppFileAndImg(vm);
                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                                command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));
                                command.Parameters.Add(new SQLiteParameter("sourceuid", vm.FileInfo.sourceuid));
                                command.Parameters.Add(new SQLiteParameter("sourcepath", vm.FileInfo.sourcepath));
                                command.Parameters.Add(new SQLiteParameter("filename", vm.FileInfo.filename));
                                command.Parameters.Add(new SQLiteParameter("filesize", vm.FileInfo.filesize));
                                command.Parameters.Add(new SQLiteParameter("filesuffix", vm.FileInfo.filesuffix));
                                command.Parameters.Add(new SQLiteParameter("fileicon", vm.FileInfo.fileicon));
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;

        }

        public bool SyncIMNotificationList(List<RSIMContentItemViewModel> listmsg)
        {
            // Processes notifications outside any explicit transaction, so rows written before an
            // exception stay saved even though the method then returns false.
            ExecuteNonQuery(sqlAppNotificationTabble);
            try
            {
                foreach (RSIMContentItemViewModel vm in listmsg)
                {
                    m_opmodel.FunAnalysisAppTemplete(vm);
                    // Only templates flagged ShowBayWindow are tracked; others are parsed and
                    // otherwise ignored.
                    if (vm.IMAppNoticeTemplete.ShowBayWindow)
                    {
                        using (var command = m_Sqlconnection.CreateCommand())
                        using (SQLiteDataReader reader = ExecuteQuery("select hasPupop from AppNotificationTable where msgid = @msgid",
                            new SQLiteParameter("msgid", ToSqlText(vm.StrIMID))))
                        if (reader != null)
                        {
                            // A missing row leaves hasPupop false, so a never-seen msgid counts as
                            // not yet shown.
                            bool hasPupop = false;
                            while (reader.Read())
                            {
                                hasPupop = (bool)reader["hasPupop"];
                            }

                            // The marker is written with hasPupop true before the popup event is
                            // raised, and the event fires only if the replace affected a row, so
                            // the same msgid does not pop up twice.
                            if (!hasPupop)
                            {
                                
                                command.CommandText = sqlReplaceAppNotification;
                                command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                                command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));
                                command.Parameters.Add(new SQLiteParameter("appId", vm.IMAppNoticeTemplete.AppNoticewebForwardUrl));
                                command.Parameters.Add(new SQLiteParameter("sendTimeStamp", vm.StrIMSendTimeStamp));
                                command.Parameters.Add(new SQLiteParameter("hasPupop", true));
                                // The popup is requested through the application's controller with
                                // the message view model as payload.
                                if (command.ExecuteNonQuery() > 0)
                                {
                                    (Application.Current as App).AppController.OperateEvent(AppOperateEvent.RunNotificationWinEvent, vm);
                                }
                            }
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;

        }


        public bool ReplaceIMNotificationList(RSIMContentItemViewModel vm)
        {
            ExecuteNonQuery(sqlAppNotificationTabble);
            try
            {
                
                // Single-message form of the notification check: returns true only when this call
                // newly recorded the popup marker, false when the template needs no popup, was
                // already shown or an error occurred.
                if (vm.IMAppNoticeTemplete.ShowBayWindow)
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    using (SQLiteDataReader reader =
                        ExecuteQuery("select hasPupop from AppNotificationTable where msgid = @msgid",
                            new SQLiteParameter("msgid", ToSqlText(vm.StrIMID))))
                    if (reader != null)
                    {
                        bool hasPupop = false;
                        while (reader.Read())
                        {
                            hasPupop = (bool) reader["hasPupop"];
                        }

                        // A stored true flag means the popup was already recorded, so nothing is
                        // written.
                        if (hasPupop)
                        {
                            return false;
                        }

                        command.CommandText = sqlReplaceAppNotification;
                        command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                        command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));
                        command.Parameters.Add(new SQLiteParameter("appId",
                            vm.IMAppNoticeTemplete.AppNoticewebForwardUrl));
                        command.Parameters.Add(new SQLiteParameter("sendTimeStamp", vm.StrIMSendTimeStamp));
                        command.Parameters.Add(new SQLiteParameter("hasPupop", true));
                        // The caller is expected to show the popup when this returns true; this
                        // method raises no event itself.
                        if (command.ExecuteNonQuery() > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return false;

        }

        public bool SyncIMOfflineResList(List<RSIMContentItemViewModel> listmsg)
        {

            // Same steps as SyncIMResList, for messages recovered after going offline; it needs no
            // session view model.
            ExecuteNonQuery(sqlResTable);
            SQLiteTransaction tran = null;

            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        // sqlReplaceRes leaves localid and localpath unset, so re-syncing a
                        // message resets any local download path stored for it.
                        command.CommandText = sqlReplaceRes;
                        //更新消息在前
                        foreach (RSIMContentItemViewModel vm in listmsg)
                        {
                            if (vm.StrIMMsgType == "file" ||
                                vm.StrIMMsgType == "img" || vm.StrIMMsgType == "video")
                            {
                                m_opmodel.FunAnalysisAppFileAndImg(vm);
                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                                command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));
                                command.Parameters.Add(new SQLiteParameter("sourceuid", vm.FileInfo.sourceuid));
                                command.Parameters.Add(new SQLiteParameter("sourcepath", vm.FileInfo.sourcepath));
                                command.Parameters.Add(new SQLiteParameter("filename", vm.FileInfo.filename));
                                command.Parameters.Add(new SQLiteParameter("filesize", vm.FileInfo.filesize));
                                command.Parameters.Add(new SQLiteParameter("filesuffix", vm.FileInfo.filesuffix));
                                command.Parameters.Add(new SQLiteParameter("fileicon", vm.FileInfo.fileicon));
                                command.ExecuteNonQuery();
                            }
                        }
                    }
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;

        }

        /// <summary>
        /// 创建SessionID，插入消息列表数据
        /// </summary>
        /// <param name="listmsg"></param>
        /// <param name="ChatSessionVM"></param>
        /// <returns></returns>
        public bool SyncIMMessageList(List<RSIMContentItemViewModel> listmsg, RSChatSessionViewViewModel ChatSessionVM)
        {
            ExecuteNonQuery(sqlIMMessageListTable);
            SQLiteTransaction tran = null;

            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlReplaceIMhistoryMessage;
                        //更新消息在前
                        foreach (RSIMContentItemViewModel vm in listmsg)
                        {
                            // sendFlag marks messages sent by the current user; it feeds
                            // ConterverMsgCode so stored codes differ for sent and received
                            // messages.
                            bool sendFlag = false;
                            command.Parameters.Clear();
                            command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));

                            command.Parameters.Add(new SQLiteParameter("senderId", vm.IMSenderID));
                            command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                            command.Parameters.Add(new SQLiteParameter("senderName", vm.StrOwnerName));
                            command.Parameters.Add(new SQLiteParameter("content", vm.StrIMContent));
                            command.Parameters.Add(new SQLiteParameter("sendTimeStamp", vm.StrIMSendTimeStamp));
                            command.Parameters.Add(new SQLiteParameter("senderHead", vm.StrOwnerHeader));
                            command.Parameters.Add(new SQLiteParameter("sessionType",
                                RSShellFun.ConterverSessionType(vm.SessionType)));
                            command.Parameters.Add(new SQLiteParameter("msgType", vm.StrIMMsgType));
                            // Comparison of the sender id with g_UserID decides the direction.
                            if (vm.IMSenderID == RSShellData.g_UserID)
                            {
                                sendFlag = true;
                            }

                            // When the resulting code contains "group", the group id is stored as
                            // msgSource; otherwise the view model's own source is kept.
                            command.Parameters.Add(new SQLiteParameter("msgCode", RSShellFun.ConterverMsgCode(RSShellFun.ConterverSessionType(vm.SessionType),sendFlag)));
                            if (RSShellFun.ConterverMsgCode(RSShellFun.ConterverSessionType(vm.SessionType), sendFlag).Contains("group"))
                            {
                                command.Parameters.Add(new SQLiteParameter("msgSource", vm.GroupID));
                            }
                            else
                            {
                                command.Parameters.Add(new SQLiteParameter("msgSource", vm.StrMsgSource));
                            }
                            command.Parameters.Add(new SQLiteParameter("msgFrom", vm.StrMsgFrom));
                            command.Parameters.Add(new SQLiteParameter("readCount", vm.MsgreadCnt));
                            command.Parameters.Add(new SQLiteParameter("unreadCount", vm.MsgunreadCnt));
                            command.Parameters.Add(new SQLiteParameter("readed", vm.BReaded));
                            command.Parameters.Add(new SQLiteParameter("offline", vm.OffLine));
                            // Replace semantics make re-syncing idempotent: the same msgid yields
                            // one row holding the latest values.
                            command.ExecuteNonQuery();
                        }
                    }
                    // All messages in the list commit together; if any replace throws, the
                    // transaction is disposed uncommitted, nothing from this list is kept and the
                    // method returns false.
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
            return true;

        }

        /// <summary>
        /// 断网恢复后，存消息记录，加步骤
        /// </summary>
        /// <param name="listmsg"></param>
        /// <returns></returns>
        public bool SyncIMOfflineMessageList(List<RSIMContentItemViewModel> listmsg)
        {
            // Same body as SyncIMMessageList without the session view model; used for messages
            // fetched after the connection came back.
            ExecuteNonQuery(sqlIMMessageListTable);
            SQLiteTransaction tran = null;

            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {


                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        // Each message is written through replace, so messages already stored
                        // before the outage are overwritten rather than duplicated.
                        command.CommandText = sqlReplaceIMhistoryMessage;
                        //更新消息在前
                        foreach (RSIMContentItemViewModel vm in listmsg)
                        {
                            bool sendFlag = false;
                            command.Parameters.Clear();
                            command.Parameters.Add(new SQLiteParameter("msgid", vm.StrIMID));

                            command.Parameters.Add(new SQLiteParameter("senderId", vm.IMSenderID));
                            command.Parameters.Add(new SQLiteParameter("sessionId", vm.StrSessionId));
                            command.Parameters.Add(new SQLiteParameter("senderName", vm.StrOwnerName));
                            command.Parameters.Add(new SQLiteParameter("content", vm.StrIMContent));
                            command.Parameters.Add(new SQLiteParameter("sendTimeStamp", vm.StrIMSendTimeStamp));
                            command.Parameters.Add(new SQLiteParameter("senderHead", vm.StrOwnerHeader));
                            command.Parameters.Add(new SQLiteParameter("sessionType",
                                RSShellFun.ConterverSessionType(vm.SessionType)));
                            command.Parameters.Add(new SQLiteParameter("msgType", vm.StrIMMsgType));
                            if (vm.IMSenderID == RSShellData.g_UserID)
                            {
                                sendFlag = true;
                            }

                            command.Parameters.Add(new SQLiteParameter("msgCode", RSShellFun.ConterverMsgCode(RSShellFun.ConterverSessionType(vm.SessionType), sendFlag)));
                            if (RSShellFun.ConterverMsgCode(RSShellFun.ConterverSessionType(vm.SessionType), sendFlag).Contains("group"))
                            {
                                command.Parameters.Add(new SQLiteParameter("msgSource", vm.GroupID));
                            }
                            else
                            {
                                command.Parameters.Add(new SQLiteParameter("msgSource", vm.StrMsgSource));
                            }
                            command.Parameters.Add(new SQLiteParameter("msgFrom", vm.StrMsgFrom));
                            command.Parameters.Add(new SQLiteParameter("readCount", vm.MsgreadCnt));
                            command.Parameters.Add(new SQLiteParameter("unreadCount", vm.MsgunreadCnt));
                            command.Parameters.Add(new SQLiteParameter("readed", vm.BReaded));
                            command.Parameters.Add(new SQLiteParameter("offline", vm.OffLine));
                            command.ExecuteNonQuery();
                        }
                    }

                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }

            return true;

        }

        /// <summary>
        ///消息会话列表插入——接收，同时呢更新会话状态，就算没有消息会话也要快速插入
        /// </summary>
        /// <param name="listsession"></param>
        /// <param name="ChatSessionVM"></param>
       public bool SyncSessionListAsync(List<RSChatSessionItemViewModel> listsession, RSChatSessionViewViewModel ChatSessionVM)
        {
            // Sessions whose update touched no row are collected here and inserted afterwards in a
            // second transaction.
            List<RSChatSessionItemViewModel> listNeedInsert = new List<RSChatSessionItemViewModel>();
            ExecuteNonQuery(sqlSessionListTable);
            ExecuteNonQuery(sqlResTable);

            foreach (RSChatSessionItemViewModel vmsession in listsession)
            {   //同步离线状态，（）0,3,4 待确认/离开/离职
                // Before writing, an incoming status of "0", "3" or "4" is compared with the
                // stored status. If the stored value parses to 1 or 2, the incoming one gets 100
                // added as text: "0"→"100", "3"→"103", "4"→"104". A missing row returns null,
                // TryParse leaves 0 and the status is kept.
                if (vmsession.SessionStatus == "0")
                {
                    string sessionstatus = GetSessionStatus(vmsession.SessionId);
                    int status = 0;
                    int.TryParse(sessionstatus, out status);
                    if (status ==1 || status ==2)
                    {
                        vmsession.SessionStatus = "100";
                    }
                }

                // Example: stored "1" and incoming "3" give "103", which still passes
                // sqlSelectAllSessionListTable's filter, whereas a plain "3" would drop the
                // session from the list.
                if (vmsession.SessionStatus == "3")
                {
                    string sessionstatus = GetSessionStatus(vmsession.SessionId);
                    int status = 0;
                    int.TryParse(sessionstatus, out status);
                    if (status == 1 || status == 2)
                    {
                        vmsession.SessionStatus = "103";
                    }
                }

                // Same rule for "4"; these reads of the stored status happen before the update
                // transaction starts.
                if (vmsession.SessionStatus == "4")
                {
                    string sessionstatus = GetSessionStatus(vmsession.SessionId);
                    int status = 0;
                    int.TryParse(sessionstatus, out status);
                    if (status == 1 || status == 2)
                    {
                        vmsession.SessionStatus = "104";
                    }
                }
            }


            {
                SQLiteTransaction tran = null;
                try
                {
                    using (tran = m_Sqlconnection.BeginTransaction())
                    {
                        using (var command = m_Sqlconnection.CreateCommand())
                        {
                            bool useunreadcnt = true;
                            if (useunreadcnt)
                            {                        //更新过去的数据
                                // useunreadcnt is set to true just above, so the full update
                                // including unreadMsg is the statement that runs.
                                command.CommandText = sqlUpdateSession;
                            }
                            else
                            {
                                command.CommandText = sqlUpdateSessionWithoutUnReadMsg;
                            }
                            foreach (RSChatSessionItemViewModel vmsession in listsession)
                            {
                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("createTimeStamp", vmsession.CreateSessionUnixTime));
                                command.Parameters.Add(new SQLiteParameter("createUser", vmsession.CreateUser));
                                command.Parameters.Add(new SQLiteParameter("createUserName",vmsession.CreateUserName));
                                command.Parameters.Add(new SQLiteParameter("groupId", vmsession.GroupId));
                                command.Parameters.Add(new SQLiteParameter("id", vmsession.IUserID));
                                command.Parameters.Add(new SQLiteParameter("latestContent", vmsession.StrContent));
                                command.Parameters.Add(new SQLiteParameter("latestTimeStamp", vmsession.PublicUnixTime));
                                command.Parameters.Add(new SQLiteParameter("sessionIconUrl", vmsession.ImgHeader));
                                command.Parameters.Add(new SQLiteParameter("receiverIMToken", vmsession.RecvIMToken));
                                command.Parameters.Add(new SQLiteParameter("sessionName", vmsession.StrTitle));
                                command.Parameters.Add(new SQLiteParameter("sessionNamePy", vmsession.StrTitlePY));
                                command.Parameters.Add(new SQLiteParameter("sessionNamePyInitial", vmsession.StrTitlePyInitial));
                                command.Parameters.Add(new SQLiteParameter("sessionType", RSShellFun.ConterverSessionType(vmsession.ChatSessionType)));
                                command.Parameters.Add(new SQLiteParameter("sessionStatus", vmsession.SessionStatus));
                                if (useunreadcnt)
                                {
                                    command.Parameters.Add(new SQLiteParameter("unreadMsg", vmsession.MessageCount));
                                }
                                command.Parameters.Add(new SQLiteParameter("disturb", vmsession.BDisturb));
                                command.Parameters.Add(new SQLiteParameter("sessionId", vmsession.SessionId));
                                command.Parameters.Add(new SQLiteParameter("lastOperateTimeStamp", vmsession.PublicUnixTime));
                                command.Parameters.Add(new SQLiteParameter("topsession", vmsession.TopSessionTimeStamp));
                                command.Parameters.Add(new SQLiteParameter("bHiddenSession", vmsession.BHideSession));
                                // Zero affected rows means no session with this id exists yet, so
                                // it is queued for the insert pass.
                                if (command.ExecuteNonQuery() == 0)
                                {
                                        listNeedInsert.Add(vmsession);
                                }
                            }
                        }
                        tran.Commit();
                    }
                }
                catch (Exception ex)
                {
                    Win32Api.OutputDebugString(ex.Message);
                }

                // Inserted sessions start unpinned (topsession 0) and visible, whatever the view
                // model says.
                if (listNeedInsert.Count > 0)
                {
                    try
                    {
                        using (tran = m_Sqlconnection.BeginTransaction())
                        {
                            using (var command = m_Sqlconnection.CreateCommand())
                            {
                                command.CommandText = sqlInserteSession;
                                
                                foreach (RSChatSessionItemViewModel vmsession in listNeedInsert)
                                {
                                    // The insert pass runs even if the update pass failed
                                    // part-way, but then only with the sessions queued before the
                                    // failure.
                                    int pinit = 0;
                                    bool bhidesession = false;
                                    command.Parameters.Clear();
                                    command.Parameters.Add(new SQLiteParameter("createTimeStamp", vmsession.CreateSessionUnixTime));
                                    command.Parameters.Add(new SQLiteParameter("createUser", vmsession.CreateUser));
                                    command.Parameters.Add(new SQLiteParameter("createUserName", vmsession.CreateUserName));
                                    command.Parameters.Add(new SQLiteParameter("groupId", vmsession.GroupId));
                                    command.Parameters.Add(new SQLiteParameter("id", vmsession.IUserID));
                                    command.Parameters.Add(new SQLiteParameter("latestContent", vmsession.StrContent));
                                    command.Parameters.Add(new SQLiteParameter("latestTimeStamp", vmsession.PublicUnixTime));
                                    command.Parameters.Add(new SQLiteParameter("sessionIconUrl", vmsession.ImgHeader));
                                    command.Parameters.Add(new SQLiteParameter("receiverIMToken", vmsession.RecvIMToken));
                                    command.Parameters.Add(new SQLiteParameter("sessionName", vmsession.StrTitle));
                                    command.Parameters.Add(new SQLiteParameter("sessionNamePy", vmsession.StrTitlePY));
                                    command.Parameters.Add(new SQLiteParameter("sessionNamePyInitial", vmsession.StrTitlePyInitial));
                                    command.Parameters.Add(new SQLiteParameter("sessionStatus", vmsession.SessionStatus));
                                    command.Parameters.Add(new SQLiteParameter("sessionType", RSShellFun.ConterverSessionType(vmsession.ChatSessionType)));
                                    command.Parameters.Add(new SQLiteParameter("unreadMsg", vmsession.MessageCount));
                                    command.Parameters.Add(new SQLiteParameter("disturb", vmsession.BDisturb));
                                    command.Parameters.Add(new SQLiteParameter("topsession", pinit));
                                    command.Parameters.Add(new SQLiteParameter("lastOperateTimeStamp", vmsession.PublicUnixTime));
                                    command.Parameters.Add(new SQLiteParameter("bHiddenSession", bhidesession));
                                    command.Parameters.Add(new SQLiteParameter("sessionId", vmsession.SessionId));
                                    command.ExecuteNonQuery();
                                }
                            }
                            tran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        Win32Api.OutputDebugString(ex.Message);
                    }

                }
            }

            // After writing, the global unread total is recomputed and the stored visible sessions
            // are appended to ChatSessionVM, so the UI reflects the database rather than the input
            // list.
            SumunreadMsg();
            SeleteAllSession(ChatSessionVM);
            return true;

        }

        /// <summary>
        /// Sums unreadMsg over sessions that are not muted, have status 1 and are visible, and
        /// stores it in RSShellData.IunReadMsgCount.
        /// </summary>
        public void SumunreadMsg()
        {
            SQLiteTransaction tran = null;
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        using (SQLiteDataReader reader =
                            ExecuteQuery("select sum(unreadMsg) from SessionListTable where disturb = false and sessionStatus = 1 and bHiddenSession = false"))
                        while (reader.Read())
                        {
                            // SUM over no rows gives NULL, which becomes "0". Example: unread
                            // counts 2 and 5, with the 5 on a muted session, give a total of 2.
                            var result = reader.IsDBNull(0) ? "0" : reader.GetInt32(0).ToString();
                            if (!string.IsNullOrEmpty(result))
                            {
                                RSShellData.IunReadMsgCount = int.Parse(result);
                            }
                        }
                    }
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
        }


        public string GetSessionStatus (string sessionid)
        {
            SQLiteTransaction tran = null;
            // Returns the stored status text of one session, or null when there is no such row or
            // reading fails.
            string strSql = "select sessionStatus from SessionListTable where sessionId = @sessionId";
            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        using (SQLiteDataReader reader =
                            ExecuteQuery(strSql, new SQLiteParameter("sessionId", ToSqlText(sessionid))))
                        while (reader.Read())
                        {
                            // The first row's value is returned straight away; the using blocks
                            // still dispose the reader and transaction on the way out.
                            return reader.GetString(0);
                            
                        }
                    }
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Appends every visible session, in the order of sqlSelectAllSessionListTable, to
        /// ChatSessionVM.ObsIMChatSession without clearing the collection first.
        /// </summary>
        public void SeleteAllSession(RSChatSessionViewViewModel ChatSessionVM)
        {
            SQLiteTransaction tran = null;

            try
            {
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        using (SQLiteDataReader reader = ExecuteQuery(sqlSelectAllSessionListTable))
                        if (reader != null)
                        {
                            while (reader.Read())
                            {
                                RSChatSessionItemViewModel chatsessionViewModel = new RSChatSessionItemViewModel();
                                chatsessionViewModel.CreateSessionUnixTime = reader["createTimeStamp"].ToString();
                                // Direct int casts need the column to hold an integer; a NULL or
                                // differently typed value throws, is logged by the catch, and
                                // stops loading the remaining rows.
                                chatsessionViewModel.CreateUser = (int)reader["createUser"];
                                chatsessionViewModel.CreateUserName = reader["createUserName"].ToString();
                                chatsessionViewModel.GroupId = (int)reader["groupId"];
                                chatsessionViewModel.IUserID = (int)reader["id"];
                                chatsessionViewModel.StrContent = reader["latestContent"].ToString();
                                chatsessionViewModel.PublicUnixTime = reader["latestTimeStamp"].ToString();
                                // A database NULL comes back as DBNull rather than null, so the
                                // check passes and ToString yields "".
                                chatsessionViewModel.RecvIMToken =
                                    reader["receiverIMToken"] != null ?
                                    reader["receiverIMToken"].ToString() : null;
                                chatsessionViewModel.ImgHeader = reader["sessionIconUrl"].ToString();
                                chatsessionViewModel.SessionId = reader["sessionId"].ToString();
                                chatsessionViewModel.StrTitle = reader["sessionName"].ToString();
                                chatsessionViewModel.StrTitlePY = reader["sessionNamePy"].ToString();
                                chatsessionViewModel.StrTitlePyInitial = reader["sessionNamePyInitial"].ToString();
                                chatsessionViewModel.ChatSessionType =
                                    RSShellFun.ConterverSessionType(reader["sessionType"].ToString());
                                chatsessionViewModel.MessageCount = (int)reader["unreadMsg"];
                                chatsessionViewModel.SessionStatus = reader["sessionStatus"].ToString();
                                chatsessionViewModel.BDisturb = (bool)reader["disturb"];
                                chatsessionViewModel.BHideSession = (bool)reader["bHiddenSession"];
                                // topsession and lastOperateTimeStamp may be NULL for rows written
                                // by the replace statement; an empty string leaves the view
                                // model's default value in place.
                                string tempstrtop = reader["topsession"].ToString();
                                if (tempstrtop != "")
                                {
                                    chatsessionViewModel.TopSessionTimeStamp = long.Parse(tempstrtop);
                                }

                                string tempupdatetime = reader["lastOperateTimeStamp"].ToString();
                                if (tempupdatetime != "")
                                {
                                    chatsessionViewModel.LastOperateSessionTimeStamp =
                                        long.Parse(tempupdatetime);
                                }
                                // Rows are added in query order, so the collection follows the
                                // pinned, unread, latest ordering.
                                ChatSessionVM.ObsIMChatSession.Add(chatsessionViewModel);
                            }
                        }

                    }
                    tran.Commit();
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }


        }


        /// <summary>
        /// Loads one page of a session's history into SessionItemVM.IMVM.ObsIMChatContent and
        /// returns the loaded messages that the current user sent.
        /// </summary>
        public List<RSIMContentItemViewModel> SyncMessageListBySeesionID(
            RSChatSessionItemViewModel SessionItemVM, int Page, int Rows)
        {
            List<RSIMContentItemViewModel> notReadListMsgDraw = new List<RSIMContentItemViewModel>();
            // Page is used directly as the SQL row offset, not a page index: Page=20, Rows=20
            // loads the 21st to 40th newest messages.
            using (SQLiteDataReader reader = ExecuteQuery(string.Format("select * from MessageListTable where sessionId = @sessionId " +
                                        "order by sendTimeStamp desc limit {0},{1}", Page, Rows),
                                        new SQLiteParameter("sessionId", ToSqlText(SessionItemVM.SessionId))))
            if (reader != null)
            {
                while (reader.Read())
                {

                    RSIMContentItemViewModel innercomment = new RSIMContentItemViewModel();

                    innercomment.StrOwnerHeader = reader["senderHead"].ToString();
                    innercomment.OffLine = (bool)reader["offline"];
                    innercomment.StrOwnerName = reader["senderName"].ToString();
                    innercomment.IMSenderID = (int)reader["senderId"];
                    innercomment.SessionType = RSShellFun.ConterverSessionType(reader["sessionType"].ToString());
                    innercomment.StrIMContent = reader["content"].ToString();
                    innercomment.StrIMID = reader["msgid"].ToString();
                    innercomment.StrIMMsgType = reader["msgType"].ToString();
                    innercomment.StrIMSendTimeStamp = reader["sendTimeStamp"].ToString();
                    innercomment.StrSessionId = reader["sessionId"].ToString();
                    innercomment.StrIMMsgCode = reader["msgCode"].ToString();
                    innercomment.StrMsgFrom = reader["msgFrom"].ToString();
                    innercomment.StrMsgSource = reader["msgSource"].ToString();
                    innercomment.MsgreadCnt = (int)reader["readCount"];
                    innercomment.MsgunreadCnt = (int)reader["unreadCount"];
                    innercomment.BReaded = (bool)reader["readed"];
                    // Only the codes "o2os" and "groups" get the resend handler; any code
                    // containing "groups" also gets the handler for querying who has read the
                    // message.
                    if (innercomment.StrIMMsgCode == "o2os" || innercomment.StrIMMsgCode == "groups")
                    {
                        innercomment.ReSendIMMsgBtnClicked += m_opmodel.ReSendIMMsgBtnClicked;
                    }

                    if(innercomment.StrIMMsgCode.Contains("groups"))
                    {
                        innercomment.QueryReadedClicked +=m_opmodel.QueryReadedClicked;
                    }

                    if (innercomment.StrIMMsgType == "file" || innercomment.StrIMMsgType == "img" ||
                        innercomment.StrIMMsgType == "video")
                    {
                        innercomment.DownloadBtnClicked += RSDownloadModel.GetInstance().IMResDownloadBtnClicked;
                        // Media messages get a download handler and their resource row; the msgid
                        // text must parse as a long or long.Parse throws out of this method.
                        innercomment.FileInfo = (RSShellData.IMResDbDownLoadInfo)GetResInfoByMsgIdFromResTabel(long.Parse(innercomment.StrIMID));

                        // An image with a stored source path shows that path as its content; files
                        // and videos show their file name instead.
                        if (innercomment.StrIMMsgType == "img" && innercomment.FileInfo.sourcepath != ""
                                                               && innercomment.FileInfo.sourcepath != null)
                        {
                            innercomment.StrIMContent = innercomment.FileInfo.sourcepath;
                        }

                        if (innercomment.StrIMMsgType == "file" || innercomment.StrIMMsgType == "video")
                        {
                            if (innercomment.FileInfo.sourcepath != "" && innercomment.FileInfo.sourcepath != null)
                            {
                                innercomment.StrIMContent = innercomment.FileInfo.filename;
                            }
                        }
                    }

                    // Announcement messages take the session's icon and have their template parsed
                    // by RSOperateModel.
                    if (innercomment.SessionType == EnumChatSessionType.AnnouncementNotice)
                    {
                        innercomment.StrOwnerHeader = SessionItemVM.ImgHeader;
                        m_opmodel.FunAnalysisAppTemplete(innercomment);
                    }

                    // Rows arrive newest first and each is inserted at index 0, so the page ends
                    // up in ascending time order ahead of the messages already shown.
                    SessionItemVM.IMVM.ObsIMChatContent.Insert(0, innercomment);

                    // Messages sent by the current user are returned so the caller can work
                    // further on their read state.
                    if (innercomment.IMSenderID == RSShellData.g_UserID)
                    {
                        notReadListMsgDraw.Add(innercomment);
                    }
                }
            }
            return notReadListMsgDraw;
        }


        /// <summary>
        ///会话列表插入——添加加好友人，服务那边已刷新，添加好友不过来新的会话
        /// </summary>
        /// <param name="uservm"></param>
        public bool AddressUserToInsertToSessionLsit(RSChatSessionItemViewModel uservm)
        {
            SQLiteTransaction tran = null;

            try
            {
                int result = 0;
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        // Inserts a new session taken as a whole from the view model; an existing
                        // sessionId makes the insert throw and the method return false.
                        command.CommandText = sqlInserteSession;

                        long strtimestamp  =  long.Parse(RSShellFun.GetStrTimespamoNow(true));
                        command.Parameters.Add(new SQLiteParameter("createTimeStamp", uservm.CreateSessionUnixTime));
                        command.Parameters.Add(new SQLiteParameter("createUser", uservm.CreateUser));
                        command.Parameters.Add(new SQLiteParameter("createUserName", uservm.CreateUserName));
                        command.Parameters.Add(new SQLiteParameter("groupId", uservm.GroupId));
                        command.Parameters.Add(new SQLiteParameter("id", uservm.IUserID));
                        command.Parameters.Add(new SQLiteParameter("latestContent", uservm.StrContent));
                        command.Parameters.Add(new SQLiteParameter("latestTimeStamp", uservm.PublicUnixTime));
                        command.Parameters.Add(new SQLiteParameter("sessionIconUrl", uservm.ImgHeader));
                        command.Parameters.Add(new SQLiteParameter("receiverIMToken", uservm.RecvIMToken));
                        command.Parameters.Add(new SQLiteParameter("sessionName", uservm.StrTitle));
                        command.Parameters.Add(new SQLiteParameter("sessionNamePy", uservm.StrTitlePY));
                        command.Parameters.Add(new SQLiteParameter("sessionNamePyInitial", uservm.StrTitlePyInitial));
                        command.Parameters.Add(new SQLiteParameter("sessionStatus", uservm.SessionStatus));
                        command.Parameters.Add(new SQLiteParameter("sessionType", RSShellFun.ConterverSessionType(uservm.ChatSessionType)));
                        command.Parameters.Add(new SQLiteParameter("unreadMsg", uservm.MessageCount));
                        command.Parameters.Add(new SQLiteParameter("disturb", uservm.BDisturb));
                        command.Parameters.Add(new SQLiteParameter("sessionId", uservm.SessionId));
                        command.Parameters.Add(new SQLiteParameter("topsession", uservm.TopSessionTimeStamp));
                        command.Parameters.Add(new SQLiteParameter("lastOperateTimeStamp", uservm.LastOperateSessionTimeStamp));
                        command.Parameters.Add(new SQLiteParameter("bHiddenSession", uservm.BHideSession));
                            result = command.ExecuteNonQuery();
                    }
                    tran.Commit();

                    // Returns true only when a row was inserted and committed.
                    if (result > 0)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }

        }


        //1：1事件，作未读处理
        public bool UpdateMessageReadCount(string msgid)
        {
            // One call moves one count from unread to read for the message.
            string strSql = "update MessageListTable set readCount = readCount + 1, unreadCount = unreadCount - 1 where msgid = @msgid";

            try
            {
                // The update is run through ExecuteQuery, so true means a reader came back, not
                // that a row with this msgid was changed.
                if (ExecuteQuery(strSql, new SQLiteParameter("msgid", ToSqlText(msgid))) != null)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
            }
            return false;
        }

        //多人新加入会话处理
        public bool RecvMsgToInsertToSessionLsit(RSShellData.RSIMRecvMessage msg)
        {
            SQLiteTransaction tran = null;

            try
            {
                int result = 0;
                using (tran = m_Sqlconnection.BeginTransaction())
                {
                    using (var command = m_Sqlconnection.CreateCommand())
                    {
                        command.CommandText = sqlInserteSession;

                        // The current time is used for both createTimeStamp and
                        // lastOperateTimeStamp of the new session row.
                        long strtimestamp = long.Parse(RSShellFun.GetStrTimespamoNow(true));
                        int pinit = 0;
                        command.Parameters.Add(new SQLiteParameter("createTimeStamp", strtimestamp.ToString()));
                        command.Parameters.Add(new SQLiteParameter("createUser", RSShellData.g_UserID));
                        command.Parameters.Add(new SQLiteParameter("createUserName", RSShellData.g_UserRealName));
                        command.Parameters.Add(new SQLiteParameter("groupId", msg.groupId));
                        command.Parameters.Add(new SQLiteParameter("id",pinit));
                        command.Parameters.Add(new SQLiteParameter("latestContent", msg.msg));
                        command.Parameters.Add(new SQLiteParameter("latestTimeStamp", msg.sendTime));
                        command.Parameters.Add(new SQLiteParameter("sessionIconUrl", msg.msgFromUserHead));
                        command.Parameters.Add(new SQLiteParameter("receiverIMToken", msg.msgTo));
                        command.Parameters.Add(new SQLiteParameter("sessionName", msg.msgFromUserName));
                        command.Parameters.Add(new SQLiteParameter("sessionNamePy", ""));
                        command.Parameters.Add(new SQLiteParameter("sessionNamePyInitial", ""));
                        // A session created from a received message starts with status "1", one
                        // unread message, not muted, unpinned and visible, named and illustrated
                        // after the sender.
                        command.Parameters.Add(new SQLiteParameter("sessionStatus", 1.ToString()));
                        command.Parameters.Add(new SQLiteParameter("sessionType", RSShellFun.RecvConterverSessionType(msg.msgCode)));
                        command.Parameters.Add(new SQLiteParameter("unreadMsg", 1));
                        command.Parameters.Add(new SQLiteParameter("disturb", false));
                        command.Parameters.Add(new SQLiteParameter("sessionId", msg.sessionGId));
                        command.Parameters.Add(new SQLiteParameter("topsession", pinit));
                        command.Parameters.Add(new SQLiteParameter("lastOperateTimeStamp", strtimestamp.ToString()));
                        command.Parameters.Add(new SQLiteParameter("bHiddenSession", false));

                            result = command.ExecuteNonQuery();
                    }
                    tran.Commit();

                    if (result > 0)
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                Win32Api.OutputDebugString(ex.Message);
                return false;
            }
        }

        public bool SyncIMMessageReadList(List<RSIMMessageListUserInfo> listinfo)
        {
            ExecuteNonQuery(sqlMessageReadedTable);
            List<RSIMMessageListUserInfo> ListInserInfo = new List<RSIMMessageListUserInfo>();
            {
                SQLiteTransaction tran = null;

                try
                {
                    using (tran = m_Sqlconnection.BeginTransaction())
                    {
                        using (var command = m_Sqlconnection.CreateCommand())
                        {
                            // Receipt sync runs in two passes: update existing (msgid, userId)
                            // rows, then insert the pairs that matched nothing.
                            command.CommandText = sqlUpdateMessageReadedTableForSync;

                            foreach (RSIMMessageListUserInfo userinfo in listinfo)
                            {

                                command.Parameters.Clear();
                                command.Parameters.Add(new SQLiteParameter("msgid", userinfo.Msgid));
                                command.Parameters.Add(new SQLiteParameter("readStatus",userinfo.ReadStatus));
                                command.Parameters.Add(new SQLiteParameter("userId", userinfo.Userid));
                                // A pair with no existing row is queued; an update that matches
                                // several duplicate rows changes all of them.
                                if (command.ExecuteNonQuery() <= 0)
                                {
                                    ListInserInfo.Add(userinfo);
                                }
                            }

                        }
                        tran.Commit();
                    }
                }
                catch (Exception ex)
                {
                    Win32Api.OutputDebugString(ex.Message);
                    return false;
                }


                // The insert pass runs only when something was queued; an exception here is logged
                // but the method still returns true, while one in the update pass returns false.
                if (ListInserInfo.Count > 0)
                {
                    try
                    {
                        using (tran = m_Sqlconnection.BeginTransaction())
                        {
                            using (var command = m_Sqlconnection.CreateCommand())
                            {
                                command.CommandText = sqlInsertMessageReadedTable;

                                foreach (RSIMMessageListUserInfo userinfo in ListInserInfo)
                                {
                                    command.Parameters.Clear();
                                    command.Parameters.Add(new SQLiteParameter("msgid", userinfo.Msgid));
                                    command.Parameters.Add(new SQLiteParameter("userId", userinfo.Userid));
                                    command.Parameters.Add(new SQLiteParameter("userIcon", userinfo.ImgUserHeader));
                                    command.Parameters.Add(new SQLiteParameter("userName", userinfo.StrUserName));
                                    command.Parameters.Add(new SQLiteParameter("readStatus", userinfo.ReadStatus));
                                    command.ExecuteNonQuery();
                                }

                            }
                            tran.Commit();
                        }
                    }
                    catch (Exception ex)
                    {
                        Win32Api.OutputDebugString(ex.Message);
                    }

                }

            }
            // Reaching this point means the update pass committed; the insert pass may have
            // failed.
            return true;

        }
        #endregion
    }
}
