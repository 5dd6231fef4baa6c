/*
 * Stores and reads the client's local SQLite records: upload logs, login history, pending
 * registrations, and personal-space download and upload lists. Every method shares the single
 * connection in m_dbConnection, opening it for its own work and closing it in a finally block, so
 * each call leaves the connection closed and calls on one instance must not overlap. Insert
 * methods bind every value as a parameter and report failure by returning a message string instead
 * of throwing. List readers build their query, fill a DataTable, copy each row into a model and
 * rethrow any error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace MIROVIA.CalriNex.QuickPass
{
    /// <summary>
    /// 上传文件日志类
    /// </summary>
    public class DBManager
    {
        /// <summary>
        /// Shared by every method, and no method keeps it open past its own call.
        /// </summary>
        private SQLiteConnection m_dbConnection;

        public DBManager()
        {
            // Points the connection at calrinex.s3db inside the folder returned by
            // Utility.GetUserDataPath; a new file gets its tables here, and each method opens the
            // connection itself later.
            String connectionString = string.Format("Data Source={0}\\calrinex.s3db;Version=3;new=False;datetimeformat=CurrentCulture", Utility.GetUserDataPath());
            m_dbConnection = new SQLiteConnection(connectionString);
            CreateTables();
        }
        /// <summary>
        /// Lets a caller supply its own connection; because every method closes m_dbConnection in
        /// its finally block, that connection is closed after any call here, whatever state it was
        /// in before.
        /// </summary>
        public DBManager(System.Data.SQLite.SQLiteConnection conn)
        {
            this.m_dbConnection = conn;
            CreateTables();
        }

        /// <summary>
        /// 新库建表：库文件新建时五张表都不存在，逐一创建；已有的表不动
        /// </summary>
        private void CreateTables()
        {
            try
            {
                m_dbConnection.Open();
                string sql = @"create table if not exists UploadFileLog (Id varchar(64),Name varchar(256),Description text,FileName varchar(256),FileSize integer,
                                    Image varchar(512),CreaterId varchar(64),CreaterName varchar(128),QRCode varchar(512),ExpirationTime integer,
                                    State integer,UploadPercent integer,CreateTime varchar(32));
                    create table if not exists UserInfo (UserName varchar(128),UserImg varchar(512),LoginTime varchar(32),LoginType varchar(32));
                    create table if not exists RegisterUser (type varchar(32),usertype integer,phone varchar(32),verify_code varchar(32),
                                    password varchar(256),email varchar(128),name varchar(128));
                    create table if not exists SpaceDownloadFile (onlineId varchar(64),user_file_id varchar(64),type varchar(32),img varchar(512),file varchar(512),
                                    name varchar(256),size varchar(32),""desc"" text,modify_time varchar(32),create_time varchar(32));
                    create table if not exists SpaceUploadFile (onlineId varchar(64),user_file_id varchar(64),type varchar(32),img varchar(512),file varchar(512),
                                    name varchar(256),size varchar(32),""desc"" text,modify_time varchar(32),create_time varchar(32));";
                SQLiteCommand cmd = new SQLiteCommand(sql, m_dbConnection);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                m_dbConnection.Close();
            }
        }

        /// <summary>
        /// 增加一条上传记录
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public string AddUploadFileLog(PassModel model)
        {
            // An empty string is returned on success, and "upload error:" plus the exception
            // message on any failure, including a failed Open; nothing is thrown to the caller.
            string result = string.Empty;
            try
            {
                // ExecuteNonQuery needs an open connection, so Open is called explicitly; if
                // another call on this instance already has it open, Open throws and that error
                // comes back as the result text.
                m_dbConnection.Open();
                string sql = @"insert into UploadFileLog (id,name,description,filename,filesize,image,
                                                            createrid,creatername,qrcode,expirationtime,state,uploadpercent,
                                                            CreateTime,state,uploadPercent) values
                    (@id,@name,@description,@filename,@filesize,@image,
                    @createrid,@creatername,@qrcode,@expirationtime,@state,@uploadpercent,
                    @createtime,@state,@uploadpercent)";
                SQLiteCommand cmd = new SQLiteCommand(sql, m_dbConnection);
                cmd.Parameters.AddWithValue("@id", model.Id);
                cmd.Parameters.AddWithValue("@name", model.Name);
                cmd.Parameters.AddWithValue("@description", model.Description);
                cmd.Parameters.AddWithValue("@filename", model.FileName);
                cmd.Parameters.AddWithValue("@filesize", model.FileSize);
                cmd.Parameters.AddWithValue("@image", model.ImagePath);
                cmd.Parameters.AddWithValue("@createrid", model.CreaterId);
                cmd.Parameters.AddWithValue("@creatername", model.CreaterName);
                cmd.Parameters.AddWithValue("@qrcode", model.QRCodeStr);
                cmd.Parameters.AddWithValue("@expirationtime", model.ExpirationTime);
                cmd.Parameters.AddWithValue("@state", model.State);
                cmd.Parameters.AddWithValue("@uploadpercent", model.UploadPercent);
                cmd.Parameters.AddWithValue("@createtime", model.CreateTime);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = "upload error:" + ex.Message;
            }
            finally
            {
                // Runs on success and on failure alike, so this method never leaves the shared
                // connection open.
                m_dbConnection.Close();
            }
            return result;
        }

        public void UpdateUploadFileLog(String modelID, PassModel model)
        {
        }

        /// <summary>
        /// 根据模型ID去删除上传记录
        /// </summary>
        /// <param name="modelID"></param>
        public String DelUploadFileLog(String modelID)
        {
            // Stays null when the delete runs, so success here is null, not the empty string the
            // insert methods return.
            string result = null;
            // An ID that is empty or only spaces is rejected with a message and no SQL runs; a
            // null modelID makes Trim throw, and that exception's message is returned from the
            // catch instead.
            try
            {
                //删除上传记录
                if (string.IsNullOrEmpty(modelID.Trim()))
                {
                    result = "模型ID为空，请检查数据。";
                }
                else
                {
                    string sql = "delete from UploadFileLog where id = @id";
                    m_dbConnection.Open();
                    SQLiteCommand sqlcmd = new SQLiteCommand(sql, m_dbConnection);
                    sqlcmd.Parameters.AddWithValue("@id", modelID);
                    // An ID that matches no row is not an error: ExecuteNonQuery affects zero rows
                    // and result stays null.
                    sqlcmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return result;
        }

        /// <summary>
        /// 取得所有上传记录，且按时间逆序
        /// </summary>
        /// <returns></returns>
        public List<PassModel> getAllUploadFileLogList()
        {
            // An empty condition makes selectUploadFileLog return every row, newest CreateTime
            // first.
            string whereStr = "";
            return selectUploadFileLog(whereStr);
        }

        /// <summary>
        /// 根据查询条件，取得上传历史记录
        /// </summary>
        /// <param name="whereStr">查询条件</param>
        /// <returns></returns>
        public List<PassModel> selectUploadFileLog(string whereStr)
        {
            // Comes back empty when no rows match; any error is rethrown after the finally block
            // has closed the connection.
            List<PassModel> retList = new List<PassModel>();
            try
            {
                //查询本地历史记录
                string sql = "select * from UploadFileLog where 1=1 {0} order by datetime(CreateTime) desc";

                // The where 1=1 lets an optional condition always be appended after " and ". For
                // example whereStr "State = 1" yields "... where 1=1  and State = 1 order by
                // datetime(CreateTime) desc". The condition is pasted in as raw SQL text, so it
                // must use the table's column names and quote its own literals.
                if (!String.IsNullOrEmpty(whereStr))
                {
                    sql = string.Format(sql, " and " + whereStr);
                }
                else
                {
                    // With no condition the placeholder becomes empty. Ordering uses SQLite's
                    // datetime(), which gives NULL for CreateTime text it cannot parse, and in a
                    // descending sort those rows come after every parsable time.
                    sql = string.Format(sql, "");
                }
                DataTable dt = new DataTable();
                // There is no explicit Open here: the adapter's Fill opens a closed connection for
                // the query and closes it again, and the finally block closes it in any case.
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(sql, m_dbConnection));
                adapter.Fill(dt);
                dt.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    PassModel model = new PassModel();
                    model.Id = dr["Id"].ToString();
                    model.Name = dr["Name"].ToString();
                    model.FileName = dr["FileName"].ToString();
                    // parsedValue is reused for every numeric column. int.TryParse sets it to 0 when
                    // parsing fails, so a NULL cell (ToString gives ""), text such as "12.5", or a
                    // FileSize beyond int range such as "3000000000" all become 0 instead of
                    // keeping the previous column's value.
                    int parsedValue = 0;
                    int.TryParse(dr["FileSize"].ToString(), out parsedValue);
                    model.FileSize = parsedValue;
                    model.ImagePath = dr["Image"].ToString();
                    model.CreaterId = dr["CreaterId"].ToString();
                    model.CreaterName = dr["CreaterName"].ToString();
                    model.CreateTime = dr["CreateTime"].ToString();
                    int.TryParse(dr["State"].ToString(), out parsedValue);
                    model.State = parsedValue;
                    model.QRCodeStr = dr["QRCode"].ToString();
                    model.Description = dr["Description"].ToString();
                    int.TryParse(dr["ExpirationTime"].ToString(), out parsedValue);
                    model.ExpirationTime = parsedValue;
                    int.TryParse(dr["UploadPercent"].ToString(), out parsedValue);
                    model.UploadPercent = parsedValue;
                    retList.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return retList;
        }

        /// <summary>
        /// 插入user历史登录
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public string AddUserInfo(UserInfo user)
        {
            // A null user throws here, before the try block, so that exception reaches the caller
            // instead of becoming an error string.
            string username = user.UserName;
            string userimg = user.UserImage;
            string logintime = user.LoginTime;
            string logintype = user.LoginType;
            // Uses the same convention as AddUploadFileLog: an empty string on success, or "upload
            // error:" plus the message on failure.
            string result = string.Empty;
            try
            {
                m_dbConnection.Open();
                SQLiteCommand cmd = new SQLiteCommand("insert into UserInfo (UserName,UserImg,LoginTime,LoginType) values(@UserName,@UserImg,@LoginTime,@LoginType)", m_dbConnection);
                cmd.Parameters.AddWithValue("@UserName", username);
                cmd.Parameters.AddWithValue("@UserImg", userimg);
                cmd.Parameters.AddWithValue("@LoginTime", logintime);
                cmd.Parameters.AddWithValue("@LoginType", logintype);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = "upload error:" + ex.Message;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return result;
        }
        /// <summary>
        /// 取得user信息列表
        /// </summary>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public List<UserInfo> GetUserInfoList(string whereStr)
        {
            // Works like selectUploadFileLog: whereStr is appended as raw SQL after " and ", and
            // rows come back ordered by datetime(LoginTime), newest first.
            List<UserInfo> retList = new List<UserInfo>();
            try
            {
                //查询本地历史记录
                string sql = "select * from UserInfo where 1=1 {0} order by datetime(LoginTime) desc";

                if (!String.IsNullOrEmpty(whereStr))
                {
                    sql = string.Format(sql, " and " + whereStr);
                }
                else
                {
                    sql = string.Format(sql, "");
                }
                DataTable dt = new DataTable();
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(sql, m_dbConnection));
                adapter.Fill(dt);
                dt.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    UserInfo model = new UserInfo();
                    model.UserName = dr["UserName"].ToString();
                    model.UserImage = dr["UserImg"].ToString();
                    model.LoginTime = dr["LoginTime"].ToString();
                    model.LoginType = dr["LoginType"].ToString();
                    retList.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return retList;
        }
        /// <summary>
        /// 取得最近登录用户的基本数据
        /// </summary>
        /// <returns></returns>
        public UserInfo GetRecentUserInfo()
        {
            // A UserInfo is always returned, never null; with no login history its properties keep
            // the defaults that UserInfo gives them.
            UserInfo model = new UserInfo();
            try
            {
                //查询本地历史记录
                string sql = "select * from UserInfo order by LoginTime desc limit 0,1";

                // The query has no {0} placeholder, so this Format call returns it unchanged.
                // Unlike GetUserInfoList, it sorts on the raw LoginTime text and not on
                // datetime(LoginTime), so the newest login is picked only when the stored strings
                // sort by time as text, as fixed-width year-first stamps do.
                sql = string.Format(sql, "");
                DataTable dt = new DataTable();
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(sql, m_dbConnection));
                adapter.Fill(dt);
                dt.Dispose();
                // Runs at most once, because limit 0,1 means offset 0 and count 1.
                foreach (DataRow dr in dt.Rows)
                {
                    model.UserName = dr["UserName"].ToString();
                    model.UserImage = dr["UserImg"].ToString();
                    model.LoginTime = dr["LoginTime"].ToString();
                    model.LoginType = dr["LoginType"].ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return model;
        }
        /// <summary>
        /// 添加未注册的用户
        /// </summary>
        /// <param name="Reguser"></param>
        /// <returns></returns>
        public string AddRegisterUser(RegisterUser Reguser)
        {
            // The registration fields are stored exactly as the RegisterUser object holds them,
            // with the same empty-string or "upload error:" result as the other inserts.
            string result = string.Empty;
            try
            {
                m_dbConnection.Open();
                SQLiteCommand cmd = new SQLiteCommand("insert into RegisterUser (type,usertype,phone,verify_code,password,email,name) values(@type,@usertype,@phone,@verify_code,@password,@email,@name)", m_dbConnection);
                cmd.Parameters.AddWithValue("@type", Reguser.type);
                cmd.Parameters.AddWithValue("@usertype", Reguser.usertype);
                cmd.Parameters.AddWithValue("@phone", Reguser.phone);
                cmd.Parameters.AddWithValue("@verify_code", Reguser.verify_code);
                cmd.Parameters.AddWithValue("@password", Reguser.password);
                cmd.Parameters.AddWithValue("@email", Reguser.email);
                cmd.Parameters.AddWithValue("@name", Reguser.name);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = "upload error:" + ex.Message;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return result;
        }
        #region 个人空间
        /// <summary>
        /// 下载列表添加数据
        /// </summary>
        /// <param name="OnlineId"></param>
        /// <param name="filejson"></param>
        /// <returns></returns>
        public string AddSpaceDownload(string OnlineId, SpaceFilesJson filejson)
        {
            string result = string.Empty;
            // create_time is always stamped here with local time as yyyy-MM-dd HH:mm:ss, a form
            // SQLite's datetime() parses, which is what lets GetSpaceDownloadList order these
            // rows; filejson supplies every other column.
            string Curdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                m_dbConnection.Open();
                SQLiteCommand cmd = new SQLiteCommand(@"insert into SpaceDownloadFile (onlineId,user_file_id,type,img,file,name,size,desc,modify_time,create_time) values
                    (@onlineId,@user_file_id,@type,@img,@file,@name, @size,@desc,@modify_time,@create_time)", m_dbConnection);
                // Tags the row with its account; GetSpaceDownloadList filters on this column.
                cmd.Parameters.AddWithValue("@onlineId", OnlineId);
                cmd.Parameters.AddWithValue("@user_file_id", filejson.user_file_id);
                cmd.Parameters.AddWithValue("@type", filejson.type);
                cmd.Parameters.AddWithValue("@img", filejson.img);
                cmd.Parameters.AddWithValue("@file", filejson.file);
                cmd.Parameters.AddWithValue("@name", filejson.name);
                cmd.Parameters.AddWithValue("@size", filejson.size);
                cmd.Parameters.AddWithValue("@desc", filejson.desc);
                cmd.Parameters.AddWithValue("@modify_time", filejson.modify_time);
                cmd.Parameters.AddWithValue("@create_time", Curdate);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = "upload error:" + ex.Message;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return result;
        }
        /// <summary>
        /// 获取下载列表数据
        /// </summary>
        /// <param name="CurOnlineId"></param>
        /// <returns></returns>
        public List<SpaceFilesJson> GetSpaceDownloadList(string CurOnlineId)
        {
            // whereStr is always empty here, so the else branch below is the one that runs.
            string whereStr = "";
            List<SpaceFilesJson> retList = new List<SpaceFilesJson>();
            try
            {
                //查询本地历史记录
                string sql = "select * from SpaceDownloadFile where onlineId=@onlineId order by datetime(create_time) desc";

                // The query has no {0} placeholder, so neither Format call changes it, and rows
                // are filtered only by the @onlineId parameter bound below.
                if (!String.IsNullOrEmpty(whereStr))
                {
                    sql = string.Format(sql, " and " + whereStr);
                }
                else
                {
                    sql = string.Format(sql, "");
                }
                DataTable dt = new DataTable();
                SQLiteCommand cmd = new SQLiteCommand(sql, m_dbConnection);
                // Only rows saved under CurOnlineId are returned, newest create_time first; a null
                // or unknown id matches nothing and yields an empty list.
                cmd.Parameters.AddWithValue("@onlineId", CurOnlineId);
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dt);
                dt.Dispose();
                // onlineId and create_time are used only for filtering and ordering and are not
                // copied into the returned models.
                foreach (DataRow dr in dt.Rows)
                {
                    SpaceFilesJson model = new SpaceFilesJson();
                    model.user_file_id = dr["user_file_id"].ToString();
                    model.type = dr["type"].ToString();
                    model.img = dr["img"].ToString();
                    model.file = dr["file"].ToString();
                    model.name = dr["name"].ToString();
                    model.size = dr["size"].ToString();
                    model.desc = dr["desc"].ToString();
                    model.modify_time = dr["modify_time"].ToString();
                    retList.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return retList;
        }

        /// <summary>
        /// 上传添加数据
        /// </summary>
        /// <param name="OnlineId"></param>
        /// <param name="filejson"></param>
        /// <returns></returns>
        public string AddSpaceUpload(string OnlineId, SpaceFilesJson filejson)
        {
            string result = string.Empty;
            // Stamped the same way as in AddSpaceDownload, so GetSpaceUploadList can order the
            // rows by datetime(create_time).
            string Curdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                m_dbConnection.Open();
                SQLiteCommand cmd = new SQLiteCommand(@"insert into SpaceUploadFile (onlineId,user_file_id,type,img,file,name,size,desc,modify_time,create_time) values
                    (@onlineId,@user_file_id,@type,@img,@file,@name, @size,@desc,@modify_time,@create_time)", m_dbConnection);
                cmd.Parameters.AddWithValue("@onlineId", OnlineId);
                cmd.Parameters.AddWithValue("@user_file_id", filejson.user_file_id);
                cmd.Parameters.AddWithValue("@type", filejson.type);
                cmd.Parameters.AddWithValue("@img", filejson.img);
                cmd.Parameters.AddWithValue("@file", filejson.file);
                cmd.Parameters.AddWithValue("@name", filejson.name);
                cmd.Parameters.AddWithValue("@size", filejson.size);
                cmd.Parameters.AddWithValue("@desc", filejson.desc);
                cmd.Parameters.AddWithValue("@modify_time", filejson.modify_time);
                cmd.Parameters.AddWithValue("@create_time", Curdate);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                result = "upload error:" + ex.Message;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return result;
        }
        /// <summary>
        /// 获取上传列表数据
        /// </summary>
        /// <returns></returns>
        public List<SpaceFilesJson> GetSpaceUploadList()
        {
            string whereStr = "";
            List<SpaceFilesJson> retList = new List<SpaceFilesJson>();
            try
            {
                //查询本地历史记录
                string sql = "select * from SpaceUploadFile where 1=1 {0} order by datetime(create_time) desc";

                // Unlike GetSpaceDownloadList, this method takes no online id and has no
                // condition, so it returns the upload rows for every onlineId in the table, newest
                // first.
                if (!String.IsNullOrEmpty(whereStr))
                {
                    sql = string.Format(sql, " and " + whereStr);
                }
                else
                {
                    sql = string.Format(sql, "");
                }
                DataTable dt = new DataTable();
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(new SQLiteCommand(sql, m_dbConnection));
                adapter.Fill(dt);
                dt.Dispose();
                foreach (DataRow dr in dt.Rows)
                {
                    SpaceFilesJson model = new SpaceFilesJson();
                    model.user_file_id = dr["user_file_id"].ToString();
                    model.type = dr["type"].ToString();
                    model.img = dr["img"].ToString();
                    model.file = dr["file"].ToString();
                    model.name = dr["name"].ToString();
                    model.size = dr["size"].ToString();
                    model.desc = dr["desc"].ToString();
                    model.modify_time = dr["modify_time"].ToString();
                    retList.Add(model);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                m_dbConnection.Close();
            }
            return retList;
        }

        #endregion
    }
}
