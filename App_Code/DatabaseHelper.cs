/*
 * Serves as a static MySQL data-access and page-helper layer for a web application. SetConnstr
 * fills the shared WEBSITES array: slot 0 gets a fixed '|'-joined table list, and slot 1 gets a
 * '|'-separated connection descriptor taken from configuration or from a built-in fallback. Every
 * GetStr accessor, such as GetMysqlIp, reruns SetConnstr before it splits the slot chosen by
 * WEBSITEXH, so no separate initialisation call is needed. GetConnstr builds a pooled connection
 * string from those fields, and each query method opens its own connection, runs SQL assembled by
 * concatenating caller fragments, and closes it. The chain CreateSql1, CreateSql2, CreateSql3
 * turns table data into INSERT script text, and BackupData and RestoreData pipe mysqldump and
 * mysql commands through cmd.exe or sh, while the remaining methods write log rows from the HTTP
 * session and build HTML footer and option fragments.
 */
using System;
using System.Linq;
using System.Web;
using TALRIMEX;
using System.Data;
using MySql.Data.MySqlClient;
using System.Configuration;
/// <summary>
///DatabaseHelper 的摘要说明
/// </summary>
public class DatabaseHelper
{
    /// <summary>
    /// Shared process-wide state. Slot 0 holds the fixed table-name list and slot 1 holds the
    /// connection descriptor; the shown code never writes slot 2. Every call to SetConnstr rewrites
    /// slots 0 and 1.
    /// </summary>
    public static string[] WEBSITES = new string[3];//存储各个网站要素
    /// <summary>
    /// The index of the WEBSITES slot that GetStr splits. At 1 it reads the connection descriptor;
    /// at 0 it would split the table list instead, and every Get* accessor would return table
    /// names.
    /// </summary>
    public static int WEBSITEXH = 1;//WEBSITES序号
    public DatabaseHelper()
    {
    }
    //读配置信息
    public static string SetConnstr()
    {
        // SetConnstr exists for its side effect on WEBSITES. Whatever branch runs, the value it
        // returns is slot 0, the table list, because lpath is overwritten just before the return.
        string lpath = "";
        WEBSITES[0] = "ta08cklb|ta07kclb|ta06rklb|ta05hplb|ta04stsz|ta03rzjl|ta02xtpz|ta01yhmd";
        // Once the current time passes this hard-coded cutoff, both configuration lookups are
        // skipped, and WEBSITES[1] keeps its previous value, which is null if it was never set.
        if(System.DateTime.Now >Convert.ToDateTime("2019-08-26"))
        {
            lpath = " 错误配置";
        }
        else
        {
            try
            {
                // If the "mnlsql" key is missing, AppSettings yields null and ToString throws, so
                // the catch maps that case to "false". A missing key and an explicit value of
                // "false" therefore both select the built-in descriptor below.
                lpath = System.Configuration.ConfigurationManager.AppSettings["mnlsql"].ToString();
            }
            catch
            {
                lpath = "false";
            }
            if (lpath == "false")
            {
                // The sixth descriptor field decides how backups run. A Windows directory becomes
                // the working directory for cmd.exe, and the literal "linux" makes BackupData and
                // RestoreData use sh instead.
                if (TALRIMEX.TALDARIO_PUBLIC.GetOSVersion1() == "1")//1=windows 2=linux
                {
                    // Field 0 is what GetSites returns; fields 1 to 5 feed GetMysqlIp,
                    // GetuserSaName, GetPassword, GetMysqlName and GetMysqlPath in that order.
                    WEBSITES[1] = "1|localhost|zuedukf201906|your_password|kkfgl20190610|D:\\mysql5.7\\bin\\";//windows本地库IP 用户名 密码 库名 sql物理路径
                }
                else
                {
                    WEBSITES[1] = "1|localhost|root|your_password|kkfgl20190610|linux";//linux服务器库IP 用户名 密码 库名 linus 路径依用户服务器为准修改后面的完整shell地址
                }
            }
            else
            {
                // The "mnconn" value must use the same '|' layout with at least six fields,
                // otherwise GetMysqlPath (index 5) throws IndexOutOfRangeException.
                WEBSITES[1] = System.Configuration.ConfigurationManager.AppSettings["mnconn"].ToString();
            }
        }
        // Both branches end here, so callers always receive the table list, never connection text.
        lpath = WEBSITES[0];
        return lpath;
    }

    /// <summary>
    /// 取连接字符串
    /// </summary>
    public static string GetConnstr()
    {
        string EntironmentPath = "";
        // The returned table list is discarded here. The call only refreshes WEBSITES[1], and the
        // four accessors below each call SetConnstr again, so configuration is read five times per
        // connection string.
        EntironmentPath = SetConnstr();
        int ireg = 0;
        if (ireg == 0)
        {
            // Each placeholder is one descriptor field. For example, "1|h|u|p|db|x" gives
            // server=h;User Id=u;password=p;Database=db. The port is fixed at 3306, and pooling
            // keeps 50 to 512 connections with a 30-second lifetime.
            EntironmentPath = string.Format("server={0};port=3306;User Id={1};password={2};Database={3};Pooling=true;MAX Pool Size=512;Min Pool Size=50;Connection Lifetime=30", GetMysqlIp(),
                                   GetuserSaName(), GetPassword(), GetMysqlName());
        }
        else
        {
            EntironmentPath = "无加密锁" + ireg.ToString();
        }
        return EntironmentPath;
    }

    /// <summary>
    /// Returns field xh of the descriptor after refreshing it. For "1|h|u|p|db|linux", GetStr(5)
    /// returns "linux". A '|' inside any value, such as the password, shifts every later field.
    /// </summary>
    public static string GetStr(int xh)//取连接字符串中的分词
    {
        string EntironmentPath = "";
        EntironmentPath = SetConnstr();
        string[] splitPath;//存储子串
        // The split is done fresh on every call, so a change to WEBSITEXH or to configuration
        // takes effect on the next accessor call.
        splitPath = WEBSITES[WEBSITEXH].Split('|');
        EntironmentPath = splitPath[xh];
        return EntironmentPath;
    }

    public static string GetSites()//取连接字符串中的分词
    {
        // This is field 0 of the connection descriptor, not the WEBSITES[0] table list.
        return GetStr(0);
    }

    public static string GetMysqlIp()
    {
        return GetStr(1);
    }

    public static string GetuserSaName()
    {
        return GetStr(2);
    }

    public static string GetPassword()
    {
        return GetStr(3);
    }

    public static string GetMysqlName()
    {
        return GetStr(4);
    }

    public static string GetMysqlPath()
    {
        return GetStr(5);
    }

    public static string TabelList()//取库中的表名,通过|分隔
    {
        string contentstr = "";
        // Each row of SHOW TABLES has the table name in column 0. Names are joined with a leading
        // '|', and that leading separator is removed at the end.
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "SHOW TABLES FROM  " + GetMysqlName();

        MySqlCommand cmd = new MySqlCommand(DataStr, da);

        MySqlDataReader tbdata = cmd.ExecuteReader();
        int iSu = 0;
        while (tbdata.Read())
        {
            contentstr = contentstr + "|" + tbdata.GetString(0);
            iSu++;
        }
        tbdata.Close();
        da.Close();

        da.Close();
        // For tables a and b, the loop builds "|a|b" and Substring(1) gives "a|b". A single
        // one-character table name gives "|x" (length 2), which falls to the else branch and
        // returns an empty string.
        if (contentstr.Length > 2)
        {
            contentstr = contentstr.Substring(1, contentstr.Length - 1);
        }
        else
        {
            contentstr = "";
        }
        return contentstr;
    }

    public static string FieldList(String TabelName)//取库中的字段名与类型,通过|分隔
    {
        string contentstr = "";
        // SHOW COLUMNS returns the field name in column 0 and the type in column 1, so each entry
        // becomes "name,type", for example "id,int(11)|title,varchar(50)".
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "show columns from  " + TabelName;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);

        MySqlDataReader tbdata = cmd.ExecuteReader();
        int iSu = 0;
        while (tbdata.Read())
        {
            contentstr = contentstr + "|" + tbdata.GetString(0) + "," + tbdata.GetString(1);
            iSu++;
        }
        tbdata.Close();
        da.Close();
        da.Close();
        if (contentstr.Length > 2)
        {
            contentstr = contentstr.Substring(1, contentstr.Length - 1);
        }
        else
        {
            contentstr = "";
        }
        return contentstr;
    }

    public static string CreateSql1(string sqlstr)//创建初始化sql语句
    {
        string contentstr = "";
        // The table-listing steps repeat TabelList inline; the '|' list is then split so that each
        // table gets its own INSERT section.
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "SHOW TABLES FROM  " + GetMysqlName();

        MySqlCommand cmd = new MySqlCommand(DataStr, da);

        MySqlDataReader tbdata = cmd.ExecuteReader();
        int iSu = 0;
        while (tbdata.Read())
        {
            contentstr = contentstr + "|" + tbdata.GetString(0);
            iSu++;
        }
        tbdata.Close();
        da.Close();
        da.Close();
        if (contentstr.Length > 2)
        {
            contentstr = contentstr.Substring(1, contentstr.Length - 1);
        }
        else
        {
            contentstr = "";
        }

        string[] splitPath;//存储子串
        // An empty table list still splits into one element, the empty string, and that element is
        // passed on to CreateSql2.
        splitPath = contentstr.Split('|');
        // The script starts with a blank-line pair, and every table section is followed by another
        // pair.
        contentstr = "\r\n\r\n";
        for (int si = 0; si < splitPath.Length; si++)
        {
            // The same sqlstr condition becomes the WHERE clause for every table, so it must be
            // valid for all of them; for example, "1=1" dumps every row.
            contentstr = contentstr + CreateSql2(splitPath[si], sqlstr) + "\r\n\r\n";
        }
        return contentstr;
    }

    /// <summary>
    /// Reads column names and types in SHOW COLUMNS order. The names become the backticked INSERT
    /// column list, and the types go to CreateSql3 so it can format each value.
    /// </summary>
    public static string CreateSql2(String TabelName, string sqlstr)//创建初始化sql语句
    {
        string contentstr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "show columns from  " + TabelName;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);

        MySqlDataReader tbdata = cmd.ExecuteReader();
        int iSu = 0;
        string zdmsstr = "";
        string zdlxsstr = "";
        while (tbdata.Read())
        {
            zdlxsstr = zdlxsstr + "|" + tbdata.GetString(1);
            // For columns id int(11) and name varchar(20), the loop ends with zdmsstr
            // ",`id`,`name`", zdlxsstr "|int(11)|varchar(20)" and iSu = 2.
            zdmsstr = zdmsstr + ",`" + tbdata.GetString(0) + "`";
            iSu++;
        }
        tbdata.Close();
        da.Close();
        da.Close();
        // Removes the leading '|' so that index i of the later split matches column i.
        if (zdlxsstr.Length > 2)
        {
            zdlxsstr = zdlxsstr.Substring(1, zdlxsstr.Length - 1);
        }
        else
        {
            zdlxsstr = "";
        }
        contentstr = zdmsstr;
        // Removes the leading comma, for example ",`id`,`name`" becomes "`id`,`name`".
        if (contentstr.Length > 2)
        {
            contentstr = contentstr.Substring(1, contentstr.Length - 1);
        }
        else
        {
            contentstr = "";
        }
        // Countrecord opens another connection and reads every matching row just to test for rows.
        // With zero rows only the header line is emitted, so no INSERT with an empty VALUES list
        // is produced.
        if (Countrecord(TabelName, sqlstr) > 0)
        {
            // The table name is lower-cased in both the header line and the INSERT target. All
            // matching rows go into one multi-row INSERT statement.
            contentstr = "# DATA  " + TabelName.ToLower() + "\r\n\r\nINSERT INTO `" +
            TabelName.ToLower() + "` (" + contentstr + ") VALUES  " + CreateSql3(TabelName, iSu, zdlxsstr, sqlstr) + ";";
        }
        else
        {
            contentstr = "# DATA  " + TabelName.ToLower() + "\r\n\r\n";
        }
        return contentstr;
    }

    /// <summary>
    /// zds is the column count and zdlxs holds the '|'-joined types, both in SHOW COLUMNS order.
    /// Because SELECT * returns columns in table order, ordinal iz lines up with type iz.
    /// </summary>
    public static string CreateSql3(String TabelName, int zds, string zdlxs, string sqlstr)//创建初始化sql语句
    {
        string contentstr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // sqlstr is inserted as the whole WHERE clause, so it must not be empty.
        String DataStr = "select *  from  " + TabelName + " where " + sqlstr;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);

        MySqlDataReader tbdata = cmd.ExecuteReader();
        int iSu = 0;
        string zdlsz = "";
        string contentstr2 = "";
        string[] splitPath = zdlxs.Split('|');
        int iz = 0;
        while (tbdata.Read())
        {
            zdlsz = "";
            for (iz = 0; iz < zds; iz++)
            {
                // NULL is tested first, so a NULL value never reaches the type checks below and is
                // written as a bare NULL whatever the column type.
                if (tbdata.IsDBNull(iz))
                {
                    zdlsz = zdlsz + ",NULL";
                }
                else if (splitPath[iz].IndexOf("int") > -1)
                {
                    zdlsz = zdlsz + "," + tbdata.GetValue(iz);
                }
                else if (splitPath[iz].IndexOf("bit") > -1)
                {
                    // Bit columns are written as b'...' around the reader's value text.
                    zdlsz = zdlsz + ",b'" + tbdata.GetValue(iz) + "'";
                }
                else
                {
                    // Every other type is converted to text, escaped by MySqlHelper.EscapeString,
                    // and single-quoted. Dates and decimals therefore appear in Convert.ToString's
                    // text form.
                    zdlsz = zdlsz + ",'" + MySqlHelper.EscapeString(Convert.ToString(tbdata.GetValue(iz))) + "'";
                }

            }


            // Drops the leading comma. A row of 5, NULL and "a" becomes "5,NULL,'a'", which is
            // then wrapped as "(5,NULL,'a'),".
            if (zdlsz.Length > 2)
            {
                zdlsz = zdlsz.Substring(1, zdlsz.Length - 1);
            }
            else
            {
                zdlsz = "";
            }
            contentstr2 = contentstr2 + "(" + zdlsz + "),";
            iSu++;
        }
        tbdata.Close();
        da.Close();
        da.Close();
        if (contentstr2.Length > 2)
        {
            // Unlike the other trims, this one removes the trailing comma left after the last row
            // tuple.
            contentstr2 = contentstr2.Substring(0, contentstr2.Length - 1);
        }
        else
        {
            contentstr2 = "";
        }
        contentstr = contentstr2;
        return contentstr;
    }

    /// <summary>
    /// 备份数据库
    /// </summary>
    public static int BackupData(string fileName)
    {
        // Returns 1 when the shell process exits with code 0, and 0 on a non-zero exit code or on
        // any exception.
        int iok = 0;

        string cmd;
        // fileName is appended after '>', so the shell, not this code, writes the dump file.
        // --lock-all-tables freezes all tables during the dump, and -R adds stored routines. Any
        // spaces or shell characters in fileName are interpreted by the shell.
        cmd = string.Format("mysqldump --quick --host={0} --default-character-set=utf8 --lock-all-tables --port=3306 --user={1} --password={2} --databases {3} -R >" + fileName + "", GetMysqlIp(), GetuserSaName(), GetPassword(), GetMysqlName());
        string workingDirectory;
        workingDirectory = GetMysqlPath();
        try
        {
            //linux下用shell执行，返回0为成功
            iok = (workingDirectory == "linux" ? Startshell(cmd) : StartCmd(workingDirectory, cmd)) == 0 ? 1 : 0;
        }
        catch
        {
            iok = 0;
        }
        return iok;
    }

    /// <summary>
    /// 恢复数据库表(里面存储过程是没有的)
    /// </summary>
    public static int RestoreData(string fileName)
    {
        // Feeds fileName to the mysql client through '<' into the configured database. The success
        // mapping works the same way as in BackupData: exit code 0 gives 1, and anything else or
        // an exception gives 0.
        int iok = 0;

        try
        {
            string cmd;
            // Unlike in BackupData, the descriptor is read inside the try, so a malformed
            // descriptor also returns 0 here instead of throwing.
            cmd = string.Format("mysql --host={0} --default-character-set=utf8 --port=3306 --user={1} --password={2} {3}<{4}", GetMysqlIp(), GetuserSaName(), GetPassword(), GetMysqlName(), fileName);
            string workingDirectory;
            workingDirectory = GetMysqlPath();
            //linux下用shell执行，返回0为成功
            iok = (workingDirectory == "linux" ? Startshell(cmd) : StartCmd(workingDirectory, cmd)) == 0 ? 1 : 0;
        }
        catch
        {
            iok = 0;
        }
        return iok;
    }

    /// <summary>
    /// 开始执行cmd
    /// </summary>
    public static int StartCmd(string workingDirectory, string command)
    {
        using System.Diagnostics.Process process = new System.Diagnostics.Process();
        // The command text is typed into an interactive cmd.exe through stdin instead of being
        // passed as arguments. This lets the '<' and '>' redirections in the text work.
        process.StartInfo.FileName = "cmd.exe";
        process.StartInfo.WorkingDirectory = workingDirectory;
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardInput = true;  //接受来自调用程序的输入信息
        process.StartInfo.RedirectStandardOutput = true; //由调用程序获取输出信息
        process.StartInfo.RedirectStandardError = true;//重定向标准错误输出
        process.StartInfo.CreateNoWindow = true;//不显示程序窗口 
        process.Start();//启动程序
        process.BeginOutputReadLine();//读走输出，免得管道写满时程序停住
        process.BeginErrorReadLine();
        //向cmd窗口写入命令
        process.StandardInput.WriteLine(command);
        // Without "exit", cmd.exe keeps waiting for more input on the redirected stdin, and
        // WaitForExit never returns.
        process.StandardInput.WriteLine("exit");
        process.WaitForExit();//等待执行完成
        // This is the exit code of cmd.exe itself, which BackupData and RestoreData compare with
        // 0.
        return process.ExitCode;
    }

    /// <summary>
    ///开始执行shell
    /// </summary>
    public static int Startshell(string shell)
    {
        using System.Diagnostics.Process process = new System.Diagnostics.Process();
        // No working directory is set, so on Linux the mysqldump and mysql tools must be reachable
        // through the process PATH.
        process.StartInfo.FileName = "sh";
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardInput = true;  //接受来自调用程序的输入信息
        process.StartInfo.RedirectStandardOutput = true; //由调用程序获取输出信息
        process.StartInfo.RedirectStandardError = true;//重定向标准错误输出
        process.StartInfo.CreateNoWindow = true;//不显示程序窗口 
        process.Start();//启动程序
        process.BeginOutputReadLine();//读走输出，免得管道写满时程序停住
        process.BeginErrorReadLine();
        //向shell写入命令
        process.StandardInput.WriteLine(shell);
        // This ends sh after the command so that WaitForExit can return.
        process.StandardInput.WriteLine("exit");
        process.WaitForExit();//等待执行完成
        return process.ExitCode;
    }

    /// <summary>
    /// 执行sql语句，返回影响的记录数
    /// </summary>
    /// <param name="StrSql">添加修改删除语句</param>
    public static int RunSql(string StrSql)
    {
        // Runs any caller-built non-query statement on a new connection and returns
        // ExecuteNonQuery's affected-row count. Exceptions propagate to the caller.
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        MySqlCommand cmd = new MySqlCommand(StrSql, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }

    /// <summary>
    /// 创建新表
    /// </summary>
    /// <param name="TableName">数据表名</param>
    /// <param name="StrSql">数据表结构</param>
    /// <returns>影响的行数</returns>
    public static int CreatTable(string TableName, string StrSql)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // StrSql is only the column-definition body. Every table gets the InnoDB engine and the
        // utf8 charset, and the name is concatenated unquoted.
        String DataStr = "create table  " + TableName + "   (" + StrSql + ")  ENGINE=InnoDB DEFAULT CHARSET=utf8;";
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }

    /// <summary>
    /// 创建新表外键
    /// </summary>
    /// <param name="T1">被引用的表名</param>
    /// <param name="T2">添加外键的表名</param>
    /// <param name="T2zd1">外键字段</param>
    /// <param name="T1zd2">被引用的字段</param>
    /// <returns>影响的行数</returns>
    public static int CreatTableConst(string T1, string T2, string T2zd1, string T1zd2)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // For T1 "a", T1zd2 "id", T2 "b" and T2zd1 "aid", this builds "alter table b add
        // constraint b_aid_a_1 foreign key(aid) references a(id)". Repeating the same arguments
        // produces the same constraint name again, so MySQL rejects the second call.
        String DataStr = "alter table " + T2 + " add constraint  " + T2 + "_" + T2zd1 + "_" + T1 + "_1  foreign key(" + T2zd1 + ") references  " + T1 + "(" + T1zd2 + ")";
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }


    /// <summary>
    /// 剔除数据表
    /// </summary>
    /// <param name="TableName">数据表名</param>
    public static int DropTable(string TableName)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // The try covers only statement execution. A failure to open the connection propagates,
        // while a failed DROP returns -1.
        String DataStr = "drop table  " + TableName + " ";
        int rowcount = 0;
        try
        {
            MySqlCommand cmd = new MySqlCommand(DataStr, da);
            rowcount = cmd.ExecuteNonQuery();
            cmd.Dispose();
            da.Close();
            da.Dispose();
        }
        catch
        {
            rowcount = -1;
        }
        return rowcount;
    }

    /// <summary>
    /// 向表中插入一条记录(全部字段按顺序全含)
    /// </summary>
    public static int InsertTable1(string TableName, string StrSql)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // StrSql must be one or more complete parenthesised value tuples in table column order,
        // for example "(NULL,1,'x')".
        String DataStr = "insert into " + TableName + " values  " + StrSql;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;

    }

    /// <summary>
    /// 向表中插入一条记录(记录指定字段)
    /// </summary>
    public static int InsertTable2(string TableName, string strzdms, string StrSqls)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // strzdms is the parenthesised column list, such as "(a,b)". StrSqls must supply matching
        // tuples.
        String DataStr = "insert into " + TableName + " " + strzdms + "  values  " + StrSqls;
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }

    /// <summary>
    /// 看表中是否有记录
    /// </summary>
    /// <param name="TableName">数据表名</param>
    /// <returns>存储记录数</returns>
    public static int Countrecord(string TableName, string StrSql)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        string DataStr = "";
        // StrSql is required, because an empty string leaves a bare "where". The count comes from
        // reading every row, not from COUNT(*).
        DataStr = "select  * from  " + TableName + " where  " + StrSql;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        MySqlDataReader mydata = cmd.ExecuteReader();
        int iSu = 0;
        while (mydata.Read())
        {
            iSu++;
        }
        mydata.Close();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return iSu;

    }

    /// <summary>
    /// 求总和
    /// </summary>
    public static int SumFiled(string TableName, string StrSql, string Filed)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        string DataStr = "";
        DataStr = "select  * from  " + TableName + " where  " + StrSql;

        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        MySqlDataReader mydata = cmd.ExecuteReader();
        int iSu = 0;
        while (mydata.Read())
        {
            // The named column is read as text and parsed with Convert.ToInt32, so non-integer
            // text throws FormatException. With no matching rows, the result is 0.
            iSu += Convert.ToInt32(mydata.GetString(Filed));
        }
        mydata.Close();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return iSu;

    }

    /// <summary>
    /// 删除记录
    /// </summary>
    /// <param name="TableName">数据表名</param>
    /// <param name="StrSql">删除条件</param>
    /// <returns>影响行数，出错为-1</returns>
    public static int DeleteRecord(string TableName, string StrSql)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "";
        // An empty condition removes every row in the table.
        if (StrSql.Length == 0)
        {
            DataStr = "delete from  " + TableName + " ";
        }
        else
        {
            DataStr = "delete from  " + TableName + " where  " + StrSql;
        }
        int rowcount = 0;
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        // Only execution errors map to -1; an error while opening the connection still throws.
        try
        {
            rowcount = cmd.ExecuteNonQuery();
        }
        catch
        {
            rowcount = -1;
        }
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }

    /// <summary>
    /// 修改记录
    /// </summary>
    /// <param name="TableName">数据表名</param>
    /// <param name="StrSqls">修改后的字段信息</param>
    /// <param name="StrTj">修改条件</param>
    /// <returns>影响行数</returns>
    public static int UpdateRecord(string TableName, string StrSqls, string StrTj)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        // StrSqls is the SET list, for example "a='x',b=2", and StrTj is the condition. Both are
        // concatenated as given.
        String DataStr = "Update " + TableName + " set  " + StrSqls + "  where  " + StrTj;
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        int rowcount = cmd.ExecuteNonQuery();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return rowcount;
    }

    /// <summary>
    /// 读取字段内容
    /// </summary>
    /// <param name="BMC">数据表名</param>
    /// <param name="ZDM">字段名</param>
    /// <param name="CXTJ">查询条件</param>
    /// <returns>最后一条记录的字段内容</returns>
    public static string GetIdContent(string BMC, string ZDM, string CXTJ)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        string DataStr = "";
        DataStr = "select  *  from   " + BMC + " where " + CXTJ;
        string ss = "";
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        MySqlDataReader dr = cmd.ExecuteReader();
        // Each row overwrites ss, so the value from the last matching row wins. For three matches,
        // the third row's field is returned. With no rows or a NULL field, the result is an empty
        // string, and an unknown ZDM makes GetOrdinal throw.
        while (dr.Read())
        {
            ss = dr.IsDBNull(dr.GetOrdinal(ZDM)) ? "" : dr.GetString(ZDM);
        }
        cmd.Dispose();
        dr.Close();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return ss;
    }

    /// <summary>
    /// 操作互动写入操作日志
    /// </summary>
    /// <param name="fvczsm">操作日志文件说明</param>
    /// <returns>是否写入成功</returns>
    public static bool Writeta03rzjl(string fvczsm)
    {
        bool iok = false;

        //操作时间
        string Istrsj = "( NULL, ";
         // Convert.ToInt32 turns a missing session value (null) into 0, so a log row is still
         // written without a logged-in id.
         Istrsj = Istrsj + " " + Convert.ToInt32(HttpContext.Current.Session["qkfglid"]) + ",";
        // The timestamp is DateTime.Now's text in the current culture format, inserted as a quoted
        // literal.
        Istrsj = Istrsj + " '" + System.DateTime.Now + "'," ;
        // The description is escaped, and null becomes an empty string before it goes into the
        // quoted literal.
        Istrsj = Istrsj + " '" + MySqlHelper.EscapeString(fvczsm ?? "") + "',  ";
        Istrsj = Istrsj + " '" + Convert.ToString(HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"]) + "'  ";
        Istrsj += " )  ";
        // The tuple fields, in order, are a NULL id, user id, time, description and client
        // address, which must match ta03rzjl's column order. Insert exceptions propagate; success
        // means at least one affected row.
        int li=InsertTable1("ta03rzjl", Istrsj);

        if (li > 0)
        {
            iok = true;
        }
        else
        {
            iok = false;
        }

        return iok;
    }

    /// <summary>
    /// copy信息
    /// </summary>
    public static string WriteCopy()
    {
        string lss = "";
        lss += " <div class=\"footer small bg-info tr\">\r\n";

        // A missing "mnxtdw", "mnxtmc" or "mnvers" key makes ToString throw, so all three keys
        // must exist before the footer can be built.
        lss = lss+ "    <div>" + ConfigurationManager.AppSettings["mnxtdw"].ToString() + "</div>\r\n";
        lss = lss + "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://portal.example\" target=\"_blank\" title=\"" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "\">" + ConfigurationManager.AppSettings["mnxtmc"].ToString() + "</a>&nbsp;&nbsp;&nbsp;&nbsp; " + ConfigurationManager.AppSettings["mnvers"].ToString() + "</div>\r\n";

        // When IsWap is true, a line break is inserted after the studio label and an extra image
        // block is added. Both branches then close the outer footer div opened above.
        if (QHDEDUPAGE.IsWap())
        {
            lss = lss + "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://www.taldario.example\" title=\"示例软件工作室\" target=\"_blank\">" + DatabaseHelper.WriteAuthor().Replace("示例软件工作室", "示例软件工作室<br/>") + "</a></div>\r\n";
            lss += "  <div   class=\"edufoot\">";
            lss += " <img    class=\"edufootimg\"  src=\"Content/images/eduwx.jpg\">";
            lss += "  </div>";
            lss += "  </div>";
        }
        else
        {
            lss = lss + "    <div>&nbsp;&nbsp;&nbsp;&nbsp;<a href=\"http://www.taldario.example\" title=\"示例软件工作室\" target=\"_blank\">" + DatabaseHelper.WriteAuthor() + "</a></div>\r\n";
            lss += "  </div>";
        }

        return lss;
    }

    /// <summary>
    /// 开发与coye信息
    /// </summary>
    public static string WriteAuthor()
    {
        return "开发：示例软件工作室&nbsp;&nbsp;&nbsp;&nbsp;美工：张三&nbsp;&nbsp;&nbsp;&nbsp;代码：李四&nbsp;&nbsp;&nbsp;&nbsp;13800000000";
    }

    /// <summary>
    /// 读系统标题
    /// </summary>
    public static string ReadTitle()
    {
        // Throws if the "mnxtmc" key is missing, because ToString is called on null.
        return System.Configuration.ConfigurationManager.AppSettings["mnxtmc"].ToString();
    }

    /// <summary>
    /// 读系统单位
    /// </summary>
    public static string Writemnxtdw()
    {
        // Throws if the "mnxtdw" key is missing, for the same reason as ReadTitle.
        return System.Configuration.ConfigurationManager.AppSettings["mnxtdw"].ToString();
    }

    /// <summary>
    /// Builds a complete select element whose option values come from each row's id column, with
    /// the label taken from SField. SeleName serves as both name and id, and Swidth sets the pixel
    /// width.
    /// </summary>
    public static string RFieldList(String SeleName, String STable, String SField, String SeleID, string Swidth, string Iszero, string StrSql)
    {
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        String DataStr = "";
        String contentstr = "";
        // For ta01yhmd, rows with fiyhlx '100' are left out. For other tables, 1=1 keeps the SQL
        // shape the same, so StrSql is always appended after "and" and must not be empty.
        if (STable.ToLower() == "ta01yhmd")
        {
            DataStr = "select  * from  " + STable + "  where fiyhlx <>'100'   and " + StrSql;
        }
        else
        {
            DataStr = "select  * from  " + STable + " where 1=1  and  " + StrSql;
        }
        MySqlCommand cmd = new MySqlCommand(DataStr, da);
        MySqlDataReader dr = cmd.ExecuteReader();
        contentstr = contentstr + "<select name=\"" + SeleName + "\" id=\"" + SeleName + "\"  class=\"form-control\"  style=\"width:" + Swidth + "px;\">";
        // A non-empty Iszero adds a leading option with value 0, using Iszero as its label.
        if (Iszero.Length > 0)
        {
            contentstr = contentstr + "<option value=\"0\" selected=\"selected\"/>" + Iszero + "</option>";
        }
        string ss;
        ss = "";
        while (dr.Read())
        {
            // The row's id text is compared with SeleID as a string, so only an exact text match
            // is marked selected.
            if (dr.GetString("id") == SeleID)
            {
                ss = " selected=\"selected\" ";
            }
            else
            {
                ss = "";
            }
            // For the user table's fvyhxm field, the label becomes "fvyhxm--fvyhgh", for example
            // "name--number".
            if (STable.ToLower() == "ta01yhmd" && SField.ToLower() == "fvyhxm")
            {
                contentstr = contentstr + "<option value =\"" + dr.GetString("id") + "\"  " + ss + ">" + dr.GetString(SField) + "--" + dr.GetString("fvyhgh") + "</option>";
            }
            else
            {
                contentstr = contentstr + "<option value =\"" + dr.GetString("id") + "\"  " + ss + ">" + dr.GetString(SField) + "</option>";
            }
        }
        contentstr = contentstr + "</select>";

        dr.Close();
        cmd.Dispose();
        da.Close();
        da.Dispose();
        return contentstr;
    }

    public static string fvdwmc1list()
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        // The same query fills two DataSets, one after the other. Only TbList supplies the options
        // here; tbsource is filled and disposed without being read.
        String DataStr = "select   distinct(fvdwmc)  from  ta05hplb  ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        // An empty-valued prompt option always comes first, so submitting without a choice sends
        // an empty string.
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            userListStr = userListStr + "<option value=\"" + Convert.ToString(TbList.Tables[0].Rows[i]["fvdwmc"]) + "\">" + Convert.ToString(TbList.Tables[0].Rows[i]["fvdwmc"]) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string fvhplb1list(string fvhplb)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        String DataStr = "select   distinct(fvhplb)  from  ta05hplb  ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            // Row i is read from tbsource for the selection test and from TbList for the text, so
            // both fills must return rows in the same order. The comparison uses the raw value,
            // while the output is HTML-encoded.
            userListStr = userListStr + "<option " + (Convert.ToString(tbsource.Tables[0].Rows[i]["fvhplb"]) == fvhplb ? "  selected =\"selected\" " : "") + " value=\"" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvhplb"])) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvhplb"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }


    public static string fvghsm1list(string fvghsm)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        String DataStr = "select   distinct(fvghsm)  from  ta05hplb  ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            // This follows the fvhplb1list pattern for the fvghsm column: an option is selected
            // when its raw value equals the fvghsm argument.
            userListStr = userListStr + "<option " + (Convert.ToString(tbsource.Tables[0].Rows[i]["fvghsm"]) == fvghsm ? "  selected =\"selected\" " : "") + "  value=\"" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvghsm"])) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvghsm"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string fvscsm1list(string fvscsm)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        String DataStr = "select   distinct(fvscsm)  from  ta05hplb  ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            // This follows the same pattern for the fvscsm column and selects by the fvscsm
            // argument.
            userListStr = userListStr + "<option " + (Convert.ToString(tbsource.Tables[0].Rows[i]["fvscsm"]) == fvscsm ? "  selected =\"selected\" " : "") + " value=\"" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvscsm"])) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvscsm"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string RListfiryid(string firkid)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        // Lists only users with fiyhlx = 1. Each option's value is the user id, its label is
        // "fvyhgh--fvyhxm", and it is selected when the id text equals firkid.
        String DataStr = "select   *  from  ta01yhmd  where  fiyhlx=1 ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            userListStr = userListStr + "<option " + (Convert.ToString(tbsource.Tables[0].Rows[i]["id"]) == firkid ? "  selected =\"selected\" " : "") + " value=\"" + Convert.ToString(TbList.Tables[0].Rows[i]["id"]) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvyhgh"])) + "--" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvyhxm"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string fvhpmc1list(string fvhpid)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();

        // DISTINCT applies to the pair (fvhpmc, id), so two rows with the same name but different
        // ids each produce their own option.
        String DataStr = "select   distinct(fvhpmc),id  from  ta05hplb  ";
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);
        userListStr = userListStr + "<option value=\"\">请选择</option>\r\n";
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            userListStr = userListStr + "<option " + (Convert.ToString(tbsource.Tables[0].Rows[i]["id"]) == fvhpid ? "  selected =\"selected\" " : "") + " value=\"" + Convert.ToString(TbList.Tables[0].Rows[i]["id"]) + "\">" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvhpmc"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string RListfizrst(string No0, string No2)
    {
        string userListStr = "";
        string connstr = GetConnstr();
        using MySqlConnection da = new MySqlConnection(connstr);
        da.Open();
        string sqlstr = "";
        // No2 "0" lists rows with id above 2 in ascending fiplsx order; any other value lists
        // every row in descending order.
        if (No2 == "0")
        {
            sqlstr = "select   *  from  ta04stsz where id>2 order by fiplsx  asc";
        }
        else
        {
            sqlstr = "select   *  from  ta04stsz  order by fiplsx desc";
        }
        String DataStr = sqlstr;
        MySqlDataAdapter mycmd = new MySqlDataAdapter(DataStr, da);
        DataSet tbsource = new DataSet();
        mycmd.Fill(tbsource);
        DataSet TbList = new DataSet();
        mycmd.Fill(TbList);

        string ls = "";
        // The preselected option comes from the current session user's fizrst field, not from a
        // parameter. If that user row is missing, the result is an empty string and nothing is
        // selected.
        ls = DatabaseHelper.GetIdContent("ta01yhmd", "fizrst", " id=" + Convert.ToString(HttpContext.Current.Session["qkfglid"]));
        // No0 "1" prepends an option with value 0 before the rows.
        if (No0 == "1")
        {
            userListStr = userListStr + "<option value=\"0\">无直入直出</option>\r\n";
        }
        for (int i = 0; i < TbList.Tables[0].Rows.Count; i++)
        {
            // Each label reads "id--fvstmc", and the option is selected when its id text equals
            // the user's fizrst value.
            userListStr = userListStr + "<option  " + (ls == (Convert.ToString(TbList.Tables[0].Rows[i]["id"])) ? " selected=\"selected\" " : "") + " value=\"" + Convert.ToString(TbList.Tables[0].Rows[i]["id"]) + "\">" + Convert.ToString(TbList.Tables[0].Rows[i]["id"]) + "--" + HttpUtility.HtmlEncode(Convert.ToString(TbList.Tables[0].Rows[i]["fvstmc"])) + "</option>\r\n";
        }
        tbsource.Dispose();
        TbList.Dispose();
        mycmd.Dispose();
        da.Close();
        da.Dispose();
        return userListStr;
    }

    public static string pdkfsc(string fihpid, string fvrkbm, string fikcsl)
    {
        string lss = "0";
        // Looks up the ta07kclb id that matches the goods id, rkbm code and quantity for the
        // current session user. All three text values are escaped, and the session id is appended
        // unquoted.
        lss = DatabaseHelper.GetIdContent("ta07kclb", "id", " fihpid='" + MySqlHelper.EscapeString(fihpid ?? "") + "' and fvrkbm='" + MySqlHelper.EscapeString(fvrkbm ?? "") + "' and fikcsl='" + MySqlHelper.EscapeString(fikcsl ?? "") + "' and firkid="
            + Convert.ToString(HttpContext.Current.Session["qkfglid"]));
        // GetIdContent returns an empty string both when no row matches and when the id is NULL.
        // Both cases become "0", while one or more matches return the last matching row's id.
        if (lss == ""||lss==null)
        {
            lss = "0";
        }
        return lss;
    }

}
